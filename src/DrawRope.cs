using UnityEngine;

public class DrawRope : MonoBehaviour {

    LineRenderer rope;
    Rigidbody2D con;
    bool OneEndFixed = true;
    // Use this for initialization
    void Start ()
    {
        rope = GetComponent<LineRenderer>();
        // The first end is set once here, so that end is assumed never to move.
        con = GetComponent<DistanceJoint2D>().connectedBody;
        rope.SetPosition( 0 , transform.position );
        }
	
	// Update is called once per frame
	void Update () {
        

        // The second end is only updated while the connected body is awake, so a sleeping body
        // keeps its last drawn point.
        if (con.IsAwake())
        {
            rope.SetPosition(1, con.position);
            
        }
    }
}
