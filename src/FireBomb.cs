using UnityEngine;

public class FireBomb : MonoBehaviour {

	/// <summary>
	/// Gets or sets the layer mask for attacking objects
	/// </summary>
	/// <value>
	/// attacable layer mask
	/// </value>
	public LayerMask AffectedLayer;

	public GameObject BlastAnim;

	/// <summary>
	/// damage parameter.
	/// </summary>
	public float Damage = 100;
	/// <summary>
	/// The explosion time.
	/// </summary>
	public float ExplodeTime = 2.0f;
	/// <summary>
	/// The explosion radius.
	/// </summary>
	public float ExplodeRadius = 2.0f;
    public float destroyafter;
	// Use this for initialization
	void Start(){
		if(ExplodeTime >= 0)
			Invoke ("Explode", ExplodeTime);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Explode(){

		if (BlastAnim != null) {
			// BlastAnim is cleared afterwards so visuals and the camera shake run only once.
			Destroy (GetComponent<Rigidbody2D> ());
			GetComponent<SpriteRenderer> ().enabled = false;
			Destroy (Instantiate (BlastAnim, transform.position, transform.rotation), 3f);
			BlastAnim = null;
			FollowCamera.ShakeTime = 1f;
		}

		// Each collider gets one effect in priority order: character damage, then destructible,
		// then a plain push.
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll (transform.position, ExplodeRadius,AffectedLayer);
		foreach (Collider2D C in hitColliders) {
			Vector2 WorldPosition = C.transform.position;

			CharacterMovement ByCharacter = C.gameObject.GetComponent<CharacterMovement> ();
			Destructible D = C.gameObject.GetComponent<Destructible> ();

			Rigidbody2D RG = C.gameObject.GetComponent<Rigidbody2D> ();

			if (ByCharacter != null) {
				// Knockback grows with distance from the centre and with Damage.
				ByCharacter.TakeDamage (Damage, (WorldPosition - (Vector2)transform.position) * Damage * 5);
			} else if (D != null) {
				D.SelfDestruct (Damage);
			} else if (RG) {
				RG.AddForce ((WorldPosition - (Vector2)transform.position) * Damage * 5);
			}
		}

		// The object stays alive destroyafter seconds, so any sound or child can finish.
		Destroy (this.gameObject,destroyafter);
	}

}
