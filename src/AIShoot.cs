/*
 * Drives an enemy that walks a patrol route spelled out as characters and attacks when a target on
 * AttackLayer enters a box in front of it, doing work only while on screen. Each frame it counts
 * down its timers, steps the patrol through right, left and jump segments, then samples the
 * detection box at a throttled rate to set AttackInput. Starting an attack zeroes patrolTime for
 * good, which also shows ActiveIndicator.
 */
using UnityEngine;

public class AIShoot : CharacterMovement {
    public GameObject ActiveIndicator;
    public float patrolTime = 0.5f;
    /// <summary>String that determines the route to follow
    /// R means right, L means left, U means jump
    /// </summary>
    public string patrolRoute = "RL";
    public float patrolWait = 0.5f;
    public LayerMask AttackLayer;
    public float DitectionArea = 5f;
    public float DetectionBreadthDown = 1f;
    public float DetectionBreadthUp = 1f;
    public float DetectionStepTime = 0.5f;
    public float OverlapCheack = 0.1f;
    private float timer;
    private int count;
    private float DetectionStepTimetimer;
    private float OverlapCheackTimer;
    private bool Visible;
    
    // Use this for initialization
    void Start () {
        Initialize();
    }
	// Update is called once per frame
	void Update () {
        // Off screen, all timers freeze, so cooldowns resume where they stopped once the enemy is
        // visible again.
        if (!Visible)
            return;
        OverlapCheackTimer -= Time.deltaTime;
        AttackWaitCalc -= Time.deltaTime;
        DetectionStepTimetimer -= Time.deltaTime;
        // Timers keep running after death; only patrol and detection stop.
        if (Died)
            return;
        if (!AttackInput) {
            // The timer counts down from patrolTime while walking, then idles below zero until it
            // passes -patrolWait, when count moves to the next route character; 0.5 and 0.5 give
            // half a second walking, half standing.
            if (timer < -patrolWait) {
                count++;
                timer = patrolTime;
            }
            else if (timer < 0f) {
                JumpInput = false;
                timer -= Time.deltaTime;
                HorizontalInput = 0f;
                anim.SetBool("Walk", false);
            }
            else if (patrolRoute[count % patrolRoute.Length] == 'R') {
                timer -= Time.deltaTime;
                HorizontalInput = 1f;
                anim.SetBool("Walk", true);
            } else if (patrolRoute[count % patrolRoute.Length] == 'L') {
                timer -= Time.deltaTime;
                HorizontalInput = -1f;
                anim.SetBool("Walk", true);
            } else if (patrolRoute[count % patrolRoute.Length] == 'U') {
                // This wraps a negative index: count 0 on "RL" gives ((-1 % 2) + 2) % 2 = 1.
                int previous = ((count - 1) % patrolRoute.Length + patrolRoute.Length) % patrolRoute.Length;
                if (patrolRoute[previous] == 'R') {
                    HorizontalInput = 1f;
                    anim.SetBool("Walk", true);
                }
                else if (patrolRoute[previous] == 'L') {
                    HorizontalInput = -1f;
                    anim.SetBool("Walk", true);
                }
                JumpInput = true;
                count++;
            }
        }
        if (AttackWaitCalc < 0f && OverlapCheackTimer < 0f) {
            // Corners: one DetectionBreadthUp above the enemy, the other DitectionArea ahead in
            // the facing direction and DetectionBreadthDown below.
            AttackInput = Physics2D.OverlapArea(transform.position + Vector3.up * DetectionBreadthUp, transform.position + transform.right.normalized * (FacingRight ? DitectionArea : -DitectionArea) + Vector3.down * DetectionBreadthDown, AttackLayer);
            OverlapCheackTimer = OverlapCheack;
        }
        else {
            AttackInput = false;
        }
        if (!AttackInput) {
            anim.SetBool("Attack", false);
        }
        else if (AttackWaitCalc < 0f) {
            anim.SetBool("Attack", true);
            patrolTime = 0f;
            timer = 0f;
        }
        ActiveIndicator.SetActive(patrolTime == 0f);
    }

    void OnBecameVisible() {
        Visible = true;
    }

    void OnBecameInvisible() {
        Visible = false;
    }

    public override void Flash(float In, float Out) {
        // Only Out is used, as the attack cooldown that postpones detection until it runs out.
        AttackWaitCalc = Out;
    }
}
