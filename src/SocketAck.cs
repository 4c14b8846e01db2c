/*
 * Holds one message's address, packet id and payload text, all set together by the constructor.
 */
using UnityEngine;

public class SocketAck {
	public string address;
	public int packetId;
	public string sendData;

	public SocketAck(string add, int id, string data)
	{
		address = add;
		packetId = id;
		sendData = data;
	}


	


}
