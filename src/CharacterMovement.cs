/*
 * Drives a 2D fighter with Unity physics. Update samples input, counts down the attack and bomb
 * cooldowns, and sets animator bools and sounds. FixedUpdate then acts on the sampled flags in
 * this order: death, turning, attack or walk, jump, then bomb throw. TakeDamage lowers Health and
 * pushes the body, and the next FixedUpdate turns Health at or below 0 into death. An object
 * tagged "Player" publishes itself through the static Data on Awake, so other scripts see the
 * latest such object.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Single-player fighter. Update reads the player's input; the enemies hide it with their own
/// and share the rest.
/// </summary>
public class CharacterMovement : MonoBehaviour {

    public float WalkSpeed  = 2f,
        JumpForce = 300f, 
        MaxJumpSpeed  = 3f, 
        FP  = 20f, 
        AttackWait  = 2f ;

    public float Health  = 100f;

    /// <summary>
    /// Lerp factor in Walk. With V.x 0, input 1, WalkSpeed 2 and 0.5, one step gives 1. A value of
    /// 1 snaps straight to the target and 0 keeps the old speed.
    /// </summary>
    [Range(0f, 1f)] public float Inertia  = 0.5f;

    public float JumpRadius  = 3f;

    public float DamageTintTime  = 0.2f;

    public bool MilliWeapon;

    public Transform WavePos;

    public LayerMask JumpLayer;

    public GameObject AttackObject;

    public GameObject BloodStrains;

    [System.Serializable]
    public struct AudioModules {public AudioClip[] Clips; public float RepeatTime;}

    public AudioModules WalkSound, AttackSound, JumpSound, DieSound;

    /// <summary>
    /// Static, so every fighter shares it, and each Player-tagged Awake overwrites it.
    /// </summary>
    public struct Data { public static Transform PlayerPos; public static CharacterMovement PlayerMove; }

    Rigidbody2D player;
    protected Animator anim;
    Vector2 offset;

    SpriteRenderer Char;

    AudioSource Source;

    protected float HorizontalInput;
    protected float AttackWaitCalc;
    float WalkSoundWaitCalc;
    protected float SpellWaitCalc;

    protected bool AttackInput;
    protected bool SpellCastInput;
    protected bool JumpInput;

    protected bool FacingRight = true;
    protected bool Died;

    static readonly int walk = Animator.StringToHash("Walk");
    static readonly int attack = Animator.StringToHash("Attack");
    static readonly int die = Animator.StringToHash("Dead");
    static readonly int spell = Animator.StringToHash("Spell");

    public GameObject Bomb;

    void Awake()
    {
        if (gameObject.tag == "Player")
        {
            Data.PlayerPos = transform;
            Data.PlayerMove = this;
        }
    }

    void Start ()
    {
        Initialize();
    }

    protected void Initialize ()
    {
        // The first attack waits a full AttackWait, while the bomb cooldown starts at 0 and is
        // usable at once.
        AttackWaitCalc = AttackWait;
        anim = GetComponent<Animator>();
        Char = GetComponent<SpriteRenderer>();
        player = GetComponent<Rigidbody2D>();
        Source = GetComponent<AudioSource>();
        var Collider = GetComponent<CapsuleCollider2D>();
        offset = Collider.offset- new Vector2(0, Collider.size.y/2.5f);
    }

    void Update()
    {
        if (Died) {return;}
        AttackWaitCalc -= Time.deltaTime;
        SpellWaitCalc -= Time.deltaTime;

        HorizontalInput = CrossPlatformInputManager.GetAxisRaw("Horizontal");
        // A vertical axis of exactly 1 also counts as a jump.
        JumpInput = CrossPlatformInputManager.GetButton("Jump") || CrossPlatformInputManager.GetAxis("Vertical") == 1;
        AttackInput = CrossPlatformInputManager.GetButton("Fire1");
        SpellCastInput = CrossPlatformInputManager.GetButton("Bomb1");

        if (HorizontalInput == 0) { anim.SetBool(walk, false); }
        else {
            anim.SetBool(walk, true);
            if (WalkSoundWaitCalc < 0)
            {
                // Random.Range with ints excludes the upper bound, so index 0 is never picked
                // here. With the two clips from Scenes it always picks index 1, and Flip plays
                // index 0.
                Source.clip = WalkSound.Clips[Random.Range(1, WalkSound.Clips.Length)];
                // Step sounds play only while the ground probe touches JumpLayer.
                if (Physics2D.OverlapCircle((Vector2)transform.position +offset, JumpRadius, JumpLayer))
                { Source.Play(); }
                WalkSoundWaitCalc = WalkSound.RepeatTime;
            }
        }

        // This sets only the animator bool and the sound. The hit itself comes from Attack in
        // FixedUpdate, which resets the cooldown.
        if (!AttackInput || AttackWaitCalc > 0) { anim.SetBool(attack, false); }
        else if (AttackWaitCalc < 0)
        {
            anim.SetBool(attack, true);
            Source.clip = AttackSound.Clips[Random.Range(0, AttackSound.Clips.Length)]; Source.Play(); }
        if (!SpellCastInput || SpellWaitCalc > 0) { anim.SetBool(spell, false); }
        else if (SpellWaitCalc < 0)
        {
            anim.SetBool(spell, true);
            Source.clip = AttackSound.Clips[Random.Range(0, AttackSound.Clips.Length)]; Source.Play();
        }
    }

    void FixedUpdate ()
    {
        // Counts down even after death. In FixedUpdate, Time.deltaTime gives the fixed step.
        WalkSoundWaitCalc -= Time.deltaTime;

        if (Died) {return;}

        if (Health <= 0f)
        {
            // Blood spawns only once, because Died blocks every later step.
            Instantiate(BloodStrains, transform.position, Quaternion.identity);
            Die();
            return;
        }

        // Checked here rather than in Update so the enemies turn too.
        if (HorizontalInput > 0 && !FacingRight) Flip();
        else if (HorizontalInput < 0 && FacingRight) Flip();

        // Attacking replaces Walk for that step, so horizontal speed is not steered while
        // attacking.
        if (AttackInput)
            Attack();
        else
            Walk();

        if (JumpInput)
            Jump();
        if (SpellCastInput)
            SpellCast();
    }

    void SpellCast()
    {
        if (SpellWaitCalc > 0) {return;}
        var NewSpell = Instantiate(Bomb, WavePos.position, Quaternion.identity);
        // The impulse is 10 up plus 10 forward. With the bomb masses from Scenes, mass 2 gives a
        // velocity of (±5, 5) and mass 10 gives (±1, 1).
        NewSpell.GetComponent<Rigidbody2D>().AddForce((transform.up + transform.right * (FacingRight ? 1 : -1) )* 10, ForceMode2D.Impulse);
        SpellWaitCalc = 10;
    }

    /// <summary>
    /// You Loose Your Energy Every Time You Die. The fighter is removed after 2 seconds, which
    /// InGameUI reads as game over.
    /// </summary>
    void Die()
    {
        anim.SetTrigger(die);
        Died = true;
        if (gameObject.tag == "Player")
            Master.Data.master.UseEnergy();
        Destroy(gameObject, 2);
    }

    void Attack()
    {
        if (AttackWaitCalc < 0f)
        {
            if(!MilliWeapon && gameObject.tag == "Player")
                FollowCamera.pos = ((FacingRight ? Vector2.right : Vector2.left) * -0.01f * FP);
            var G = Instantiate(AttackObject, WavePos.position, FacingRight ? Quaternion.identity : Quaternion.Euler(0, 180, 0));
            // Melee hits are parented to the fighter so they move with it. The local scale is
            // restored because setting parent keeps the world transform and can change it.
            if(MilliWeapon)
            {
                var ogScale = G.transform.localScale;
                G.transform.parent = transform;
                G.transform.localScale = ogScale;
            }
            AttackWaitCalc = AttackWait;
        }
    }

    public void Jump()
    {

        if (Physics2D.OverlapCircle((Vector2)transform.position +offset, JumpRadius, JumpLayer))
        {
            player.AddForce(Vector2.up * JumpForce, ForceMode2D.Impulse);
            Source.clip = JumpSound.Clips[Random.Range(0, JumpSound.Clips.Length)];
            Source.Play();
        }
        var V = player.velocity;
        // Jump runs every physics step while jump is held, so upward speed is capped at
        // MaxJumpSpeed and falling speed at 100.
        V.y = Mathf.Clamp(V.y, -100f, MaxJumpSpeed);
        player.velocity = V;
    }

    public void Walk()
    {
        var V = player.velocity;
        V.x = Mathf.Lerp(V.x, HorizontalInput * WalkSpeed, Inertia);
        player.velocity = V;
    }

    void RestoreTimeScale()
    {
        Time.timeScale = 1;
    }

    public void TakeDamage(float Amount, Vector2 Dir)
    {
        // Hits below 1 are ignored entirely: no tint, knockback or sound.
        if (Amount < 1f)
            return;

        // The player's killing blow is shown in slow motion.
        if (gameObject.tag == "Player" && Amount >= Health && !Died)
        {
            Time.timeScale = 0.1f;
            // Invoke runs on scaled time, so at a time scale of 0.1 the 0.1-second delay lasts
            // about one real second.
            Invoke("RestoreTimeScale", 0.1f);
        }
        // The shader's _FlashAmount tints the sprite until RevertColor runs after DamageTintTime.
        Char.material.SetFloat("_FlashAmount", 1f);
        Invoke("RevertColor", DamageTintTime);
        Health -= Amount;
        // Dir is applied as a force, which gives the knockback.
        player.AddForce(Dir);
        Source.clip = DieSound.Clips[Random.Range(0, DieSound.Clips.Length)];
        Source.Play();
        // Delays the next step sound so it does not replace the hurt clip on the shared
        // AudioSource at once.
        WalkSoundWaitCalc = WalkSound.RepeatTime;
    }

    void RevertColor()
    {
        Char.material.SetFloat("_FlashAmount", 0f);
    }

    void Flip()
    {
        // Switch the way the player is labelled as facing.
        FacingRight = !FacingRight;
        Source.clip = WalkSound.Clips[0];
        Source.Play();
        var Scale = transform.localScale;
        Scale.x = -Scale.x;
        // Mirrors the whole fighter, including children such as WavePos.
        transform.localScale = Scale;
    }

    /// <summary>
    /// Flashes the player's screen white and holds off attacks for Out seconds.
    /// </summary>
    public virtual void Flash(float In, float Out)
    {
        AutoFade.LoadScene(string.Empty, In, Out, Color.white);
        // Attacks are held off for Out seconds after a flash.
        AttackWaitCalc = Out;
    }
}
