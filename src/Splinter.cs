using UnityEngine;

public class Splinter : MonoBehaviour {
    public int Force = 50;
	// Use this for initialization
	void Start () {
        GetComponent<AudioSource>().Play();
        FollowCamera.ShakeTime = 0.5f;
        // Requires at least 20 child bodies once active, or indexing fails.
        Rigidbody2D[] All = GetComponentsInChildren<Rigidbody2D>();
        // j increases by 0-19 degrees; the force follows the same angle as the rotation.
        for (int i = 0, j = 0 ; j < 360 && i < 20; j += Random.Range(0,20))
        {
            All[i].gameObject.SetActive(true);
            All[i].transform.rotation = Quaternion.Euler(0, 0,j);
            All[i++].AddForce(Force*new Vector2(Mathf.Cos(j * Mathf.Deg2Rad), Mathf.Sin(j * Mathf.Deg2Rad)), ForceMode2D.Impulse);
        }
        
    }
}
