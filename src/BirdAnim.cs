/*
 * Launches a resting bird on any trigger contact with a random impulse and turns it toward its
 * flight direction.
 */
using UnityEngine;

public class BirdAnim : MonoBehaviour {

    void OnTriggerEnter2D()
    {
        Rigidbody2D R= GetComponent<Rigidbody2D>();
        if (R.velocity.sqrMagnitude!=0)
        {
            return;
        }

        // The integer Range gives an x from -2 to 1; an x of 0 flies straight up without rotating.
        Vector2 Vel = new Vector2(Random.Range(-2, 2), Random.Range(0.5f, 0.8f));
        R.AddForce(Vel * 5, ForceMode2D.Impulse);
        if (Vel.x>0)
        {
            transform.Rotate(0,0, 180 / Mathf.PI*Mathf.Atan(Vel.y/Vel.x));
        }
        else if(Vel.x<0)
        {
            transform.Rotate(0,0, 180 / Mathf.PI*Mathf.Atan(Vel.y/Vel.x));
            transform.localScale=new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
        }
    }
}
