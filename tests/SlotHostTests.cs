/*
 * Tests the link between the Game scene and a slot host over a WebSocket, with the test acting as
 * the host. Launch writes an EVT_GAME.xml naming a free loopback port and opens machine 0; Listen
 * starts an HttpListener there and Accept takes the game's socket and reads its JSON messages into
 * got on a background task. Ask sends a ONES_command and waits for the ONES_response of the same
 * code, while Reply waits for any message of a code and type. Until advances game frames while it
 * polls, so the game keeps running as the test waits.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using WS = System.Net.WebSockets.WebSocket;

// The link to the slot host, through the Game scene, with a loopback peer in the test.
public class SlotHostTests : PlayTests
{
	int port;
	HttpListener listener;
	WS ws;
	/// <summary>
	/// Filled by the reader task and cleared by Ask and the tests, so a read sees only messages
	/// sent since the last clear.
	/// </summary>
	readonly ConcurrentQueue<JsonElement> got = new ConcurrentQueue<JsonElement>();

	public override void Dispose()
	{
		base.Dispose();
		ws?.Abort();
		listener?.Close();
	}

	// Runs frames (or, with frames false, just waits for the peer) until cond holds or 5 s of real
	// time pass.
	static bool Until(Func<bool> cond, bool frames = true)
	{
		var clock = Stopwatch.StartNew();
		while (!cond())
		{
			if (clock.Elapsed.TotalSeconds > 5)
				return false;
			if (frames)
				Play.Do("wait 0.1");
			Thread.Sleep(2);
		}
		return true;
	}

	/// <summary>
	/// The open line reads "open: A, B"; Substring(6) drops "open: " before splitting it into popup
	/// names.
	/// </summary>
	static bool Open(string popup) => Play.Line(Play.Do("screen"), "open").Substring(6).Split(", ").Contains(popup);

	void Listen()
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/game/");
		listener.Start();
	}

	async Task Accept()
	{
		var s = ws = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
		var buf = new byte[1 << 16];
		_ = Task.Run(async () =>
		{
			// Each frame read is parsed as one JSON message until a close frame arrives; Clone
			// keeps the element usable after its document is gone.
			for (WebSocketReceiveResult r; (r = await s.ReceiveAsync(buf, default)).MessageType != WebSocketMessageType.Close;)
				got.Enqueue(JsonDocument.Parse(Encoding.UTF8.GetString(buf, 0, r.Count)).RootElement.Clone());
		});
	}

	void Connect()
	{
		// Accepting starts before frames run, because the game connects while Until advances them.
		var accepted = Accept();
		Assert.True(Until(() => !Open("Connection")), "no connection");
		Assert.True(accepted.Wait(5000));
	}

	// Opens machine 0 with EVT_GAME.xml pointing at the peer, which listens but does not accept yet.
	string Launch()
	{
		// Binding port 0 makes the system pick a free port; stopping the listener releases it for
		// HttpListener.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		Listen();
		var dir = Path.Combine(Path.GetTempPath(), "slot-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "EVT_GAME.xml"),
			$"<HostData><Host index=\"SMIB\" ip=\"127.0.0.1\" port=\"{port}\" param=\"T-7\" /></HostData>");
		Play.Machine(0, 1, dir);
		return Play.Do("screen");
	}

	JsonElement[] Sent(int code, string type) =>
		got.Where(j => j.GetProperty("code").GetInt32() == code && j.GetProperty("type").GetString() == type).ToArray();

	JsonElement Reply(int code, string type = "ONES_response")
	{
		Assert.True(Until(() => Sent(code, type).Length > 0), $"no {type} {code}");
		return Sent(code, type)[0];
	}

	JsonElement Ask(int code, string fields = "")
	{
		// Cleared first so an earlier answer with the same code is not taken for this one.
		got.Clear();
		// fields is pasted after the code and must start with a comma; Ask(0x02) sends
		// {"address":1,"type":"ONES_command","code":2}.
		Assert.True(ws.SendAsync(Encoding.UTF8.GetBytes($"{{\"address\":1,\"type\":\"ONES_command\",\"code\":{code}{fields}}}"),
			WebSocketMessageType.Text, true, default).Wait(3000));
		return Reply(code);
	}

	static long[] Longs(JsonElement j, string name) => j.GetProperty(name).EnumerateArray().Select(e => e.GetInt64()).ToArray();

	// Keep-alives sent by now: game time stands still while the peer catches up.
	int KeepAlives(int atLeast)
	{
		Until(() => Sent(0, "ONES_event").Length >= atLeast, false);
		Thread.Sleep(200);
		return Sent(0, "ONES_event").Length;
	}

	void Drop() => Assert.True(ws.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default).Wait(3000));

	[Fact]
	public void ConnectsAnswersSendsGameEventsAndKeepAlives()
	{
		var screen = Launch();
		Assert.Equal("Location: Loc. T-7", Play.Line(screen, "Location"));
		Assert.True(Open("Connection"));
		Connect();
		// No keep-alive is sent by 9.7 s and one is sent by 10.3 s.
		Play.Do("wait 9.7");
		Assert.Equal(0, KeepAlives(0));
		Play.Do("wait 0.6");
		Assert.Equal(1, KeepAlives(1));

		Assert.Equal(new long[] { 5 }, Longs(Ask(0x56), "gameNumber"));
		var ci = SocketManager._instance._ciScreen;
		ci.SetActive(true);
		Ask(0x02);
		Assert.False(ci.activeSelf);

		var m = SlotMachine._instance;
		long bet = (int)Play.Get(m, "totalBet");
		got.Clear();
		Play.Do("click Spin");
		// A spin sends event 126 with the bet times the denomination, then 127, and no other
		// non-zero code.
		Assert.Equal(new[] { bet * m.denom }, Longs(Reply(126, "ONES_event"), "meterValue"));
		Reply(127, "ONES_event");
		Assert.Equal(new[] { 126, 127 }, got.Select(j => j.GetProperty("code").GetInt32()).Where(c => c > 0));

		// keepAliveDur of 1000 shortens the interval, so 3 s now give two to four keep-alives.
		Ask(0xC0, ",\"keepAliveDur\":1000");
		got.Clear();
		Play.Do("wait 3");
		Assert.InRange(KeepAlives(2), 2, 4);
	}

	[Fact]
	public void TransferInSetsTheCreditsAndTransferOutReportsAtMostTheBalance()
	{
		Launch();
		Connect();
		var r = Ask(0x72, ",\"transferType\":0,\"transactionId\":9,\"amount\":5000000");
		Assert.Equal(5000000, r.GetProperty("amount").GetInt64());
		Assert.Equal(9, r.GetProperty("transactionId").GetInt64());
		Assert.Equal("Money: 500", Play.Line(Play.Do("screen"), "Money"));
		// A type 1 transfer answers with the smaller of the amount asked and the balance, and the
		// balance is not lowered, so 1234 is granted in full afterwards.
		Assert.Equal(500000, Ask(0x72, ",\"transferType\":1,\"amount\":600000").GetProperty("amount").GetInt64());
		Assert.Equal(1234, Ask(0x72, ",\"transferType\":1,\"amount\":1234").GetProperty("amount").GetInt64());
		// A win counts towards the balance once, before and after it is collected.
		Play.NextWindow(MachineTests.Win);
		Play.Do("click Spin", "wait 3.5");
		// 500 less the 20 bet plus the 40 win gives 520, reported as 520000 both before and after
		// the win is collected.
		Assert.Equal(520000, Ask(0x72, ",\"transferType\":1,\"amount\":600000").GetProperty("amount").GetInt64());
		Play.Do("click Spin", "wait 0.5");
		Assert.Equal(520000, Ask(0x72, ",\"transferType\":1,\"amount\":600000").GetProperty("amount").GetInt64());
	}

	[Fact]
	public void ConfigurationSetsBetStepsDenominationBalloonsAndFreeGames()
	{
		Launch();
		Connect();
		var m = SlotMachine._instance;
		// Five equal steps from 10 to 100 are 22.5 apart, and dropping the fractions gives 10, 32,
		// 55, 77, 100.
		var r = Ask(0xC0, ",\"configurationId\":77,\"minBet\":100000,\"maxBet\":1000000,\"betDiv\":5,\"denom\":50,\"balloon\":0,\"freeGame\":1");
		Assert.Equal(77, r.GetProperty("configurationId").GetInt64());
		Assert.Equal(new[] { 10, 32, 55, 77, 100 }, m.payData.betting);
		Assert.Equal((0, 1), (m.balloonOn, m.scatterOn));
		Assert.Equal("Bet: 10", Play.Line(Play.Do("screen"), "Bet"));
		Assert.Equal("Denom: 50 P", Play.Line(Play.Do("screen"), "Denom"));
	}

	[Fact]
	public void DisableRankAndUnknownCodes()
	{
		Launch();
		Connect();
		Ask(0x01);
		Assert.True(Open("CIScreen"));
		Ask(0xC1, ",\"ranking\":3");
		Assert.True(Open("Rank"));
		Assert.Equal("RankMsg: YOUR RANK IS 3", Play.Line(Play.Do("screen"), "RankMsg"));
		Ask(0xC1, ",\"ranking\":0,\"reasonMessage\":\"Closed\"");
		Assert.Equal("RankMsg: Closed", Play.Line(Play.Do("screen"), "RankMsg"));
		// A code with no handler gets a reply that holds only the address, type and code.
		Assert.Equal(new[] { "address", "type", "code" }, Ask(0x33).EnumerateObject().Select(p => p.Name));
	}

	[Fact]
	public void ReconnectsWhenTheHostComesBack()
	{
		Launch();
		Connect();
		Drop();
		Assert.True(Until(() => Open("Connection")), "no warning");
		listener.Close();
		// With no listener the game keeps failing to connect, so the popup is still open after 5
		// s.
		Play.Do("wait 5");
		Assert.True(Open("Connection"));
		Listen();
		Connect();
		Assert.Equal(new long[] { 5 }, Longs(Ask(0x56), "gameNumber"));
	}
}
