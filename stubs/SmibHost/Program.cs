// Stands in for the venue's slot host (SMIB): serves ws://127.0.0.1:PORT/game, takes each game link as it comes, sends each typed JSON line to the link that came last, prints what the games send.
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

class Program
{
	static WebSocket game;

	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : "9300";
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/game/");
		listener.Start();
		Console.WriteLine("listening on ws://127.0.0.1:" + port + "/game");
		Task.Run(() => Serve(listener));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			var ws = game;
			if (ws == null || ws.State != WebSocketState.Open)
			{
				Console.WriteLine("(no game connected, not sent)");
				continue;
			}
			try
			{
				ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(line)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
				Console.WriteLine("> " + line);
			}
			catch (Exception e)
			{
				Console.WriteLine("(not sent: " + e.GetBaseException().Message + ")");
			}
		}
		listener.Stop();
	}

	static async Task Serve(HttpListener listener)
	{
		while (true)
		{
			var context = await listener.GetContextAsync();
			if (!context.Request.IsWebSocketRequest)
			{
				context.Response.StatusCode = 400;
				context.Response.Close();
				continue;
			}
			var ws = (await context.AcceptWebSocketAsync(null)).WebSocket;
			game = ws;
			Console.WriteLine("connected");
			_ = Task.Run(() => Read(ws));
		}
	}

	static async Task Read(WebSocket ws)
	{
		var buf = new byte[8192];
		var message = new MemoryStream();
		try
		{
			while (true)
			{
				var r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
				if (r.MessageType == WebSocketMessageType.Close)
				{
					await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
					break;
				}
				message.Write(buf, 0, r.Count);
				if (r.EndOfMessage)
				{
					Console.WriteLine("< " + Encoding.UTF8.GetString(message.ToArray()));
					message.SetLength(0);
				}
			}
		}
		catch (Exception)
		{
		}
		Interlocked.CompareExchange(ref game, null, ws);
		ws.Dispose();
		Console.WriteLine("disconnected");
	}
}
