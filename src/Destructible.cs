using UnityEngine;

public class Destructible : MonoBehaviour {

	public GameObject DestructibleAnimation;
	public Color AfterDestruct;
	public float AnimationDestructTime = 0.5f;
	public float Health = 39;

	bool Destroyed;

	/// <summary>
	/// Takes Amount off; the first time Health reaches zero the tile breaks and loses its collider.
	/// </summary>
	public void SelfDestruct(float Amount)
	{
		Health -= Amount;
		if (Health > 0 || Destroyed)
			return;
		Destroyed = true;

		if (DestructibleAnimation != null)
			Destroy (Instantiate (DestructibleAnimation, transform.position, Quaternion.identity), AnimationDestructTime);

		var renderers = GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].color = AfterDestruct;

		Destroy (GetComponent<Collider2D> ());
	}
}
