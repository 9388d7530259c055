/*
 * Turns a physics object into a weapon that damages characters it hits in proportion to its
 * squared speed, above MinDamageSqrVelocity. Slower touches and sword waves only pass their Owner
 * on to it, and Destroyable objects remove themselves Destroyin seconds after start.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnvironmentalWeaponNetwork : NetworkBehaviour {

	public bool Destroyable = false;
	public float DamagePerSqrVelocity = 1;
	public float MinDamageSqrVelocity = 1;
	public int Destroyin = 2;
	Rigidbody2D body;
	float Vel;
	AudioSource Audio;
	[SyncVar]
	public string Owner;
	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody2D> ();
		if (Destroyable)
		{
			Destroy (gameObject, Destroyin);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Stored each frame so the collision uses the speed from before the impact changed it; the
		// AudioSource is also fetched here, so a hit before the first Update plays no sound.
		Vel = body.velocity.sqrMagnitude;
		Audio = GetComponent<AudioSource> (); 
	}

	void OnCollisionEnter2D(Collision2D Object)
	{
		if (Audio) {
			Audio.pitch = Random.Range(5, 15) / 10f;
			if (!Audio.loop) {
				Audio.Play ();
			}
		}

		CharacterMovementNetwork Other = Object.gameObject.GetComponent<CharacterMovementNetwork> ();
		if (Other != null && Vel > MinDamageSqrVelocity) {
			Other.TakeDamage(DamagePerSqrVelocity * Vel, Vector2.zero, Owner);
		} else {
			SwordWavePropertyNetwork SW = Object.gameObject.GetComponent<SwordWavePropertyNetwork>();
			if(SW != null)
			{
				Owner = SW.Owner;	
			}
			
			if(Other != null)
			{
				Owner = Other.id;
			}
		}
	}
}
