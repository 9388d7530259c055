/*
 * Activates the Splinter after ExplodeTime and removes the bomb after DestructTime.
 */
using UnityEngine;

public class SpinterBomb : MonoBehaviour {
    public Splinter S;
    public float ExplodeTime = 1;
    public float DestructTime = 2;
    // Use this for initialization
    void Start () {
        Invoke("Explode", ExplodeTime);
        Destroy(gameObject, DestructTime);
	}

    void Explode()
    {
        S.gameObject.SetActive(true);
    }
}
