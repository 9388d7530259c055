/*
 * Runs a timed explosion that starts ExplodeTime seconds after spawning. It plays a blast effect,
 * then finds every collider on AffectedLayer within ExplodeRadius. It damages and knocks back
 * network characters, damages destructibles and pushes any other rigidbody. Finally it removes
 * itself after Destroyin seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FireBombNetwork : NetworkBehaviour {

	public LayerMask AffectedLayer;
	public float Damage = 100.0f, ExplodeTime = 2.0f, ExplodeRadius = 2.0f;
	public GameObject BlastAnim;
	[SyncVar]  public string Owner;
	public float Destroyin;

	// Use this for initialization
	void Start () {

		Invoke("Explode" , ExplodeTime);

	}

	// Update is called once per frame
	void Update () {

	}

	void Explode () {

		// Clearing BlastAnim afterwards makes the shake, hiding and blast effect happen only once.
		if (BlastAnim != null) {
			FollowCamera.ShakeTime = 1.0f;
			Destroy (GetComponent<NetworkTransform> ());
			Destroy (GetComponent<Rigidbody2D> ());
			GetComponent<SpriteRenderer> ().enabled = false;
			Destroy (Instantiate (BlastAnim, transform.position, transform.rotation),3.0f);
			BlastAnim = null;
		}

		Collider2D[] Hit = Physics2D.OverlapCircleAll (transform.position, ExplodeRadius, AffectedLayer);



		foreach (Collider2D T in Hit) {
			Vector2 V = T.transform.position;
			CharacterMovementNetwork H = T.GetComponent<CharacterMovementNetwork> ();
			DestructibleNetwork G = T.GetComponent<DestructibleNetwork> ();
			Rigidbody2D RR = T.GetComponent<Rigidbody2D> ();
			if (H != null) {
				// The push is the raw offset times Damage*5, not normalized, so a target 2 units
				// away gets twice the force of one 1 unit away.
				H.TakeDamage (Damage, (V - (Vector2)transform.position) * Damage * 5f, Owner);
			} else if (G != null) {
				G.SelfDestruct (Damage);
			}  else if (RR) {
				RR.AddForce((V - (Vector2)transform.position) * Damage * 5f);
			}

		}
	
		// The hidden bomb lingers Destroyin seconds before removal.
		Destroy (gameObject , Destroyin);

	}
}
