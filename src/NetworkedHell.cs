/*
 * Kill zone: characters entering take 10000 damage credited to "Suicide", and any other object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.Networking;
public class NetworkedHell : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D Obj)
	{
		if(Obj.GetComponent<CharacterMovementNetwork>() != null)
		{
			Obj.GetComponent<CharacterMovementNetwork>().TakeDamage(10000f, Vector2.zero ,"Suicide");
		}
		else
		 	Destroy (Obj.gameObject);
	}
}
