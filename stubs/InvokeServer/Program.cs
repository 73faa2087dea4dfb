// Stand-in for the game's server behind SyreVik.NET.HttpClient: not that server, only a plain
// echo on its /invoke endpoint. Every POST gets back {"route", "data", "cookie"}: the route and
// data as received and the request's Cookie header (null when none came); each reply sets the
// cookie sid=N, N counting the replies.
using System;
using System.IO;
using System.Net;
using System.Threading;
using SimpleJson;

namespace InvokeServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Start(args.Length > 0 ? int.Parse(args[0]) : 3011);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Listens on http://127.0.0.1:inPort/ and answers on a background thread until stopped.
		/// </summary>
		public static HttpListener Start(int inPort)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + inPort + "/");
			listener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:" + inPort + "/invoke");
			int replyCount = 0;
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); } catch (Exception) { return; }
					using (HttpListenerResponse response = context.Response)
					{
						if (context.Request.HttpMethod != "POST") { response.StatusCode = 405; continue; }
						JsonObject reply = new JsonObject();
						try
						{
							JsonObject body = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(new StreamReader(context.Request.InputStream).ReadToEnd());
							reply["route"] = body["route"];
							reply["data"] = body["data"];
						}
						catch (Exception) { response.StatusCode = 400; continue; }
						reply["cookie"] = context.Request.Headers["Cookie"];
						response.AppendCookie(new Cookie("sid", (++replyCount).ToString()));
						response.ContentType = "application/json";
						using (StreamWriter writer = new StreamWriter(response.OutputStream))
							writer.Write(reply.ToString());
					}
				}
			}){ IsBackground = true }.Start();
			return listener;
		}
	}
}
