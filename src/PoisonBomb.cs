using UnityEngine;

public class PoisonBomb : MonoBehaviour {

	/// <summary>
	/// Gets or sets the layer mask for attacking objects
	/// </summary>
	/// <value>
	/// attacable layer mask
	/// </value>
	public LayerMask AffectedLayer;

	/// <summary>
	/// The poison animation
	/// </summary>
	public GameObject PoisonAnim;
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
	/// <summary>
	/// The poison time.
	/// </summary>
	public float PoisonTime = 3.0f;
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	void Start(){
		// Ticks every second from ExplodeTime until destruction, giving about PoisonTime ticks of
		// Damage each.
		InvokeRepeating ("Poison",ExplodeTime,1f);
		Destroy (this.gameObject, ExplodeTime + PoisonTime);

	}
	
    /// <summary>
	/// Update this instance.
    /// </summary>
	void Update () {

	}

	void Poison(){
		if (PoisonAnim != null) {

			Destroy (GetComponent<Rigidbody2D> ());
			GetComponent<SpriteRenderer> ().enabled = false;
			// The cloud outlives the bomb by two seconds.
			Destroy (Instantiate (PoisonAnim, transform.position, transform.rotation), PoisonTime + 2);
			PoisonAnim = null;
		}

		Collider2D[] hitColliders = Physics2D.OverlapCircleAll (transform.position, ExplodeRadius,AffectedLayer);
		foreach (Collider2D C in hitColliders) {
			CharacterMovement ByCharacter = C.gameObject.GetComponent<CharacterMovement> ();
			if (ByCharacter != null) {
				ByCharacter.TakeDamage (Damage, Vector2.zero);
			}
		}
	}

}
