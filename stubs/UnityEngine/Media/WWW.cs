// Stand-in for Unity's WWW and WWWForm (UnityEngine): real HTTP (shared HttpClient honouring http_proxy), POST with a form
// else GET, run as a Task; isDone waits for it (bounded) so a coroutine yielding a WWW resumes with its answer, deterministically.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Requests are real HTTP calls sent as tasks, but reading a WWW's state blocks until the
	/// answer arrives, unlike Unity, where a request only advances between frames.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
		const string Boundary = "----StandInWWWFormBoundary";

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = files.Count > 0 ? "multipart/form-data; boundary=" + Boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		// The encoded body: url-encoded fields, or multipart when binary data was added.
		public byte[] data
		{
			get
			{
				if (files.Count == 0)
				{
					StringBuilder b = new StringBuilder();
					foreach (KeyValuePair<string, string> f in fields)
					{
						if (b.Length > 0) b.Append('&');
						b.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
					}
					return Encoding.UTF8.GetBytes(b.ToString());
				}
				MemoryStream m = new MemoryStream();
				Action<string> write = s => { byte[] x = Encoding.UTF8.GetBytes(s); m.Write(x, 0, x.Length); };
				foreach (KeyValuePair<string, string> f in fields)
					write("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
				foreach (Tuple<string, byte[], string, string> f in files)
				{
					write("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 +
						"\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
					m.Write(f.Item2, 0, f.Item2.Length);
					write("\r\n");
				}
				write("--" + Boundary + "--\r\n");
				return m.ToArray();
			}
		}
	}

	public class WWW
	{
		static HttpClient client;
		static string clientProxy;
		static readonly object gate = new object();
		internal static int WaitMilliseconds = 30000;

		readonly Task task;
		volatile bool done;
		string m_error;
		byte[] m_bytes = new byte[0];
		Texture2D m_texture;
		public readonly string url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					string type = headers != null && headers["Content-Type"] != null ? (string)headers["Content-Type"] : "application/x-www-form-urlencoded";
					request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
				}
				if (headers != null)
					foreach (DictionaryEntry h in headers)
						if ((string)h.Key != "Content-Type") request.Headers.TryAddWithoutValidation((string)h.Key, Convert.ToString(h.Value));
			}
			catch (Exception e)
			{
				m_error = e.Message;
				done = true;
				task = Task.CompletedTask;
				return;
			}
			task = Send(request);
		}

		// One client for all requests; made again when http_proxy changes (portal hosts go to the server stand-in).
		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
			lock (gate)
			{
				if (client == null || proxy != clientProxy)
				{
					HttpClientHandler handler = new HttpClientHandler();
					if (proxy.Length > 0) { handler.Proxy = new WebProxy(proxy, true); handler.UseProxy = true; }
					client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(WaitMilliseconds) };
					clientProxy = proxy;
				}
				return client;
			}
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await Client().SendAsync(request).ConfigureAwait(false))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				m_error = inner.Message;
			}
			finally { done = true; }
		}

		/// <summary>
		/// Unity's isDone only reports the state without waiting, while this stub blocks for up to
		/// WaitMilliseconds and marks a request that is still unanswered after that as timed out.
		/// </summary>
		public bool isDone
		{
			get
			{
				if (!done)
				{
					try { task.Wait(WaitMilliseconds); } catch (Exception) { }
					if (!done) { m_error = "Request timed out"; done = true; }
				}
				return done;
			}
		}

		/// <summary>
		/// Unity reports fractional download progress, while this stub gives only 0 before
		/// completion and 1 after.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public string data { get { return text; } }

		// The answer as an image; the bytes are kept in it, named after the URL's file.
		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(bytes);
					string file = url ?? "";
					int q = file.IndexOf('?');
					if (q >= 0) file = file.Substring(0, q);
					m_texture.name = file.Substring(file.LastIndexOf('/') + 1);
				}
				return m_texture;
			}
		}

		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
