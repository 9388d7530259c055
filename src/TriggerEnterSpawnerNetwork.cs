/*
 * While any collider stays in its trigger, the server counts down FirstInstance. When it passes
 * zero, it spawns every prefab in Obj, or one random prefab, across the network. It then waits
 * RepeatInstance seconds before the next round.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TriggerEnterSpawnerNetwork : NetworkBehaviour {

	public GameObject[] Obj;
	public float FirstInstance;
	[Range(2, 10)]
	public float RepeatInstance = 2;
	public bool Randomize;

	void OnTriggerStay2D(Collider2D C)
	{
		if (!isServer)
			return;

		// Each staying collider calls this every physics step, so two colliders inside count down
		// twice as fast.
		FirstInstance -= Time.deltaTime;
		if(FirstInstance < 0)
		{
			if(!Randomize)
			{
				for(int i = 0; i < Obj.Length; i++)
				{
					var go = GameObject.Instantiate(Obj[i],
					                                             GetComponentInChildren<Transform>().position,
					                                             GetComponentInChildren<Transform>().localRotation
																  );
					NetworkServer.Spawn(go);
				}
			}
			else
			{
				var go = GameObject.Instantiate(Obj[Random.Range(0, Obj.Length)],
				                                             GetComponentInChildren<Transform>().position,
				                                             GetComponentInChildren<Transform>().localRotation
				                                             );
				NetworkServer.Spawn(go);
			}
			FirstInstance = RepeatInstance;	
		}
	}
}
