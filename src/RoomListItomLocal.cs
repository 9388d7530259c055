/*
 * Joins the room whose address LoadList stored in netAddr; the null client check stops a second
 * press from starting another client while one exists.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Analytics;
public class RoomListItomLocal : NetworkBehaviour {
	public string netAddr;
	public JoinGameLocal jgl;
	// Use this for initialization
	void Start () {
	
	}
	public void JoinHost ()
	{
		if (NetworkManager.singleton != null && NetworkManager.singleton.client == null) {
			jgl.ClearList();
			jgl.SetMessage("Joining");
			NetworkManager.singleton.networkAddress = netAddr;
			NetworkManager.singleton.StartClient();
		}
	}
}
