/*
 * Lays a poison cloud that damages every network character on AffectedLayer within ExplodeRadius
 * once per second. Ticks start at ExplodeTime, and the object is destroyed at ExplodeTime +
 * PoisonTime. With the defaults 2 and 3, the ticks fall near 2, 3 and 4 seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PoisonBombNetwork : NetworkBehaviour {

    public LayerMask AffectedLayer;
	public float Damage = 100.0f, ExplodeTime = 2.0f, ExplodeRadius = 2.0f, PoisonTime = 3.0f;
	public GameObject PoisonAnim;
    [SyncVar]  public string Owner;

	// Use this for initialization
	void Start () {

        InvokeRepeating("Poison" , ExplodeTime , 1.0f);

        Destroy(gameObject , ExplodeTime + PoisonTime);

	}

	// Update is called once per frame
	void Update () {

	}

	void Poison () {

		// Only the first tick hides the bomb and spawns the cloud, since PoisonAnim is cleared
		// right after.
		if (PoisonAnim != null) {
			Destroy (GetComponent<NetworkTransform> ());
			GetComponent<SpriteRenderer> ().enabled = false;
			// The cloud outlives the bomb by two seconds.
			Destroy (Instantiate (PoisonAnim, transform.position, transform.rotation), (PoisonTime+2) );
			Destroy (GetComponent<Rigidbody2D> ());
			PoisonAnim = null;
		}
		Collider2D[] Hit = Physics2D.OverlapCircleAll (transform.position, ExplodeRadius, AffectedLayer);
		foreach (Collider2D T in Hit) {
			CharacterMovementNetwork H = T.GetComponent<CharacterMovementNetwork> ();
			if (H != null) {
				// Each tick deals full Damage, so total damage scales with the tick count.
				H.TakeDamage (Damage,Vector2.zero, Owner); 
			} 
		}
	}
}
