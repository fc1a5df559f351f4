using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Loads the top scores from the server. If the final score qualifies, it asks for a name and posts
/// it.
/// </summary>
public class HighScoreController : MonoBehaviour
{
	private string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
	[SerializeField] private string addScoreURL = "http://highscores.example/unity/da/addscore.php";
	[SerializeField] private string highscoreURL = "http://highscores.example/unity/da/display.php";

	[SerializeField] TextMeshProUGUI highScoreColumn;
	[SerializeField] TextMeshProUGUI playerNameColumn;
	[SerializeField] TMP_InputField playerInputName;
	[SerializeField] GameObject playerInputForm;
	[SerializeField] TextMeshProUGUI playerInputText;

	List<int> scoreList;
	bool nameInserted;

	int finalScore;

	GameSession theGameSession;

	// Start is called before the first frame update
	void Start()
	{
		SetPlayerInput(false);
		nameInserted = false;
		finalScore = 0;

		theGameSession = FindObjectOfType<GameSession>();
		if (theGameSession != null)
			finalScore = theGameSession.GetFinalScore();

		GetTheScores(finalScore);
	}

	public void PostRandomScore()
	{
		// The float range includes both ends, so the truncated result runs from 15 to 400.
		int iRnd = (int)UnityEngine.Random.Range(15.0f,400.0f);
		
		GetTheScores(iRnd);
	}
	
	/// <summary>
	/// A score qualifies if fewer than 10 scores are listed, or if it beats any listed score. An
	/// empty list always qualifies.
	/// </summary>
	bool compareScore(int scoreToTest)
	{
		bool bInsert = false;

		//controllo se la lista è piena (top 10)
		if (scoreList.Count >= 10)
			{
			for (int i = 0; i <= scoreList.Count - 1; i++)
			{
				if (scoreToTest > scoreList[i])
				{ //se il valore all'indice i è minore del numero che però è maggiore dei precedenti 
					bInsert = true;
					
					break;
				}
			}
		}	else bInsert = true;

		return bInsert;
	}

	IEnumerator PostScores(string name, int score)
	{
		// The server must rebuild this hash from name, score and key, concatenated in that order.
		string hash = Md5Sum(name + score + secretKey); //apply the encoding for security

		//This connects to a server side php script that will add the name and score to a MySQL DB.
		// Supply it with a string representing the players name and the players score.
		WWWForm form = new WWWForm();
		form.AddField("namePost", name);
		form.AddField("scorePost", score);
		form.AddField("hashPost", hash);

		//carico la pagina php passandogli come nel post la form valorizzata
		using (UnityWebRequest www = UnityWebRequest.Post(addScoreURL, form))
		{
			www.chunkedTransfer = false;
			yield return www.SendWebRequest(); //attendo la risposta di scrittura nel db

			if (www.isNetworkError || www.isHttpError)
			{
				print("There was an error posting the high score: " + www.error); //in caso di errore viene notificato
			}
		}
		// The input is cleared and hidden whether or not the post succeeded.
		playerInputName.text = "";
		SetPlayerInput(false);
	}

	public void GetTheScores(int numberToCompare)
	{
		StartCoroutine(GetScores(numberToCompare));
	}

	IEnumerator InsertScoreAndRefresh(int scoreToInsert)
	{
		// An empty name posts nothing and skips the refresh.
		if (!string.IsNullOrEmpty(playerInputName.text))
		{
			yield return StartCoroutine(PostScores(playerInputName.text, scoreToInsert));
			// Refreshing with 0 keeps the name prompt from reopening.
			yield return StartCoroutine(GetScores(0));
		}
	}

	IEnumerator GetScores(int numberToCompare)
	{
		// Resetting this flag lets Return submit again once a new prompt is shown.
		nameInserted = false;
		playerNameColumn.text = "";
		highScoreColumn.text = "";

		string[] strSplitter;

		scoreList = new List<int>();

		using (UnityWebRequest www = UnityWebRequest.Get(highscoreURL))
		{
			www.chunkedTransfer = false; //used to fix, for trying in automatic "413 request entity too large response"
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				print("There was an error getting the high score: " + www.error);
			}
			else 
            {
				string strReceived = www.downloadHandler.text; //copio la stringa ritornata in uno stack di appoggio 

				// Rows are separated by '*', and name and score by '#'. Empty rows, such as one
				// after a trailing '*', are skipped. A row without '#' or with a non-integer score
				// throws and ends the coroutine.
				foreach (string dataForRow in strReceived.Split('*'))
				{
					if (dataForRow.Length > 0) 																	//se la stringa non è vuota
					{
						strSplitter = dataForRow.Split('#');													//separo il valore

						playerNameColumn.text = playerNameColumn.text + strSplitter[0] + "\n";					//scrivo direttamente la colonna in output
						highScoreColumn.text = highScoreColumn.text + strSplitter[1] + "\n"  ;
						
						scoreList.Add(int.Parse(strSplitter[1]));		//carico in una variabile d'appoggio nel caso dovesse servirmi
					}
				}
			}
		}

		// A score of zero or less never prompts. A qualifying score is stored for the later post.
		if (numberToCompare > 0 && compareScore(numberToCompare))
		{
			SetPlayerInput(true);
			finalScore = numberToCompare;
			playerInputText.text = string.Format("CONGRATULATION, WITH {0} POINTS YOU REACH THE TOP 10 !\nINSERT YOUR NAME AND PRESS ENTER TO SUBMIT YOUR SCORE", numberToCompare.ToString());
		}
	}

	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so 16 MD5 bytes give exactly 32
			// characters.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	private void Update()
	{
		//If name not empty wait for key press
		if (playerInputName.isActiveAndEnabled) { 
			// GetKey stays true while the key is held, so nameInserted limits it to one
			// submission.
			if (playerInputName.text != "" && Input.GetKey(KeyCode.Return) && !nameInserted)
			{
				StartCoroutine(InsertScoreAndRefresh(finalScore));
				nameInserted = true;
			}
		}

	}

	void SetPlayerInput(bool isActive)
	{
		playerInputName.enabled = isActive;
		playerInputForm.SetActive(isActive);
		playerInputName.ActivateInputField();
	}
}
