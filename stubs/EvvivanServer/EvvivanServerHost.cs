// Stand-in for the Evvivan portal server: an HttpListener that serves the game's forms, also when used as an HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public static class EvvivanServerHost
{
	// a 1x1 grey PNG, the placeholder for every achievement icon
	static readonly byte[] Icon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNoAAAAggCBd81ytgAAAABJRU5ErkJggg==");

	// Starts serving http://*:port/ in the background; Stop() on the listener ends it.
	public static HttpListener Start(int port)
	{
		HttpListener listener = null;
		foreach (string host in new string[] { "*", "+", "localhost" })
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://" + host + ":" + port + "/");
			try
			{
				listener.Start();
				break;
			}
			catch (HttpListenerException)
			{
				listener.Close();
				if (host == "localhost")
					throw;
			}
		}
		Task.Run(() => Serve(listener, new Portal()));
		return listener;
	}

	static async Task Serve(HttpListener listener, Portal portal)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Handle(context, portal));
		}
	}

	static void Handle(HttpListenerContext context, Portal portal)
	{
		HttpListenerRequest request = context.Request;
		HttpListenerResponse response = context.Response;
		string path = request.Url.AbsolutePath;
		byte[] body;
		string status;
		try
		{
			if (path.StartsWith("/img/achievements/64/") && path.EndsWith(".jpg"))
			{
				response.ContentType = "image/png";
				body = Icon;
				status = "image";
			}
			else if (path.StartsWith("/__game/") && path.EndsWith(".php"))
			{
				Dictionary<string, string> fields = ReadForm(request);
				bool flip = fields.ContainsKey("type") && fields["type"] == "2";
				if (flip)
					foreach (string key in new List<string>(fields.Keys))
						if (key != "type" && key != "systime" && key != "binaryDataCount")
							fields[key] = Flip(fields[key]);
				string answer = portal.Answer(path.Substring(8, path.Length - 12), fields);
				status = answer.Split('\n')[0];
				response.ContentType = "text/plain; charset=utf-8";
				body = Encoding.UTF8.GetBytes(flip ? Flip(answer) : answer);
			}
			else
			{
				response.StatusCode = 404;
				body = Encoding.UTF8.GetBytes("-1\nNot found.");
				status = "404";
			}
			Console.WriteLine(request.HttpMethod + " " + request.RawUrl + " -> " + status);
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
		catch (Exception e)
		{
			Console.WriteLine(request.HttpMethod + " " + request.RawUrl + " failed: " + e.Message);
			response.Abort();
		}
	}

	static string Flip(string s)
	{
		return Evvivan.TextFlip(s);
	}

	// Fields of a url-encoded or multipart form (files are skipped), and of the query string.
	static Dictionary<string, string> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		MemoryStream buffer = new MemoryStream();
		request.InputStream.CopyTo(buffer);
		string type = request.ContentType ?? "";
		string text = Encoding.Latin1.GetString(buffer.ToArray());
		int b = type.IndexOf("boundary=");
		if (type.StartsWith("multipart/form-data") && b > 0)
		{
			string boundary = "--" + type.Substring(b + 9).Split(';')[0].Trim('"', ' ');
			foreach (string part in text.Split(boundary))
			{
				int end = part.IndexOf("\r\n\r\n");
				int n = part.IndexOf("name=\"");
				if (end < 0 || n < 0 || n > end || part.Substring(0, end).Contains("filename="))
					continue;
				string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
				string value = part.Substring(end + 4);
				if (value.EndsWith("\r\n"))
					value = value.Substring(0, value.Length - 2);
				fields[name] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value));
			}
		}
		else
			Add(fields, Encoding.UTF8.GetString(buffer.ToArray()));
		Add(fields, request.Url.Query.TrimStart('?'));
		return fields;
	}

	static void Add(Dictionary<string, string> fields, string urlEncoded)
	{
		System.Collections.Specialized.NameValueCollection form = HttpUtility.ParseQueryString(urlEncoded);
		foreach (string key in form.AllKeys)
			if (key != null && !fields.ContainsKey(key))
				fields[key] = form[key];
	}
}

public static class Program
{
	// EvvivanServer [port]: serves until killed, or until stdin closes (when it is not /dev/null).
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8787;
		EvvivanServerHost.Start(port);
		Console.WriteLine("Evvivan portal stand-in on port " + port);
		while (Console.In.ReadLine() != null)
		{
		}
		if (new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null")
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
