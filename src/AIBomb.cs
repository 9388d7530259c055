/*
 * Drives a patrolling bomb enemy that walks a scripted left/right route and, once something on
 * JumpLayer enters a box ahead of it, leaves the patrol for its spell state. Update runs only
 * while a camera sees the renderer. Each visible frame it counts down the cooldowns, steps the
 * patrol, then runs a rate-limited detection check. Flash pushes the spell cooldown back, which
 * delays detection.
 */
using UnityEngine;

public class AIBomb : CharacterMovement {

	public GameObject ActiveIndicator;

	/// <summary>
	/// Indicating how long the AI should be in one certain state.
	/// </summary>
	public float patrolTime = 0.5f;
	/// <summary>
	/// String indiciating the route.
	/// R: Right
	/// L: Left
	/// U: Uturn
	/// </summary>
	public string patrolRoute = "RL";
	/// <summary>
	/// Time delay between a state changes.
	/// const time.
	/// </summary>
	public float patrolWait = 0.5f;
    /// <summary>
    /// Patrol clock: it counts down from patrolTime while walking, then keeps falling below zero as
    /// the pause; patrolTime 0.5 and patrolWait 0.5 give about 0.5 s walking, then 0.5 s standing.
    /// </summary>
    private float timer = 0.0f;
	/// <summary>
	/// Index of the current step in the patrol route.
	/// </summary>
    private int count = 0;

	public float DitectionArea = 5;

    public float DetectionBreadthDown = 1;

    public float DetectionBreadthUp = 1;

    private float DetectionStepTimetimer = 0;

    public float DetectionStepTime = 0.5f;

    public float OverlapCheack = 0.1f;

    private float OverlapCheackTimer = 0;

    private bool Visible;

	void Start () {

		Initialize ();

    }
	
	// Update is called once per frame
	void Update () {

        if(!Visible)
            return;

		SpellWaitCalc -= Time.deltaTime;
		OverlapCheackTimer -= Time.deltaTime;
		AttackWaitCalc -= Time.deltaTime;
		DetectionStepTimetimer -= Time.deltaTime;

        // The cooldowns above keep ticking for a dead bomb; only movement and detection stop.
        if(Died)return;

		if (!SpellCastInput) {
			if (timer < -patrolWait) {
				if (patrolTime != 100){
					count++;
				}
				timer = patrolTime;
			} 
			else if (timer < 0){
				timer -= Time.deltaTime;
				HorizontalInput = 0;
				anim.SetBool("Walk",false);
			}
			else if (patrolRoute [count % patrolRoute.Length] == 'R') {
				timer -= Time.deltaTime;
				HorizontalInput = 1;
				anim.SetBool ("Walk",true);
			} else if (patrolRoute [count % patrolRoute.Length] == 'L') {
				timer -= Time.deltaTime;
				HorizontalInput = -1;
				anim.SetBool ("Walk",true);
			} else if (patrolRoute [count % patrolRoute.Length] == 'U') {
				// A 'U' step only advances the index, so the next frame acts on the following
				// letter with no pause.
				count ++;
			}
		} 

		if (SpellWaitCalc < 0 && OverlapCheackTimer < 0) {
			// The box runs from DetectionBreadthUp above the bomb to DitectionArea ahead in the
			// facing direction and DetectionBreadthDown below it.
			SpellCastInput =  Physics2D.OverlapArea (this.transform.position + Vector3.up * DetectionBreadthUp,
                                                     this.transform.position + this.transform.right.normalized * (FacingRight ?
                                                     DitectionArea : -DitectionArea) + Vector3.down * DetectionBreadthDown, JumpLayer);

            OverlapCheackTimer = OverlapCheack;
		}

		if (!SpellCastInput)
			anim.SetBool ("Spell", false);
        else if (SpellWaitCalc < 0) {
			WalkSpeed = 6;
			if(SpellCastInput)
				SpellCastInput = Physics2D.OverlapCircle (this.transform.position, 1, JumpLayer);
			if (SpellCastInput)
				timer = 0;
			anim.SetBool ("Spell",SpellCastInput);
			// A patrolTime of 100 stops count from advancing and turns the indicator on; nothing
			// here resets it.
			patrolTime = 100;
		}

        ActiveIndicator.SetActive(patrolTime == 100);

        

	}

    void OnBecameVisible()
    {
        Visible = true;
    }

    void OnBecameInvisible()
    {
        Visible = false;
    }

	public override void Flash (float In, float Out)
	{
		SpellWaitCalc = Out;
	}
}
