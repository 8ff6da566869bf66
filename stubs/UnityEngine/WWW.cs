// Stand-in for Unity's WWW: file:// reads the file; http(s):// goes through .NET's HTTP client,
// which honours the http_proxy setting. The request runs in the background; isDone tells.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			task = Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				using (HttpResponseMessage r = await client.GetAsync(url))
				{
					foreach (var h in r.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in r.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders["STATUS"] = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
					bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			return new AudioClip { name = Path.GetFileNameWithoutExtension(url) };
		}
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }
		/// <summary>
		/// Each read gives a new 2x2 texture, and GetAudioClip an empty clip, with bytes never
		/// decoded; Unity decodes the downloaded data.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) }; } }

		public void Dispose() { }
	}
}
