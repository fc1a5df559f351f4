using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Against the high-score server's stand-in, started on a free port of this machine.
public class HighScoreTests : GameTest, IDisposable
{
	static readonly HttpClient client = new HttpClient();
	readonly HttpListener server;
	readonly string url;

	public HighScoreTests()
	{
		// Port 0 lets the system choose a free port, which is released at once for the server to
		// bind.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = HighScoreServer.Start(port, "YOUR_SECRET_KEY");
		url = Scenes.highScoreServer = "http://127.0.0.1:" + port;
	}

	public void Dispose() => server.Close();

	void Post(string name, int score)
	{
		string hash = new HighScoreController().Md5Sum(name + score + "YOUR_SECRET_KEY");
		client.PostAsync(url + "/unity/da/addscore.php", new FormUrlEncodedContent(new Dictionary<string, string>
			{ ["namePost"] = name, ["scorePost"] = score.ToString(), ["hashPost"] = hash })).Wait();
	}

	[Fact]
	public void AScoreThatBeatsTheTableIsEnteredByNameAndListedInItsPlace()
	{
		Post("ANNA", 300);
		Post("BOB", 100);
		Host.Frame();
		Find<GameSession>().AddToScore(200);
		SceneManager.LoadScene("Game Over");
		Host.Frame();
		Assert.Equal("ANNA\nBOB\n", Shown("Names"));
		var nameInput = Find<TMP_InputField>();
		Assert.NotNull(nameInput);

		// The field is still empty, so Return posts nothing and the server holds just the two
		// scores.
		Host.Key(KeyCode.Return, true);
		Host.Frame();
		Assert.Equal("ANNA#300*BOB#100*", client.GetStringAsync(url + "/unity/da/display.php").Result);

		// Return is still held, so once a name is typed the next frame posts 200 for CARL, listed
		// between 300 and 100, and the form closes.
		nameInput.text = "CARL";
		Host.Frame();
		Assert.Equal("ANNA\nCARL\nBOB\n", Shown("Names"));
		Assert.Equal("300\n200\n100\n", Shown("Scores"));
		Assert.Null(Find<TMP_InputField>());

		for (int i = 0; i < 7; i++)
			Post("DAN", 400);
		// With seven scores of 400 the table holds ten, all above 50, so a score of 50 brings up
		// no name form.
		Find<HighScoreController>().GetTheScores(50);
		Assert.Null(Find<TMP_InputField>());
	}

	[Fact]
	public void WithNoServerTheScreenSaysThereWasAnError()
	{
		server.Stop();
		var console = new StringWriter();
		var standardOutput = Console.Out;
		Console.SetOut(console);
		try
		{
			SceneManager.LoadScene("Game Over");
			Host.Frame();
		}
		finally
		{
			Console.SetOut(standardOutput);
		}
		Assert.Contains("There was an error getting the high score", console.ToString());
	}
}
