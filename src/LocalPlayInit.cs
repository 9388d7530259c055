/*
 * Starts hosting or joining from UI buttons through the NetworkManager singleton.
 */
using UnityEngine;
using UnityEngine.Networking;


public class LocalPlayInit : NetworkBehaviour {
	CustomNetworkManager CNM;

	void Start()
	{
		CNM = FindObjectOfType<CustomNetworkManager>();
	}
	public void StartTheHost()
	{
		// If discovery is listening as a client it is only stopped here, and hosting needs another
		// call.
		if(!CNM.discovery.isServer && CNM.discovery.running) {
			CNM.discovery.StopBroadcast();
		} else
		{
			NetworkManager.singleton.networkAddress = Network.player.ipAddress;
			NetworkManager.singleton.StartHost();
		}
	}
	
	public void SetIp(string Ip)
	{
		NetworkManager.singleton.networkAddress = Ip;
	}
	
	public void StartTheClient()
	{
		NetworkManager.singleton.StartClient ();
	}
}
