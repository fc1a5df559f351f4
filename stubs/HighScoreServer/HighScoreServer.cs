// Stand-in for the game's high-score web server (two PHP pages over MySQL), which can't be had here: an HTTP
// server on 127.0.0.1 that keeps the scores in memory while it runs. Arguments: the port and the secret key.
//   POST /unity/da/addscore.php  namePost, scorePost, hashPost: stores the score when hashPost is the MD5
//                                (lowercase hex) of name + score + secret key, else refuses it (403).
//   GET  /unity/da/display.php   the ten best scores, highest first, each "name#score*".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

public static class HighScoreServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args[1]);
		Console.WriteLine($"high-score server on http://127.0.0.1:{args[0]}/unity/da/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(int port, string secretKey)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add($"http://127.0.0.1:{port}/unity/da/");
		listener.Start();
		var scores = new List<(string name, int score)>();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				Answer(context, scores, secretKey);
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context, List<(string name, int score)> scores, string secretKey)
	{
		string answer = "";
		switch (context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath)
		{
			case "POST /unity/da/addscore.php":
				var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
				string name = form["namePost"], score = form["scorePost"];
				string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(name + score + secretKey))).ToLowerInvariant();
				if (name != null && int.TryParse(score, out int points) && form["hashPost"] == hash)
					scores.Add((name, points));
				else
					context.Response.StatusCode = 403;
				break;
			case "GET /unity/da/display.php":
				answer = string.Concat(scores.OrderByDescending(s => s.score).Take(10).Select(s => $"{s.name}#{s.score}*"));
				break;
			default:
				context.Response.StatusCode = 404;
				break;
		}
		var body = Encoding.UTF8.GetBytes(answer);
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}
}
