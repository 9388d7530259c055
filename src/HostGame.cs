/*
 * Sets up the room a player hosts through Unity matchmaking. UI fields feed the room name and
 * size, and CreateRoom asks the matchmaker for the match.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Timers;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.UI;

public class HostGame : MonoBehaviour
{
	[SerializeField]
	private uint roomSize = 6;

	private string roomName;

	private NetworkManager networkManager;
	Button B;

	void Start ()
	{
		B = GetComponent<Button>();
		roomName = "Noobs";
		networkManager = NetworkManager.singleton;
		// The matchmaker is started here if it is missing, so CreateRoom can use it.
		if (networkManager.matchMaker == null) {
			networkManager.StartMatchMaker ();
		}
	}

	public void SetRoomName (string _name)
	{
		if (_name != string.Empty)
			roomName = _name;
	}

	public void SetMaxPlayer (string _size)
	{
		if (_size != string.Empty)
			roomSize = uint.Parse (_size);
	}

	public void CreateRoom ()
	{
		if (roomName != "" && roomName != null) {
			// The room is listed as public, and the result goes to the manager's OnMatchCreate.
			networkManager.matchMaker.CreateMatch (roomName, roomSize, true, "", "", "", 0, 0, networkManager.OnMatchCreate);
		}
	}

	public void Pause(){
		B.interactable = false;
		// Re-enables the button after 5 seconds. Invoke finds EnableButton by name.
		Invoke ("EnableButton", 5);
	}
	void EnableButton(){
		B.interactable = true;
	}

}
