/*
 * Runs a timed stun blast ExplodeTime seconds after spawning. It shows a stun effect, then flashes
 * every network character on AffectedLayer within ExplodeRadius for FlashTime and deals one point
 * of damage credited to Owner. Other colliders are ignored.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FlashBombNetwork : MonoBehaviour {

	public LayerMask AffectedLayer;
	public float ExplodeTime = 2.0f, ExplodeRadius = 2.0f , FlashTime = 3.0f;
	public GameObject StunAnim;
	public string Owner;
	public float Destroyin;

	// Use this for initialization
	void Start () {

		Invoke("Explode" , ExplodeTime);

	}

	// Update is called once per frame
	void Update () {

	}

	void Explode () {

		if (StunAnim != null) {
			FollowCamera.ShakeTime = 1.0f;
			Destroy (GetComponent<Rigidbody2D> ());
			GetComponent<SpriteRenderer> ().enabled = false;
			// The effect is tilted -90 degrees on X rather than using the bomb's rotation.
			Destroy (Instantiate (StunAnim, transform.position, Quaternion.Euler(-90.0f,0.0f,0.0f)),3.0f);
			StunAnim = null;
		}
		Collider2D[] Hit = Physics2D.OverlapCircleAll (transform.position, ExplodeRadius, AffectedLayer);
		foreach (Collider2D T in Hit) {
			CharacterMovementNetwork H = T.GetComponent<CharacterMovementNetwork> ();
			if (H != null) {
				// Characters get no knockback; only the flash and the token damage tagged with
				// Owner.
				H.Flash (0.3f,FlashTime);
				H.TakeDamage (1.0f,Vector2.zero, Owner);
			} 

		}

		Destroy (gameObject , Destroyin);

	}
}
