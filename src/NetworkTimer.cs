using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetworkTimer : NetworkBehaviour {

	int Time ;
	public Text T;
	InGameNetworkUI LeaderBoard;
	bool Shown = false;

	public Animator Indicator;

	void Awake(){
	}

	void Start(){
		LeaderBoard = FindObjectOfType<InGameNetworkUI> ();
		Time = (int)FindObjectOfType<CustomNetworkManager>().GameTime;
		GetComponent<RectTransform>().localPosition = new Vector3 (0, 0, 0);
		// Only the server counts down. Clients receive the time through RPCs, so everyone sees the
		// same clock.
		if (isServer)
			InvokeRepeating ("TimerCount", 0, 1);
	}

	void TimerCount(){
		// The count goes past zero. The scoreboard opens at -1 and the host stops at -5.
		Time--;
		RpcSetTime (Time);
		if (Time < 10)
			RpcSetIndicator ();
		if (Time < 0) {
			RpcShowLeaderboard ();
		}
		if (Time <= -5) {
			LeaderBoard.Disconnect ();
		}
	}

	[ClientRpc]
	void RpcSetIndicator(){
		Indicator.SetBool ("End", true);
	}

	[ClientRpc]
	void RpcSetTime(int Tim){
		// For example, 125 is shown as "02:05"; past zero the clock stays at "00:00".
		if (Tim < 0)
			Tim = 0;
		T.text = (Tim / 60).ToString ("00") + ":" + (Tim % 60).ToString ("00");
	}

	[ClientRpc]
	void RpcShowLeaderboard(){
		// This RPC repeats every second once time runs out. The flag stops the toggle from closing
		// the board.
		if (Shown)
			return;
		LeaderBoard.ShowScores ("Game Over");
		Shown = true;

	}
}
