/*
 * Lists LAN rooms found by NetworkDiscovery as clickable items. LoadList switches discovery to
 * listening and fills the list from broadcastsReceived. Each RoomListItomLocal gets the sender's
 * address and a back reference for status messages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class JoinGameLocal : MonoBehaviour {
	NetworkDiscovery discovery;
	[SerializeField]
	Text status;
	[SerializeField]
	public GameObject roomListItemPrefab;
	[SerializeField]
	Transform roomListParent;
	Button B;
	// Use this for initialization
	void Start () {
		B = GetComponent<Button> ();
		discovery = FindObjectOfType<NetworkDiscovery> ();
	}

	public void ClearList()
	{
		var RI = roomListParent.childCount;
		for (int i = 0; i < RI; i++) {
			// Destroy takes effect at frame end, so child indices stay valid while the loop runs.
			Destroy(roomListParent.GetChild(i).gameObject);
		}
	}

	public void LoadList()
	{
		// Discovery running as a broadcaster is only stopped here; a further call is needed to
		// start listening.
		if (!discovery.isClient && discovery.running) {
			discovery.StopBroadcast ();
			return;
		} else {
			if (!discovery.running) {
				discovery.Initialize ();
			}

			if (!discovery.isClient) {
				discovery.StartAsClient ();
			}
		}
		ClearList ();
		status.enabled = true;
		status.text	   = "Loading...";

		if (discovery.broadcastsReceived != null) {
			if (discovery.broadcastsReceived.Count == 0) {
				status.text = "No rooms at the moment.";
			}

			foreach (string key in discovery.broadcastsReceived.Keys) {
				NetworkBroadcastResult info = discovery.broadcastsReceived [key];
				string[] brkKey = key.Split(':');
				Debug.Log(brkKey[3]);
				GameObject obj = Instantiate (roomListItemPrefab);
				obj.transform.SetParent (roomListParent);
				var data = obj.GetComponentInChildren<Text>();
				data.text = BytesToString (info.broadcastData);
				var item = obj.GetComponent<RoomListItomLocal> ();
				item.netAddr = brkKey[3];
				item.jgl = this;
				status.enabled = false;
			}
		} else {
			status.text = "Couldn't get room list.";

		}

	}

	public void SetMessage(string msg)
	{
		status.enabled = true;
		status.text = msg;
	}

	static string BytesToString(byte[] bytes)
	{
		// Copies the raw bytes two per char, so 10 bytes give 5 characters.
		char[] charArr = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, charArr, 0, bytes.Length);
		return new string(charArr);	
	}
	public void Pause()
	{
		B.interactable = false;
		Invoke ("EnableButton", 5.0f);
	}

	void EnableButton()
	{
		B.interactable = true;
	}
}
