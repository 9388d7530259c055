/*
 * Moves a sword wave forward and fades it. On its first hit it damages a character, breaks a
 * destructible or pushes a rigidbody, crediting the hit to Owner. It then removes itself with a
 * short flash.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SwordWavePropertyNetwork : NetworkBehaviour {

	public float Range;
	public float SelfDestructAt = 1f;
	[Range(0, 10)]
	public float WaveSpeed = 1f;
	[Range(0, 10)]
	public float ClearSpeed = 1f;
	public float Damage;
	public GameObject Flash;
	public float FlasTime = 0.1f;

	SpriteRenderer Wave;
	Vector2 EndPos;
	[SyncVar] 
	public string Owner;


	// Use this for initialization
	void Start () {
		Wave = GetComponent<SpriteRenderer>();
		EndPos = (Vector2)transform.position + (Vector2)transform.right.normalized * Range;
		Destroy(gameObject, SelfDestructAt);
	}

	void Update () {
		// Lerping by a fraction each frame covers part of the remaining distance, so the wave
		// slows as it nears EndPos.
		transform.position = Vector2.Lerp(transform.position, EndPos, Time.deltaTime * WaveSpeed);
		Wave.color = Color.Lerp(Wave.color, Color.clear, Time.deltaTime * ClearSpeed);
	}

	void OnTriggerEnter2D(Collider2D Object)
	{
		CharacterMovementNetwork Player = Object.GetComponent<CharacterMovementNetwork>();
		DestructibleNetwork Dest = Object.GetComponent<DestructibleNetwork>();
		Rigidbody2D Rig = Object.GetComponent<Rigidbody2D>();
		EnvironmentalWeaponNetwork Env = Object.GetComponent<EnvironmentalWeaponNetwork>();

		if (Env != null)
		{
			Env.Owner = Owner;
		}


		if (Player != null)
		{
			if(Player.id.Equals( Owner))
			{return;}
			Player.TakeDamage(Damage,(EndPos - (Vector2)transform.position) * Damage, Owner);
		}
		else if (Dest != null)
		{
			Dest.Owner = Owner;
			Dest.SelfDestruct(Damage);
		}
		else if (Rig)
		{
			// Recomputed from the current position, so the push is always Range along the facing
			// direction times Damage.
			EndPos = (Vector2)transform.position + (Vector2)transform.right.normalized * Range;
			Rig.AddForce((EndPos - (Vector2)transform.position) * Damage);
		}

		
		var flash = Instantiate(Flash, transform.position, Quaternion.identity);
		Destroy(flash, FlasTime);
		Destroy(gameObject);

	}
}
