/*
 * Connects to a host read from an XML settings file over a WebSocket, answers its JSON commands
 * and keeps the link alive. Start loads the settings, opens the socket and launches
 * SocketReceiveAction. That coroutine waits for the connection, starts Socket_KeepAlive and then
 * polls for one message per frame. Each message is parsed into Protocol_receive, acted on through
 * the SlotMachine singleton and usually answered with an ONES_response carrying the same address
 * and code. Both coroutines share _sock, _con and keepAliveDur, and SocketSendAction lets other
 * code send on the same socket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.IO;
using System;
using System.Text;
using System.Xml;
using System.Net.Sockets;

/// <summary>
/// Flat shape for every incoming command, where the code decides which fields matter. Fields a
/// message leaves out keep their initial values, so denom, balloon and betDiv fall back to 100, 1
/// and 10.
/// </summary>
internal class Protocol_receive
{
	public int code;
	public string type;
	public int address;

	public int gameNum;
	
	public int transferCode;
	public int transferType;

	public long transactionId;
	public long amount;

	public long configurationId;

	public long minBet;
	public long maxBet;

	public int keepAliveDur;
	public int betTime;
	
	public int numberOfGames;
	public int freeGame;

	public int ranking;

	public string reasonMessage;

	public List<int> meterCode = new List<int>();
	public List<long> meterValue = new List<long>();


	public int denom = 100;
	public int balloon = 1;

	public int betDiv= 10;



}

public class SocketManager : MonoBehaviour {
	
	public static SocketManager _instance;
	
	
	WebSocket _sock;
	Protocol_receive receive_data = new Protocol_receive();
	
	/// <summary>
	/// Keep-alive interval in milliseconds; 10000 gives one heartbeat every 10 seconds until a 0xC0
	/// message replaces it.
	/// </summary>
	int keepAliveDur = 10000;
	/// <summary>
	/// Reported to the host as the game number, and also used to build the data folder name that
	/// Xml_load strips from the path.
	/// </summary>
	int gameNum = 5;
	long configurationId;
	long amount;

	/// <summary>
	/// Divisor for money conversions, replaced by the denom of a 0xC0 message.
	/// </summary>
	int denom= 100;
	
	public GameObject _ciScreen;
	public GameObject _con;

	public UILabel _loc;

	public UILabel _rank;
	public GameObject _rankGroup;

	public bool testbool;


	/// <summary>
	/// Filled by Xml_load from the SMIB entry; param is shown as the location label.
	/// </summary>
	string ip;
	string port;
	string index;
	string param;


	
	void Awake () 
	{
		
		// Only the first instance registers itself; later ones leave the existing singleton in
		// place.
		if(_instance == null) 
		{
			_instance = this;
		}
		
	}

	
	IEnumerator Start () 
	{
		DontDestroyOnLoad(this);


		// Lets the socket coroutines keep running while the application is unfocused.
		Application.runInBackground = true;
		// Must run before param is read below, because Xml_load is what sets it; it also writes to
		// SlotMachine, so that singleton must already exist.
		string url = Xml_load();


		SlotMachine._instance.localID = param;
		SlotMachine._instance._lblID.text = "Loc. " + param;

		_loc.text = "Loc. " + param;
		_sock = new WebSocket(new Uri(url));
		Debug.Log( _sock.GetIsConnected() );
		// Waits for the connect coroutine to finish before polling starts.
		yield return StartCoroutine (_sock.Connect ());

		StartCoroutine("SocketReceiveAction");

	}

	

	IEnumerator SocketReceiveAction () 
	{
		// Polls once per frame until connected, then hides the connection indicator.
		while(true)
		{
			Debug.Log(_sock.GetIsConnected());
			if(_sock.GetIsConnected()) 
			{
				_con.SetActive(false);
				break;
			}
			
			yield return null;
		}
		
		
		// Heartbeats and reconnection start only after the first connection succeeds.
		StartCoroutine("Socket_KeepAlive");
		
		
		while(true)
		{
		
			if(_sock.GetIsConnected())
			{
				// A null reply means nothing arrived this frame, so the loop just yields.
				string reply = _sock.RecvString();
				
				if (reply != null)
				{
					Debug.Log("------------------------------------------------");
					Debug.Log("Received: "+reply);
					
					Protocol_receive pro = JsonReader.Deserialize<Protocol_receive> (reply);
					// A fresh reply dictionary is built for each message; most branches echo
					// address and code with type ONES_response.
					Dictionary<string, object> data = new Dictionary<string, object>();
					
					if( pro.code == 0x56 )
					{
						data.Add("address", pro.address);
						data.Add("type", "ONES_response");
						data.Add("code", pro.code);
						
						// Reports a list holding the single configured game number, so
						// numberOfGames is always 1.
						List<int> gNum = new List<int>();
						
						gNum.Add(gameNum);
						
						data.Add("gameNumber", gNum);
						data.Add("numberOfGames", gNum.Count);
						
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						
						
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						_sock.Send(msg);
						Debug.Log("0x56 Ack");
					}
					else if( pro.code == 0x7F && pro.type == "ONES_eventAck"  )
					{
						// Clears the playing flag that the 0x01 branch checks.
						SlotMachine._instance.isGamePlaying = false;
						
						Debug.Log("0x7F Ack");
					}
					else if( pro.code == 0x7E && pro.type == "ONES_eventAck"  )
					{
						Debug.Log("0x7E Ack");
					}
					else if( pro.code == 0x02)
					{
						Debug.Log("0x02 Enable");
						_ciScreen.SetActive(false);
						
						data.Add("address",pro.address);
						data.Add("type","ONES_response");
						data.Add("code",pro.code);
						
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						
						
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						_sock.Send(msg);
						
					}// Enable
					else if( pro.code == 0x72 )
					{
						
						data.Add("address",pro.address);
						data.Add("type","ONES_response");
						data.Add("code",pro.code);
						data.Add("transferType",pro.transferType);
						data.Add("transferStatus",0);
						data.Add("transactionId",pro.transactionId);



						
						// Type 0 credits the machine: amount is scaled by 0.01 and then divided by
						// denom, so 1000000 with denom 100 gives SetMoney(100).
						if(pro.transferType == 0)
						{
							Debug.Log("0x72 시작 금액 셋팅");
							SlotMachine._instance.SetMoney((int)((pro.amount * 0.01)/denom), false, 3f);
							data.Add("amount", pro.amount);
						}
						else
						{
							Debug.Log("0x72 잔금회수");
							// Any other type reports the machine's money times 1000, capped at the
							// requested amount. Money 50 gives 50000, so a request of 80000
							// reports 50000 and a request of 30000 reports 30000.
							long resultMoney = SlotMachine._instance.GetMoney() * 1000L;
							
							if(resultMoney < pro.amount)
							{
								data.Add("amount", resultMoney);
							}
							else
							{
								data.Add("amount", pro.amount);
							}
						}
						
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						_sock.Send(msg);
						
					}//0x72
					else if( pro.code == 0xC0)
					{
						Debug.Log("0xC0 셋팅완료");
						data.Add("address",pro.address);
						data.Add("type","ONES_response");
						data.Add("code",pro.code);

						data.Add("configurationId",pro.configurationId);
						data.Add("gameNum",gameNum);
						
						
						// A keepAliveDur missing from the message leaves 0, which makes the
						// keep-alive loop send a heartbeat on every pass.
						configurationId = pro.configurationId;
						keepAliveDur = pro.keepAliveDur;
						
						
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						
						// Rebuilds the bet table with betDiv evenly spaced entries from minBet to
						// maxBet, each scaled like money. With minBet 10000, maxBet 100000, denom
						// 100 and betDiv 10, min is 1, max is 10, step is 1 and the table holds 1
						// through 10. With betDiv 1 the single entry ends up as max.
						if(pro.betDiv > 0)
						{
							SlotMachine._instance.payData.betting = null;
							SlotMachine._instance.payData.betting = new int[pro.betDiv];
							SlotMachine._instance.betDiv = pro.betDiv;

							// These use the denom field as it stands before this message's denom
							// is stored further down.
							float min = (pro.minBet * 0.01f)/denom;
							float max = (pro.maxBet * 0.01f)/denom;
							float step = (max - min)/(pro.betDiv-1);
							
							SlotMachine._instance.payData.betting[0] = (int)min;
							SlotMachine._instance.payData.betting[pro.betDiv-1] = (int)max;

							for(int i=1; i<pro.betDiv-1; i++)
							{
								// step*i and min are truncated separately before they are added.
								SlotMachine._instance.payData.betting[i] = (int)(step*i)+(int)min;
							}
						}

						SlotMachine._instance._denom.text = pro.denom + " P";
						SlotMachine._instance.denom= pro.denom;
							
						Debug.Log(pro.denom);
						this.denom = pro.denom;
						SlotMachine._instance.balloonOn = pro.balloon;


						SlotMachine._instance.scatterOn = pro.freeGame;


												
						// InitBet runs after the bet table, denom and flags are set, so it sees
						// the new values.
						SlotMachine._instance.InitBet();


						// With free games enabled, the symbol array is cleared and regenerated.
						if(pro.freeGame == 1)
						{
							SlotMachine._instance.arrayList.Clear();
							SlotMachine._instance._makeArray();
						}




						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						_sock.Send(msg);
						
					}//0xc0
					else if( pro.code == 0x00 && pro.type == "ONES_eventAck") 
					{
						data.Add("address",pro.address);
						data.Add("type","ONES_eventAck");
						data.Add("code",pro.code);
						
						Debug.Log("0x00 Ack");
						
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
					}//0x00
					else if( pro.code == 0x01 )
					{
						
						data.Add("address",pro.address);
						data.Add("type","ONES_response");
						data.Add("code",pro.code);
						
						Debug.Log("0x01 Disable");
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						
						// When no game is in play the machine collects and ends; otherwise it
						// disables the running game. The response is sent in both cases, after
						// this call.
						if(SlotMachine._instance!=null)
						{
							if(!SlotMachine._instance.isGamePlaying)
							{
								SlotMachine._instance.EndGameCollect();
							}
							else
							{
								SlotMachine._instance.DisableGame();
							}

						}


						
						_sock.Send(msg);
					}//0x01
					else if( pro.code == 0x55)
					{	
						Debug.Log("0x55 지정된 게임 질의 응답");
						data.Add("address",pro.address);
						data.Add("type","ONES_response");
						data.Add("code",pro.code);
						
						data.Add("gameNumber",gameNum);
						
						string s_data = JsonWriter.Serialize(data);
						Debug.Log("명령 코드 = "+pro.code+"\n"+ s_data);
						
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						_sock.Send(msg);
						
					}
					else if( pro.code == 0xC1)
					{	
						// Ranking 0 shows the host's reasonMessage instead of a rank number.
						if(pro.ranking == 0)
						{
							_rank.text = pro.reasonMessage;
						}
						else
						{
							_rank.text = "YOUR RANK IS " + pro.ranking.ToString();
						}

						_rankGroup.gameObject.SetActive(true);
						Debug.Log("0xC1 토너먼트 종료 랭킹 출력");
						data.Add("address",pro.address);
						data.Add("type","ONES_response");
						data.Add("code",pro.code);
						
						string s_data = JsonWriter.Serialize(data);
						
						
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						_sock.Send(msg);
						
					}
					else 
					{
						// Unhandled codes still get an ONES_response echoing address and code.
						data.Add("address", pro.address);
						data.Add("type", "ONES_response");
						data.Add("code", pro.code);
						
						string s_data = JsonWriter.Serialize(data);
						byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
						
						_sock.Send(msg);
					}
				}
			}
			// Yields once per frame between polls.
			yield return 0;
		}
		
		
	}
	
	// send event send/Data sent as a Dictionary
	public void SocketSendAction (Dictionary<string, object> data) 
	{
		// Serializes and encodes exactly as the replies above do, so both overloads end in the
		// same Send.
		string s_data = JsonWriter.Serialize(data);
		Debug.Log("SendMessage: \n"+ s_data);
		byte[] msg = System.Text.UTF8Encoding.Default.GetBytes(s_data);
		_sock.Send(msg);
	}
	
	// send event send/Data sent as a byte array
	public void SocketSendAction (byte[] msg) 
	{
		// Sends the bytes as given, with no JSON step or logging.
		_sock.Send(msg);
	}
	
	// 소켓 연결 체크 메서드
	IEnumerator Socket_KeepAlive() 
	{
		
		// Seconds since the last heartbeat or reconnect attempt, advanced by frame time on each
		// pass.
		float timer = 0f;
		while(true)
		{
			

			// Setting testbool from outside closes the socket once, which sends this loop into its
			// reconnect branch.
			if(testbool)
			{
				_sock.Close();
				testbool = false;
			}
			if(_sock == null)
			{
				Debug.Log("ffff");
			}
			// While disconnected, shows _con and retries Connect at most every 2 seconds, waiting
			// for each attempt to finish.
			if(!_sock.GetIsConnected()) 
			{
				Debug.Log("dfdfdf");
				if(!_con.activeSelf)
				{
					_con.SetActive(true);
				}
				
				if(timer >= 2)
				{
					
					yield return StartCoroutine (_sock.Connect ());
					
					timer = 0;
				}
			}
			else 
			{

				if( _con.activeSelf)
				{
					_con.SetActive(false);
				}
				
				// keepAliveDur is in milliseconds and timer is in seconds, hence the 0.001: 10000
				// means 10 seconds. The heartbeat is an ONES_event with code 0x00 and address 1.
				if(timer >= keepAliveDur*0.001) 
				{
					Dictionary<string, object> data = new Dictionary<string, object>();
					
					data.Add("address", 1);
					data.Add("type", "ONES_event");
					data.Add("code", 0x00);
					
					SocketSendAction(data);
					
					timer = 0;
				}
			}
			timer += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
	
	// OnDestroy
	void OnDestroy()
	{
		// Clears the singleton so a later instance can register, and closes the socket.
		_instance = null;
		
		if (_sock != null)
			_sock.Close();
	}

	string Xml_load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		// Stops the document from resolving external references.
		xmlDoc.XmlResolver = null;

		// Removes the data folder name from the data path so the file is looked for beside that
		// folder. With gameNum 5 and a path ending in EVT_GAME_5_Data, the result ends in
		// EVT_GAME.xml.
		FileInfo file = new FileInfo(Application.dataPath.Replace ("EVT_GAME_"+gameNum+"_Data", string.Empty) + "EVT_GAME.xml");

		if(!file.Exists)
		{
			// Without an external file, the copy bundled under Resources as EVT_GAME is used.
			TextAsset data = Resources.Load("EVT_GAME") as TextAsset;
			Debug.Log(data.text);
			xmlDoc.LoadXml(data.text);
		}
		else
		{
			xmlDoc.Load(Application.dataPath.Replace ("EVT_GAME_"+gameNum+"_Data", string.Empty) + "EVT_GAME.xml");
		}

		
		
		XmlElement root = xmlDoc["HostData"];
		
		SlotMachine._instance.TestLabel.text = Application.dataPath.Replace ("EVT_GAME_"+gameNum+"_Data", string.Empty) + "EVT_GAME.xml";

		
		// Every child of HostData is scanned, so index ends at the last child's value, and the
		// last element with index SMIB supplies ip, port and param.
		foreach(XmlElement xmlItem in root.ChildNodes)
		{
			index = xmlItem.GetAttribute("index");
			
			if(index== "SMIB")
			{
				ip = xmlItem.GetAttribute("ip");
				port = xmlItem.GetAttribute("port");
				param = xmlItem.GetAttribute("param");


				
			}
		}

		string url = "ws://"+ip+":"+port+"/game";

		return url;
		
		
		
		
	}
	
}
