/*
 * Declares JSON message shapes, a named call with arguments and a game start event with meter
 * codes and values, plus an empty component.
 */
using UnityEngine;
using JsonFx.Json;

public class Protocol_SocketReceive
{
	public string name;
	public object[] args;
}

public class Protocol_GameStartEvent 
{
	public int address;
	public string type;
	public int code;
	public int gameNum;
	public int[] meterCode;
	public long[] meterValue;
	public double ff;
}




public class SocketServer : MonoBehaviour
{

}
