/*
 * Loads the scene that follows the active one in build order, and gives the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
	public void LoadNextScene()
	{
		int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
		SceneManager.LoadScene(currentSceneIndex + 1);
	}

	public string GetNameScene()
	{
		return SceneManager.GetActiveScene().name;
	}
}
