// Stand-in for Unity's WWW, WWWForm and Ping: real HTTP in the background (HttpClient). Every
// request goes to the machine that STANDIN_SERVER names, the original host kept as the first path
// segment; with STANDIN_SERVER unset, requests fail as offline. A file:// address is read from disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		public static string StandinServer { get { return Environment.GetEnvironmentVariable("STANDIN_SERVER"); } }

		volatile bool done;
		byte[] data = new byte[0];
		Texture2D tex;

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		/// <summary>
		/// Only 0 or 1 here; Unity's WWW reports partial download progress in between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public Texture2D texture
		{
			get
			{
				if (tex == null)
				{
					tex = new Texture2D(2, 2);
					tex.LoadImage(data);
				}
				return tex;
			}
		}

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value.ToString())) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try
				{
					data = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				done = true;
				return;
			}
			string target = Redirect(url);
			if (target == null)
			{
				error = "Could not resolve host: no network";
				done = true;
				return;
			}
			Task.Run(() => Send(target, postData, headers));
		}

		/// <summary>The address on the stand-in server that serves url, or null when offline.</summary>
		public static string Redirect(string url)
		{
			string server = StandinServer;
			if (string.IsNullOrEmpty(server)) return null;
			var uri = new Uri(url);
			return server.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
		}

		async Task Send(string target, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					string type = headers != null && headers.TryGetValue("Content-Type", out string ct) ? ct : "application/x-www-form-urlencoded";
					request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
				}
				if (headers != null)
					foreach (var h in headers.Where(h => h.Key != "Content-Type")) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			done = true;
		}

		/// <summary>
		/// Empty here, so a running request goes on; Unity's Dispose aborts it.
		/// </summary>
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
		}
	}

	public sealed class Ping
	{
		volatile bool done;
		public bool isDone { get { return done; } }
		public int time { get; private set; } = -1;

		/// <summary>Pings the machine that STANDIN_SERVER names, whatever address is given; offline it never answers.</summary>
		public Ping(string address)
		{
			string server = WWW.StandinServer;
			if (string.IsNullOrEmpty(server)) return;
			Task.Run(async () =>
			{
				try
				{
					var reply = await new System.Net.NetworkInformation.Ping().SendPingAsync(new Uri(server).Host, 3000);
					if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) { time = (int)reply.RoundtripTime; done = true; }
				}
				catch (Exception) { }
			});
		}
	}
}
