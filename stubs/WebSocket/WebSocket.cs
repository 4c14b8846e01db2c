// Stands in for the WebSocket client that SocketManager calls, on System.Net.WebSockets.ClientWebSocket.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebSocket
{
	Uri url;
	ClientWebSocket sock;
	ConcurrentQueue<string> received = new ConcurrentQueue<string>();
	Task sending = Task.CompletedTask;

	public WebSocket(Uri url)
	{
		this.url = url;
	}

	public IEnumerator Connect()
	{
		Close();
		var s = new ClientWebSocket();
		var task = s.ConnectAsync(url, CancellationToken.None);
		while (!task.IsCompleted)
			yield return null;
		if (s.State != WebSocketState.Open)
		{
			s.Dispose();
			yield break;
		}
		sock = s;
		sending = Task.CompletedTask;
		received = new ConcurrentQueue<string>();
		_ = Receive(s, received);
	}

	async Task Receive(ClientWebSocket s, ConcurrentQueue<string> queue)
	{
		var buf = new byte[8192];
		var message = new MemoryStream();
		try
		{
			while (true)
			{
				var r = await s.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
				if (r.MessageType == WebSocketMessageType.Close)
				{
					await s.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
					break;
				}
				message.Write(buf, 0, r.Count);
				if (r.EndOfMessage)
				{
					queue.Enqueue(Encoding.UTF8.GetString(message.ToArray()));
					message.SetLength(0);
				}
			}
		}
		catch (Exception)
		{
		}
		if (s.State == WebSocketState.Open)
			s.Abort();
	}

	public bool GetIsConnected()
	{
		var s = sock;
		return s != null && s.State == WebSocketState.Open;
	}

	public string RecvString()
	{
		return received.TryDequeue(out var message) ? message : null;
	}

	public void Send(byte[] data)
	{
		var s = sock;
		if (GetIsConnected())
			Queue(() => s.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None));
	}

	public void Close()
	{
		var s = sock;
		sock = null;
		if (s != null && s.State == WebSocketState.Open)
			Queue(() => s.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None));
	}

	void Queue(Func<Task> send)
	{
		lock (this)
			sending = sending.ContinueWith(_ => send()).Unwrap();
	}
}
