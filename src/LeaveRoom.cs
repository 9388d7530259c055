/*
 * On start, caches the CustomNetworkManager and the NetworkManager singleton, and holds a static
 * IsOn flag that starts false.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LeaveRoom : MonoBehaviour {
	public static bool IsOn = false;
	
	void Start () {
		CNM = FindObjectOfType<CustomNetworkManager> ();
		networkManager = NetworkManager.singleton;
	}

	NetworkManager networkManager;
	CustomNetworkManager CNM;
}
