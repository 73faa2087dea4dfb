/*
 * Runs the client against the echo stub on a local port, checking the posted route and data,
 * cookie carry-over between requests, and the error on a refused connection.
 */
using System.Net;
using System.Net.Sockets;
using SimpleJson;
using Xunit;

namespace SyreVik.Tests
{
	public class HttpClientTests
	{
		/// <summary>
		/// Binding port 0 lets the OS pick a free port, which is released again for the server;
		/// another process could take it in between.
		/// </summary>
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		[Fact]
		public void Request_PostsRouteAndDataAndCarriesCookies()
		{
			int port = FreePort();
			HttpListener server = InvokeServer.Program.Start(port);
			try
			{
				SyreVik.NET.HttpClient client = new SyreVik.NET.HttpClient("http://127.0.0.1:" + port + "/invoke");
				JsonObject inner = new JsonObject();
				inner["id"] = 42;
				JsonObject msg = new JsonObject();
				msg["item"] = inner;
				JsonObject first = null, second = null;
				client.request("shop.buy", msg, reply => first = reply);
				// The reply is already set when request returns, so the callback runs before the
				// call completes.
				Assert.NotNull(first);
				client.request("shop.list", reply => second = reply);
				Assert.NotNull(second);

				Assert.Equal("shop.buy", first["route"]);
				Assert.Equal(42L, ((JsonObject)((JsonObject)first["data"])["item"])["id"]);
				Assert.Null(first["cookie"]);
				Assert.Equal("shop.list", second["route"]);
				Assert.Empty((JsonObject)second["data"]);
				// The stub set sid=1 on the first reply, and the client sent it back with the
				// second request.
				Assert.Equal("sid=1", second["cookie"]);
			}
			finally { server.Close(); }
		}

		[Fact]
		public void Request_ToClosedPort_ThrowsWebException()
		{
			SyreVik.NET.HttpClient client = new SyreVik.NET.HttpClient("http://127.0.0.1:" + FreePort() + "/invoke");
			Assert.Throws<WebException>(() => client.request("any", reply => { }));
		}
	}
}
