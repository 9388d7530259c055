/*
 * Networked 2D fighter controller: the owning client reads cross-platform input, moves its own
 * Rigidbody2D and sends its animation state to the server through CmdSetAnim. The server stores
 * that state in SyncVars, and the other copies replay walking, facing, attack, spell and jump
 * sounds from them in Update. Sword waves and bombs are created on the server by commands and
 * carry the shooter's id. Damage tints every copy, but only the server lowers Health; the Health
 * and Kills hooks then run on clients. Each copy watches its own Health in FixedUpdate, then goes
 * through Die, DieWait and Respawn on timers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public class CharacterMovementNetwork : NetworkBehaviour {

    /// <summary>
    /// Set by the server; shown above the character, stamped as Owner on every spawned projectile
    /// and compared with killer names.
    /// </summary>
    [SyncVar]public string id; 
    /// <summary>
    /// FP is the damage of each sword wave and also scales the camera kick; AttackWait is the
    /// number of seconds between attacks.
    /// </summary>
    public float WalkSpeed  = 2f,
        JumpForce = 300f, 
        MaxJumpSpeed  = 3f, 
        FPIncrease  = 10f, 
        FP  = 20f, 
        AttackWait  = 2f ;

    /// <summary>
    /// The hook runs on clients when the server changes Kills; with a hook, the field is assigned
    /// inside the hook itself.
    /// </summary>
    [ SyncVar(hook = "Killed") ] public int Kills;

    [SyncVar(hook = "TookDamage")] public float Health  = 100f;

    /// <summary>
    /// Lerp factor applied once per physics step in Walk.
    /// </summary>
    [Range(0f, 1f)] public float Inertia  = 0.5f;

    public float JumpRadius  = 3f;

    public int GuardCount  = 2;

    public float WaveDelay  = 0.1f;

    public Color DamageTint  = Color.red;
    public float DamageTintTime  = 0.2f;


    public bool MilliWeapon;

    public Transform WavePos;

    public LayerMask JumpLayer;

    public GameObject AttackObject;

    public Canvas EventCamera;

    public GameObject BloodStrains;

    public Text NameText;

    [System.Serializable]
    public struct AudioModules {public AudioClip[] Clips; public float RepeatTime;}

    public AudioModules WalkSound, AttackSound, JumpSound, DieSound;

    public struct Data { public static Transform PlayerPos; public static CharacterMovementNetwork PlayerMove; }

    Rigidbody2D player;
    protected Animator anim;
    /// <summary>
    /// Centre of the ground probe relative to the transform, set in Initialize for the local player
    /// only.
    /// </summary>
    Vector2 offset;

    SpriteRenderer Char;

    AudioSource Source;

    protected float HorizontalInput;
    /// <summary>
    /// Countdown timers: Update and FixedUpdate subtract elapsed time, and the action is allowed
    /// once the value drops below zero.
    /// </summary>
    protected float AttackWaitCalc;
    protected float WalkSoundWaitCalc;
    protected float SpellWaitCalc;

    protected bool AttackInput;
    protected bool SpellCastInput;
    protected bool JumpInput;

    protected bool FacingRight = true;
    protected bool Died;

    /// <summary>
    /// Written only by CmdSetAnim on the server and read by the copies that are not the local
    /// player.
    /// </summary>
    [SyncVar]float HorizontalInputsync;
    [SerializeField]
    [SyncVar]bool AttackInputsync;
    [SerializeField]
    [SyncVar]bool SpellCastInputsync;
    [SerializeField]
    [SyncVar]bool FacingRightsync = true;
    [SerializeField]
    [SyncVar]bool JumpInputSync;
    [SerializeField]
    [SyncVar]bool JumpInputTempSync;


    /// <summary>
    /// Health as set in the inspector, captured in Awake and restored on respawn.
    /// </summary>
    float maxHealth;

    static readonly int walk = Animator.StringToHash("Walk");
    static readonly int attack = Animator.StringToHash("Attack");
    static readonly int die = Animator.StringToHash("Dead");
    static readonly int spell = Animator.StringToHash("Spell");

    public GameObject Bomb;

    void Awake()
    {
        EventCamera.worldCamera = Camera.main;
        maxHealth = Health;
    }



    /// <summary>
    /// Only a rise counts toward the local tally, so the decrement made by CmdDied is never counted
    /// as a kill.
    /// </summary>
    void Killed(int k)
    {      
        if (k > Kills && isLocalPlayer) {Master.Data.master.IncrementKill();}
        Kills = k;
    }

    void Start ()
    {
        if (isServer)
        { 
            RpcShowMsg(id + " Joined The Match ");
            
        }
        WalkSoundWaitCalc = WalkSound.RepeatTime;
        NameText.text = id;
        anim = GetComponent<Animator>();
        Char = GetComponent<SpriteRenderer>();
        player = GetComponent<Rigidbody2D>();
        Source = GetComponent<AudioSource>();
        if (isLocalPlayer)
        {
            Initialize();
            Camera.main.GetComponent<FollowCamera>().Player = transform;
            FindObjectOfType<InGameNetworkUI>().Player = this;
            FindObjectOfType<InGameNetworkUI>().HealthBar.maxValue = Health;

         }



	}

	/// <summary>
	/// Puts the probe below the collider centre, e.g. offset (0,0) and height 2 give (0,-0.8).
	/// </summary>
	protected void Initialize ()
    {
        AttackWaitCalc = AttackWait;
        var Collider = GetComponent<CapsuleCollider2D>();
        offset = Collider.offset- new Vector2(0, Collider.size.y/2.5f);
	}

    void Update()
    {
        if (Died) {return;}
        if (isLocalPlayer)
        {
            AttackWaitCalc -= Time.deltaTime;
            SpellWaitCalc -= Time.deltaTime;

            HorizontalInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal");
            // Holding the vertical axis fully up also counts as a jump.
            JumpInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Jump") || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") == 1;
            AttackInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Fire1");
            SpellCastInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Bomb1");

            if (HorizontalInput == 0) { anim.SetBool(walk, false); }
            else {
                anim.SetBool(walk, true);
                if (WalkSoundWaitCalc < 0)
                {
                    // The integer Random.Range excludes its maximum, so starting at 1 leaves clip
                    // 0 for Flip.
                    Source.clip = WalkSound.Clips[UnityEngine.Random.Range(1, WalkSound.Clips.Length)];
                    // Footsteps play only when grounded, using the same probe as Jump.
                    if (Physics2D.OverlapCircle((Vector2)transform.position +offset, JumpRadius, JumpLayer))
                    { Source.Play(); }
                    WalkSoundWaitCalc = WalkSound.RepeatTime;
                }
            }
            if (HorizontalInput > 0 && !FacingRight) Flip();
            else if (HorizontalInput < 0 && FacingRight) Flip();

            // The attack animation shows only while the button is held and the cooldown has run
            // out; Attack in FixedUpdate resets the cooldown.
            if (!AttackInput || AttackWaitCalc > 0) { anim.SetBool(attack, false); }
            else if (AttackWaitCalc < 0)
            {
                anim.SetBool(attack, true);
                Source.clip = AttackSound.Clips[UnityEngine.Random.Range(0, AttackSound.Clips.Length)]; Source.Play(); }
            if (!SpellCastInput || SpellWaitCalc > 0) { anim.SetBool(spell, false); }
            else if (SpellWaitCalc < 0)
            {
                anim.SetBool(spell, true);
                Source.clip = AttackSound.Clips[UnityEngine.Random.Range(0, AttackSound.Clips.Length)]; Source.Play();
            }

            // Sent every frame, so the server's flags never lag more than one message; attack and
            // spell are reported only when their cooldowns allow them.
            CmdSetAnim(HorizontalInput, FacingRight, AttackInput && AttackWaitCalc < 0, SpellCastInput && SpellWaitCalc < 0, JumpInputTempSync);
            // Cleared after sending so that one successful jump is reported once.
            if(JumpInputTempSync)
            {
                JumpInputTempSync = false;
            }
        }

        else
        {
            if (HorizontalInputsync == 0) {   anim.SetBool(walk, false);  }
            else
            {
                anim.SetBool(walk, true);
                if (WalkSoundWaitCalc < 0){ Source.clip = WalkSound.Clips[UnityEngine.Random.Range(1, WalkSound.Clips.Length)]; Source.Play(); WalkSoundWaitCalc = WalkSound.RepeatTime;}
            }
            // Sets the sign of x from the synced facing instead of toggling it like Flip, so a
            // missed update cannot leave a copy facing the wrong way.
            var Scale = NameText.transform.localScale;
            var Scale2 = transform.localScale;

            if(FacingRightsync)
            {
                Scale2.x = Mathf.Abs(Scale2.x);
                Scale.x = Mathf.Abs(Scale.x);
            }
            else
            {
                Scale2.x = -Mathf.Abs(Scale2.x);
                Scale.x = -Mathf.Abs(Scale.x);
            }

            transform.localScale = Scale2;
            NameText.transform.localScale = Scale;


            // The remote attack sound restarts on each frame that the synced flag stays true.
            if (!AttackInputsync) { anim.SetBool(attack, false); }
            else { anim.SetBool(attack, true); Source.clip = AttackSound.Clips[UnityEngine.Random.Range(0, AttackSound.Clips.Length)]; Source.Play(); }
            if(JumpInputSync)
            {
                Source.clip = JumpSound.Clips[UnityEngine.Random.Range(0, JumpSound.Clips.Length)]; Source.Play(); 
            }
            if (!SpellCastInputsync) { anim.SetBool(spell, false); }
            else { anim.SetBool(spell, true); Source.clip = AttackSound.Clips[UnityEngine.Random.Range(0, AttackSound.Clips.Length)]; Source.Play(); }


        }
     
    }

    /// <summary>
    /// Runs on clients for every change the server makes to Health, then stores the value.
    /// </summary>
    void TookDamage(float NewHealth)
    {
        Source.clip = DieSound.Clips[UnityEngine.Random.Range(0, DieSound.Clips.Length)];
        Source.Play();
        Char.material.SetFloat("_FlashAmount", 1f);
        Invoke("RevertColor", DamageTintTime);
        WalkSoundWaitCalc = WalkSound.RepeatTime;
        Health = NewHealth;
    }

    /// <summary>
    /// Runs on the server with the owner's values; the SyncVars then carry them to every client.
    /// </summary>
    [Command]
    void CmdSetAnim(float Horizontal, bool Facing, bool Attacking, bool Casting, bool Jumping)
    {
        HorizontalInputsync = Horizontal;
        FacingRightsync = Facing;
        AttackInputsync = Attacking;
        SpellCastInputsync = Casting;
        JumpInputSync = Jumping;
    }

    void FixedUpdate ()
    {
        // Decremented before the death check so the footstep timer keeps running while dead.
        WalkSoundWaitCalc -= Time.deltaTime;

        if (Died) {return;};

        // Each copy checks its own Health and runs Die locally, spawning blood on every machine.
        if (Health <= 0f)
        {
            Instantiate(BloodStrains, transform.position, Quaternion.identity);
            Die();
        }
            
        if (!isLocalPlayer) { return;}
        // While attacking, Walk is skipped, so horizontal velocity is left unchanged for that
        // step.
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
        CmdGenSpell(WavePos.position, FacingRight);
        // The spell cooldown is a fixed 10 seconds, separate from AttackWait.
        SpellWaitCalc = 10;
    }

    [Command]
    void CmdGenSpell(Vector2 Wpos, bool Face)
    {
        var NewSpell = Instantiate(Bomb, Wpos, Quaternion.identity);
        // Scale flips do not turn transform.right, so Face gives the sign; an unrotated player
        // facing right throws with impulse (10,10).
        NewSpell.GetComponent<Rigidbody2D>().AddForce((transform.up + transform.right * (Face ? 1 : -1) )* 10, ForceMode2D.Impulse);
        var PB = NewSpell.GetComponent<PoisonBombNetwork>();
        // Whichever bomb component the prefab carries receives the thrower's id.
        if (PB != null) {PB.Owner = id;}
        var FB = NewSpell.GetComponent<FireBombNetwork>();
        if (FB != null) {FB.Owner = id;}
        var SB = NewSpell.GetComponent<SplinterBombNetworked>();
        if (SB != null) {SB.Owner = id;}
        var FL = NewSpell.GetComponent<FlashBombNetwork>();
        if (FL != null) {FL.Owner = id;}




        NetworkServer.Spawn(NewSpell);
    }


    /// <summary>
    /// Schedules the score and death messages at 2 seconds and the respawn at 10 seconds.
    /// </summary>
    void Die()
    {
        anim.SetTrigger(die);
        Died = true;
        if(isLocalPlayer)
        {
            CmdDied();
            
        }
        Invoke("DieWait", 2);
        Invoke("Respawn", 10);
    }

    [Command]
    void CmdDied()
    {
        // Dying costs one kill; the Killed hook ignores decreases.
        Kills = Kills - 1;
    }

    void DieWait()
    {
        if (isLocalPlayer)
        {
            var g = FindObjectOfType<InGameNetworkUI>();
            
            g.ShowScores();
        }
        if(isLocalPlayer) {AutoFade.ShowError("You Died !! Respawning in 10 seconds!");}
    }

    /// <summary>
    /// Runs on every copy, each picking its own random spawn point, while the synced Health reset
    /// comes from the server's copy.
    /// </summary>
    void Respawn()
    {

        if(isLocalPlayer){AutoFade.ShowMessage("Respawning ! !");}
        if (isLocalPlayer)
        {
            var g = FindObjectOfType<InGameNetworkUI>();
            g.ShowScores();
        }
        transform.position = SpawnerNetwork.SpawnPoint[UnityEngine.Random.Range(0, SpawnerNetwork.SpawnPoint.Length)].position;
        Health = maxHealth;     
        // Toggling the object off and on restarts its components, so the Animator leaves the Dead
        // state.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        Died = false;
    }
    void Attack()
    {
        
        if (AttackWaitCalc < 0f)
        {
            
            if(!MilliWeapon)
                FollowCamera.pos = ((FacingRight ? Vector2.right : Vector2.left) * -0.01f * FP);
            CmdGenerateWave(WavePos.position, FacingRight? Quaternion.identity : Quaternion.Euler(0, 180, 0));
            AttackWaitCalc = AttackWait;
        }
    }

    [Command]
    void CmdGenerateWave(Vector2 WavePosition, Quaternion Rotation)
    {
        var G = Instantiate(AttackObject, WavePosition, Rotation);
        G.GetComponent<SwordWavePropertyNetwork>().Damage = FP;
        G.GetComponent<SwordWavePropertyNetwork>().Owner = id;
        if(MilliWeapon)
        {
            var ogScale = (Vector2)G.transform.localScale;
            G.transform.parent = transform;
            G.transform.localScale = ogScale;
         }
        NetworkServer.Spawn(G);
    }


    public void Jump()
    {

        if (Physics2D.OverlapCircle((Vector2)transform.position +offset, JumpRadius, JumpLayer))
        {
            player.AddForce(Vector2.up * JumpForce, ForceMode2D.Impulse);
            Source.clip = JumpSound.Clips[UnityEngine.Random.Range(0, JumpSound.Clips.Length)];
            Source.Play();
            JumpInputTempSync = true;
        }
        var V = player.velocity;
        // Limits upward speed to MaxJumpSpeed on every frame the button is held, while falling
        // speed is bounded at -100.
        V.y = Mathf.Clamp(V.y, -100f, MaxJumpSpeed);
        player.velocity = V;
    }

    public void Walk()
    {
        var V = player.velocity;
        // From rest, with input 1, WalkSpeed 2 and Inertia 0.5, the speed becomes 1, then 1.5,
        // then 1.75.
        V.x = Mathf.Lerp(V.x, HorizontalInput * WalkSpeed, Inertia);
        player.velocity = V;
    }
    void RestoreTimeScale()
    {
        Time.timeScale = 1;
    }
    public void TakeDamage(float Amount, Vector2 Dir, string Killer)
    {
        // Hits below 1 are ignored entirely.
        if (Amount < 1f)
            return;

        if(gameObject.tag == "Player")
        {
            if(Amount >= Health && isLocalPlayer)
            {
                if(!Died)
                {
                    // Invoke uses scaled time, so at a time scale of 0.1 the slow motion lasts
                    // about one real second.
                    Time.timeScale = 0.1f;
                    Invoke("RestoreTimeScale", 0.1f);
                }
            }
        }
        Char.material.SetFloat("_FlashAmount", 1f);
        Invoke("RevertColor", DamageTintTime);

        // Only the server changes Health; clients show the tint alone.
        if (isServer)
            ServerTakeDamage(Amount, Dir, Killer);
    }
    [ClientRpc]
    void RpcAddForce(Vector2 Dir)
    {
        
        // Knockback is applied only on the owning client, because that copy drives the body's
        // physics.
        if(isLocalPlayer)
        {
            player.AddForce(Dir);
        }
    }
    public void ServerTakeDamage(float Amount, Vector2 Dir, string Killer)
    {
        // Already dead targets take no further damage, so a death is announced and credited once.
        if (Health <= 0f) {return;}   
        Health = Health - Amount;

        RpcAddForce(Dir);

        if(Health <= 0f && !Died && Killer != "Suicide")
        {
            if (Killer != id)
            {
                RpcShowMsg(Killer + " Killed " + id);
            }
            else
            {
                RpcShowMsg(id + " Commited Suicide ");
                return;
            }
            // Every listed player whose id equals the killer name gains a kill.
            for (int i = 0; i < Master.Data.PlayerListSize; i++)
            {
                var Other = Master.Data.PlayerList[i];
                if (Other != null && Other.id.Equals(Killer))
                {
                    Other.Kills = Other.Kills + 1;
                } 
            }
        }
        else if (Health <= 0f && !Died && Killer == "Suicide")
        {
            RpcShowMsg(id + " Commited Suicide ");
        }
    }

    [ClientRpc]
    void RpcShowMsg(string S)
    {
        AutoFade.ShowMessage(S);
    }

    void RevertColor()
    {
        Char.material.SetFloat("_FlashAmount", 0f);
    }

    void Flip()
    {
        // Switch the way the player is labelled as facing.
        FacingRight = !FacingRight;
        // Clip 0 is reserved for the turn sound.
        Source.clip = WalkSound.Clips[0];
        Source.Play();
        var Scale = transform.localScale;
        Scale.x = -Scale.x;

        transform.localScale = Scale;
        // The name label is mirrored as well so that its text flips back to read normally.
        Scale = NameText.transform.localScale;
        Scale.x = -Scale.x;
        NameText.transform.localScale = Scale;
    }
    public void Flash(float In, float Out)
    {
        if (isLocalPlayer)
        {
            AutoFade.LoadScene(string.Empty, In, Out, Color.white);
            // Blocks attacks for the length of the fade-out by setting the cooldown.
            AttackWaitCalc = Out;
        }
    }
}
