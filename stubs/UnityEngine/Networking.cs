// Plain stand-in for the Unity engine's web requests: real HTTP through .NET's HttpClient; SendWebRequest
// finishes before it returns.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; } = "";
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		string url;
		WWWForm form;

		public bool chunkedTransfer;
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public string error { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
		public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri, form = formData };

		/// <summary>
		/// Blocks, then returns the request itself; Unity's returns an asynchronous operation to
		/// yield on.
		/// </summary>
		public UnityWebRequest SendWebRequest()
		{
			try
			{
				var response = (form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields))).Result;
				downloadHandler.text = response.Content.ReadAsStringAsync().Result;
				isHttpError = (int)response.StatusCode >= 400;
				if (isHttpError)
					error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				isNetworkError = true;
				error = e.GetBaseException().Message;
			}
			return this;
		}

		/// <summary>
		/// Does nothing here; Unity's frees native resources.
		/// </summary>
		public void Dispose() { }
	}
}
