using UnityEngine;

public class FlashBomb : MonoBehaviour {

	/// <summary>
	/// Gets or sets the layer mask for attacking objects
	/// </summary>
	/// <value>
	/// attacable layer mask
	/// </value>
	public LayerMask AffectedLayer;
	/// <summary>
	/// The character who fire
	/// </summary>


	public string Owner;
	/// <summary>
	/// The stun animation
	/// </summary>
	public GameObject StunAnim;
	/// <summary>
	/// The explosion time.
	/// </summary>
	public float ExplodeTime = 2.0f;
	/// <summary>
	/// The explosion radius.
	/// </summary>
	public float ExplodeRadius = 2.0f;
	/// <summary>
	/// The flash time.
	/// </summary>
	public float FlashTime = 3.0f;
    public float destroytime;
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	void Start(){
		Invoke ("Explode",ExplodeTime);

	}
	
    /// <summary>
	/// Update this instance.
    /// </summary>
	void Update () {

	}

	void Explode(){
		// StunAnim is set to null after spawning, so repeat calls skip the visuals.
		if (StunAnim != null) {
			
			FollowCamera.ShakeTime = 1f;

			Destroy (GetComponent<Rigidbody2D> ());
			GetComponent<SpriteRenderer> ().enabled = false;
            // The effect is rotated -90 about X, unlike the other bombs, which use the bomb's
            // rotation.
            Destroy(Instantiate(StunAnim, transform.position, Quaternion.Euler(-90, 0, 0)), 3f);
			StunAnim = null;
		}

		Collider2D[] hitColliders = Physics2D.OverlapCircleAll (transform.position, ExplodeRadius,AffectedLayer);
		foreach (Collider2D C in hitColliders) {
			CharacterMovement ByCharacter = C.gameObject.GetComponent<CharacterMovement> ();
			if (ByCharacter != null) {
				// The 1 damage is added to the flash, presumably to trigger the hit reaction.
				ByCharacter.Flash (0.2f,FlashTime);
				ByCharacter.TakeDamage (1, Vector2.zero);
			}
		}
		Destroy (this.gameObject,destroytime);
	}

}
