/*
 * Makes a networked object that breaks once its synchronized Health reaches zero. Collisions are
 * handled on every instance, but only the server lowers Health in SelfDestruct. RpcDestroyTile
 * then makes each client show the breaking effect, recolour the sprites and remove the collider,
 * when an effect prefab is set. Owner records the last hitter and is passed to a spawned bomb so
 * its damage is credited.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DestructibleNetwork : NetworkBehaviour {

	public GameObject DestructibleAnimation;
	public Color AfterDestruct;
	public float AnimationDestructTime = 0.5f;
	public float SelfDestructTime;
	public float multiplier;
	public bool SpawnAnim= false;



	Rigidbody2D rb2d;
	AudioSource Audio;
	[SyncVar] public float Health = 39;
	[SyncVar]
	public string Owner;

	void Start () {

		rb2d = GetComponent<Rigidbody2D>();
		Audio = GetComponent<AudioSource> (); 
	}

	public override void OnStartClient()
	{
		// Health is a SyncVar, so a client joining after the object broke receives Health at or
		// below zero and applies the broken look here instead of through the RPC.
		if (Health <= 0)
		{
			var renderers = GetComponentsInChildren<SpriteRenderer> ();
			for (int i = 0; i < renderers.Length; i++)
				renderers[i].color = AfterDestruct;
			
			Destroy (GetComponent<Collider2D> ());
		}
	}

	void OnCollisionEnter2D(Collision2D Object)
	{
		if(rb2d == null){return;}

		if (Audio) {
			Audio.pitch = Random.Range(5, 15) / 10f;
			Audio.Play ();
		}
		// The hit credits its source only when impact energy stays below Health: speed 4
		// (sqrMagnitude 16) with multiplier 2 gives 32, under the default 39.
		if((rb2d.velocity.sqrMagnitude * multiplier)  < Health)
		{
			SwordWavePropertyNetwork SW = Object.gameObject.GetComponent<SwordWavePropertyNetwork>();
			if(SW != null)
			{
				Owner = SW.Owner;	
			}
			CharacterMovementNetwork CM = Object.gameObject.GetComponent<CharacterMovementNetwork> ();
			if(CM != null)
			{
				Owner = CM.id;
			}
		}
		// A squared speed above 30 deals 101, more than the default Health of 39, so one fast
		// impact breaks the object and slower impacts deal nothing.
		SelfDestruct((rb2d.velocity.sqrMagnitude > 30)? 101: 0);
	}

	/// <summary>
	/// Acts only on the server, which then broadcasts RpcDestroyTile.
	/// </summary>
	public void SelfDestruct(float Amount)
	{
		if (!isServer)
			return;

		Health -=Amount;
		if (Health <= 0)
		{
			RpcDestroyTile ();

		}
	}



	[ClientRpc]
	public void RpcDestroyTile()
	{
		if (DestructibleAnimation == null) 
			return;


		// With SpawnAnim only the server makes the copy; the clients receive it when it is spawned.
		if (!SpawnAnim || isServer) {
			DestructibleAnimation = Instantiate (DestructibleAnimation, transform.position, Quaternion.identity);
			if(rb2d != null){
				if(DestructibleAnimation.GetComponent<FireBombNetwork>() != null)
					DestructibleAnimation.GetComponent<FireBombNetwork> ().Owner = Owner;
				else if(DestructibleAnimation.GetComponent<SplinterBombNetworked>() != null)
					DestructibleAnimation.GetComponent<SplinterBombNetworked> ().Owner = Owner;
			}
			if (SpawnAnim) {
				NetworkServer.Spawn (DestructibleAnimation);
				Invoke ("DestroyAnimation", AnimationDestructTime);
			} else
				Destroy (DestructibleAnimation, AnimationDestructTime);	
		}

		var renderers = GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].color = AfterDestruct;
		
		Destroy (GetComponent<Collider2D> ());
	}

	/// <summary>
	/// Removes the spawned copy from the server and every client.
	/// </summary>
	void DestroyAnimation ()
	{
		NetworkServer.Destroy (DestructibleAnimation);
	}
}
