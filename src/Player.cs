/*
 * Drives a physics-based player that lands on, rolls over and jumps between planets, using the
 * `status` field as a state machine that almost every method reads or writes. `FixedUpdate`
 * applies atmosphere friction, gravity through a `ConstantForce`, a movement push and a speed cap
 * each physics step, while `Update` keeps the animated sprite in step. Touch clicks start jumps,
 * and collision and trigger callbacks reparent the player to planets and switch its status. Timed
 * transitions run through `Invoke` and coroutines. `inPlanetPosition` must be set through
 * `SetPlanet` before any code that calls `GetInPlanetPosition` or `Normal` runs, because those
 * dereference it without checking.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour, ITargetable
{
    /// <summary>
    /// Static event raised by `KillP` on every hit that is not blocked by `inmune`, so listeners
    /// can subscribe without a reference to the player.
    /// </summary>
    public delegate void Hitted();
    public static event Hitted OnHitted;

    /// <summary>
    /// Cached once in `Start`. Destroyed planets compare equal to null in Unity, so `ApplyGravity`
    /// skips them instead of failing.
    /// </summary>
    private GameObject[] planets;

    /// <summary>
    /// Its `force` is overwritten on every physics step by `ApplyGravity`, so gravity acts as a
    /// continuous force rather than an accumulated one.
    /// </summary>
    private ConstantForce gravityForceComponent;
    /// <summary>
    /// Transform the player is parented to and pulled toward while not in space. It is null until
    /// the first `SetPlanet` and again after `WillBeEaten`.
    /// </summary>
    protected Transform inPlanetPosition;

    protected Planet inPlanetScript;
    private Transform spriteAnimationTrans; // Sprite Transform for player managment
    private Animator animator; // Animator to control player sprite
    private TrailRenderer trail;
    private GameObject halo;

    [SerializeField]
    protected PStatus status = PStatus.STATIC;
    /// <summary>
    /// Only updated when detailed logging is on, so it is only meaningful for that log.
    /// </summary>
    private PStatus previousStatus = PStatus.STATIC;

    /// <summary>
    /// True while `Blink` runs or when set by `Inmune`. `KillP` returns immediately while it is
    /// set.
    /// </summary>
    private bool inmune;
    /// <summary>
    /// Chooses the "masive" variants of the constants and movement rules. It is copied from
    /// `Planet.isMasive` on atmosphere entry or platform landing, and cleared on leaving that
    /// atmosphere.
    /// </summary>
    protected bool isInMasive;
    /// <summary>
    /// It also blocks platform landing and the fall-off check in `OnCollisionExit` during the first
    /// 0.2 s of a jump, or during `freeTime` in `JumpFree`.
    /// </summary>
    private bool initJump; //Control variable for start jump behaviour


    private Planet.Direction direction; //The direction for internal movement

    /// <summary>
    /// Counts the hold boosts applied by `HoldJump` since the last ground jump.
    /// </summary>
    private int jumpCount;
    /// <summary>
    /// True for 0.1 s after `Transfer`. During that time `Roll`, atmosphere entry and the switch to
    /// SPACE on atmosphere exit are all ignored.
    /// </summary>
    private bool transfer;

    /// <summary>
    /// Once true, `ApplyGravity` stops summing nearby planets and pulls four times as hard toward
    /// the closest planet only.
    /// </summary>
    private bool perdidoEnEspacio;
    /// <summary>
    /// Seconds spent in space before `perdidoEnEspacio` becomes true. It can be changed through
    /// `SetPerdidoEnEspacioTime`.
    /// </summary>
    private float timePerdidoEnEspacio = 3f;

    protected void Start()
    {
        // Paired with the unsubscribe in `OnDisable`. Because the event is static, a disabled
        // player would otherwise still receive clicks.
        TouchEventManager.OnClick += PlayerOnClick;

        planets = GameObject.FindGameObjectsWithTag("Planet");
        gravityForceComponent = GetComponent<ConstantForce>();
        spriteAnimationTrans = transform.Find("PlayerAnimation");
        animator = spriteAnimationTrans.GetComponent<Animator>();
        trail = transform.GetComponent<TrailRenderer>();
        halo = transform.Find("Halo").gameObject;
        halo.SetActive(false);

        // The sprite stays hidden until `StartPlayer` reveals it. On boss levels nothing starts
        // until `ForceStartPlayer` is called.
        spriteAnimationTrans.GetComponent<SpriteRenderer>().enabled = false;

        if (!Utils.IsBossLevel)
        {
            StartCoroutine("StartPlayer");
        }
    }

    public void ForceStartPlayer()
    {
        StartCoroutine("StartPlayer");
    }

    /// <summary>
    /// Intro timeline: 2 s wait, sound, 0.4 s, START, 0.1 s, sprite shown and attached to the
    /// closest planet, then 3 s later PLANET and the HUD timer start. That adds up to 5.5 s before
    /// input takes effect.
    /// </summary>
    IEnumerator StartPlayer()
    {
        yield return new WaitForSeconds(2);

        Utils.SoundScript.Play(Sound.Clips.DISCOVER);

        yield return new WaitForSeconds(0.4f);
        status = PStatus.START;
        yield return new WaitForSeconds(0.1f);

        spriteAnimationTrans.GetComponent<SpriteRenderer>().enabled = true;

        // `SetPlanet` parents the player and fills `inPlanetScript`, which the next line uses.
        SetPlanet(transform.GetClosestPlanet());

        inPlanetScript.BroadcastMessage("PlayerInAtm", SendMessageOptions.DontRequireReceiver);

        yield return new WaitForSeconds(3);

        status = PStatus.PLANET;

        Utils.PlayerHudScript.StartTimeCount();

        // `isInMasive` is read only after the intro, so movement rules stay in their default
        // variant until then.
        isInMasive = inPlanetScript.isMasive;
    }

    /// <summary>
    /// Order within the step: friction, then gravity, then movement push, then speed cap, then
    /// platform check. A STATIC status skips all of it, leaving the last gravity force set on the
    /// `ConstantForce`.
    /// </summary>
    void FixedUpdate()
    {
        if (status.IsStatic())
        {
            return;
        }

        if (status.IsAffectedByAtmFriction())
        {
            // A velocity change proportional to minus the velocity removes a fixed fraction
            // `dt*coef` of the speed each step. For example, with a coefficient of 2 and dt 0.02,
            // each step removes 4% of the speed.
            Vector3 frictionForce = -GetComponent<Rigidbody>().velocity * Time.deltaTime * Constants.ATM_FRICTION_COEF;
            GetComponent<Rigidbody>().AddForce(frictionForce, ForceMode.VelocityChange);
            if (Config.DEBUG)
            {
                Debug.DrawRay(transform.position, frictionForce, Color.red);
            }
        }
        ApplyGravity();
        if (status.IsAffectedByMovementForce(isInMasive))
        {
            // The push is only added below the acceleration cap. Below 3 units/s it is scaled
            // ×2.5, from 3 to 10 it is scaled ×1.5, and above that it is unscaled. For example, at
            // speed 2 the push is 2.5 times the base.
            if (GetComponent<Rigidbody>().velocity.magnitude < Constants.GetMaxVelocityAcelerate(isInMasive))
            {
                Vector3 movementForce = MovementVector() * Time.deltaTime * Constants.GetMovementForce(isInMasive);
                if (GetComponent<Rigidbody>().velocity.magnitude < 3)
                {
                    movementForce *= 2.5f;
                }
                else if (GetComponent<Rigidbody>().velocity.magnitude < 10)
                {
                    movementForce *= 1.5f;
                }
                GetComponent<Rigidbody>().AddForce(movementForce, ForceMode.VelocityChange);
                if (Config.DEBUG)
                {
                    Debug.DrawRay(transform.position, movementForce, Color.green);
                }
            }
        }

        float maxV = Constants.GetMaxVelocity(status, isInMasive);
        // Clamps the speed to `maxV` while keeping its direction. Kinematic bodies are skipped
        // because their velocity is not driven by the simulation.
        if (GetComponent<Rigidbody>().velocity.magnitude > maxV && !GetComponent<Rigidbody>().isKinematic)
        {
            GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * maxV;
        }

        CheckPlatform();
    }

    /// <summary>
    /// Three cases. In space and not lost, it sums inverse-square pulls from planets within
    /// `MAX_DISTANCE_GRAVITY`. Not in space, it applies a constant-strength pull toward the current
    /// planet's center. Otherwise (lost, or no planet in range) it applies four times the
    /// inverse-square pull toward the closest planet.
    /// </summary>
    private void ApplyGravity()
    {
        Vector3 gravity = Vector3.zero;
        bool appliedGravity = false;

        if (status.IsInSpace() && !perdidoEnEspacio)
        {
            foreach (GameObject planet in planets)
            {
                if (planet == null)
                {
                    continue;
                }
                Vector3 gravityPath = planet.transform.position - transform.position;
                if (gravityPath.magnitude > Constants.MAX_DISTANCE_GRAVITY)
                {
                    continue;
                }
                // The magnitude is `dt*GRAVITY_FORCE/(d*DISTANCE_MULTIPLIER)^2`, so doubling the
                // distance d quarters the pull. Per-planet forces add as vectors, so opposite
                // planets partly cancel.
                Vector3 force = gravityPath.normalized * Time.deltaTime * (Constants.GRAVITY_FORCE / Mathf.Pow(gravityPath.magnitude * Constants.DISTANCE_MULTIPLIER, 2));
                gravity += force;
                appliedGravity = true;

                if (Config.DEBUG)
                {
                    Debug.DrawRay(transform.position, force, Color.grey);
                }
            }
        }
        else if (!status.IsInSpace())
        {
            Vector3 inPlanetP = GetInPlanetPosition() - transform.position;
            gravity = inPlanetP.normalized * Constants.GRAVITY_FORCE_PLANET * Time.deltaTime;
            appliedGravity = true;
        }

        // Also reached in space when every planet is beyond range, so the player is then drawn
        // toward the closest one.
        if (!appliedGravity)
        {
            Vector3 gravityPath = GetClosestPlanetPosition() - transform.position;

            Vector3 force = gravityPath.normalized * Time.deltaTime * (Constants.GRAVITY_FORCE / Mathf.Pow(gravityPath.magnitude * Constants.DISTANCE_MULTIPLIER, 2));

            gravity += force * 4;
        }

        gravityForceComponent.force = gravity;
        if (Config.DEBUG)
        {
            Debug.DrawRay(transform.position, gravity, Color.blue);
        }
    }

    void Update()
    {
        if (Config.LOG && Config.LOG_DETAIL && !status.Equals(previousStatus))
        {
            Debug.Log("Status: " + status);
            previousStatus = status;
        }
        UpdatePlayerSprite();
    }

    /// <summary>
    /// Only runs on a massive planet's surface. One ray is cast straight down (`-Normal`). A second
    /// ray is tilted toward the movement direction by a fifth of the movement vector, so a platform
    /// just ahead gets its collider enabled before the player reaches it.
    /// </summary>
    private void CheckPlatform()
    {
        if (status.IsInSpace() || !isInMasive)
        {
            return;
        }
        CheckPlatformRaycast(-Normal());
        CheckPlatformRaycast(-Normal() + MovementVector() / 5);
    }

    private void CheckPlatformRaycast(Vector3 raycastDirection)
    {
        RaycastHit hit;
        // Rays reach 2 units and only hit the layers in the fixed mask.
        if (Physics.Raycast(transform.position, raycastDirection, out hit, 2f, 2048))
        {
            if (Utils.IsOverInPlanetBCollider(transform, hit.transform, GetInPlanetPosition(), 0f))
            {
                Platform platform = hit.transform.GetComponent<Platform>();
                // `SetCollider` is called only while the platform's collider is inactive, so
                // repeated hits on later steps do nothing.
                if (platform != null && !platform.IsColliderActive())
                {
                    platform.SetCollider();
                }
            }
        }
    }

    /// <summary>
    /// From PLANET or ROLL: a jump impulse along the surface normal, then JUMP, then hold boosts
    /// polled every 0.05 s starting after 0.2 s. From JUMP: the second tap depends on the planet
    /// type. Any other status ignores the tap.
    /// </summary>
    void PlayerOnClick()
    {
        switch (status)
        {
            case PStatus.PLANET:
            case PStatus.ROLL:
                StartCoroutine(InitJump());

                Vector3 jump = Normal();
                GetComponent<Rigidbody>().AddForce(jump * Constants.GetJumpForce(isInMasive), ForceMode.Impulse);

                status = PStatus.JUMP;
                jumpCount = 0;

                InvokeRepeating("HoldJump", 0.2f, 0.05f);
                break;

            case PStatus.JUMP:

                Vector3 jump2 = Normal();

                if (isInMasive)
                {
                    // Worked example: normal (0,1,0) and movement (1,0,0) give (0.5,1,0), which
                    // normalizes to about (0.45,0.89,0), a launch roughly 63° above the surface.
                    // The speed is replaced outright, not added to.
                    Vector3 fixDirection = Normal() + Utils.PlayerScript.MovementVector() / 2;
                    GetComponent<Rigidbody>().velocity = fixDirection.normalized * Constants.DOUBLE_JUMP_FIX_VELOCITY;
                    status = PStatus.DOUBLE_JUMP;
                }
                else
                {
                    // On non-massive planets the second tap is an extra impulse that puts the
                    // player in ATMOSPHERE instead of DOUBLE_JUMP.
                    GetComponent<Rigidbody>().AddForce(jump2.normalized * Constants.GetFlyForce(isInMasive), ForceMode.Impulse);
                    status = PStatus.ATMOSPHERE;
                }
                break;

            case PStatus.SPACE:
                break;
        }
    }

    private void Fire()
    {
        // Spawns the projectile 2 units ahead along the current velocity. It inherits that
        // velocity and then gets an impulse of 18 in the same direction.
        GameObject plasma = (GameObject)Instantiate(Resources.Load("PlasmaRay"), transform.position + GetComponent<Rigidbody>().velocity.normalized * 2, Quaternion.identity);
        plasma.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
        plasma.GetComponent<Rigidbody>().AddForce(GetComponent<Rigidbody>().velocity.normalized * 18, ForceMode.Impulse);
    }

    private void UpdatePlayerSprite()
    {

        // The animator parameter is written only when it changes. The sprite child's
        // `SphereCollider` is toggled at the same moment.
        if (!animator.GetInteger("animation").Equals(status.GetAnimation()))
        {
            animator.SetInteger("animation", status.GetAnimation());
            // `&&` binds tighter than `||`, so the null check guards only the planet term. The
            // collider is off when STATIC, for animations 1 and 2, or on a massive planet.
            if (status.IsStatic() || status.GetAnimation() == 2 || status.GetAnimation() == 1 || inPlanetScript != null && inPlanetScript.isMasive)
            {
                spriteAnimationTrans.GetComponent<SphereCollider>().enabled = false;
            }
            else
            {
                SphereCollider col = spriteAnimationTrans.GetComponent<SphereCollider>();
                col.enabled = true;
            }
        }

        switch (status)
        {

            case PStatus.PLANET:
                spriteAnimationTrans.rotation = Utils.RotationOverPlanet(GetInPlanetPosition(), transform.position);
                DeactivateTrail();
                break;

            case PStatus.JUMP:
                break;

            case PStatus.DOUBLE_JUMP:
                break;

            case PStatus.ATMOSPHERE:
                ActivateTrail();
                break;

            case PStatus.SPACE:
                spriteAnimationTrans.rotation = Quaternion.FromToRotation(Vector3.up, GetComponent<Rigidbody>().velocity);
                ActivateTrail();
                break;

            case PStatus.BAILE:
                spriteAnimationTrans.rotation = Utils.RotationOverPlanet(GetInPlanetPosition(), transform.position);
                DeactivateTrail();
                break;

            case PStatus.MUERTE:
                spriteAnimationTrans.rotation = Utils.RotationOverPlanet(GetInPlanetPosition(), transform.position);
                DeactivateTrail();
                break;
        }

        // Facing is set by the sign of the x scale, with the magnitude taken from y. In FREE
        // direction it falls back on spin: negative z angular velocity faces the same way as
        // RIGHT.
        if (direction.Equals(Planet.Direction.RIGHT))
        {
            var y = spriteAnimationTrans.localScale.y;
            spriteAnimationTrans.localScale = new Vector3(y, y, y);
        }
        else if (direction.Equals(Planet.Direction.LEFT))
        {
            var y = spriteAnimationTrans.localScale.y;
            spriteAnimationTrans.localScale = new Vector3(-y, y, y);
        }
        else if (GetComponent<Rigidbody>().angularVelocity.z < 0)
        {
            var y = spriteAnimationTrans.localScale.y;
            spriteAnimationTrans.localScale = new Vector3(y, y, y);
        }
        else
        {
            var y = spriteAnimationTrans.localScale.y;
            spriteAnimationTrans.localScale = new Vector3(-y, y, y);
        }
    }

    
    
    /// <summary>
    /// Ignored while STATIC or HIT, so a hit cannot chain into another. `NotifyCollision` forwards
    /// collisions from other objects here, and subclasses may override it.
    /// </summary>
    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (status.IsStatic())
        {
            return;
        }

        if (status.Equals(PStatus.HIT))
        {
            return;
        }

        // Planet contacts count as landings only when `IsOverPlanetSurface` reports false for the
        // current planet.
        if (collision.HasTag(Tag.PLANET, Tag.PLANETOID) && !status.IsOverPlanetSurface(collision, this.inPlanetPosition))
        {
            CollisionWithPlanet(collision);
        }
        else if (collision.HasTag(Tag.PLATFORM))
        {
            CollisionWithPlatform();
        }
        else if (collision.HasTag(Tag.ASTEROID))
        {
            // Asteroids matter only inside an atmosphere. The asteroid is always killed, but the
            // player is hurt only when the status is vulnerable.
            if (collision.gameObject.GetComponent<Asteroid>().isInAtm())
            {
                collision.gameObject.SendMessage("Kill");
                if (status.IsVulnerable())
                {
                    KillP();
                }
            }
        }
        else if (collision.HasTag(Tag.MINE))
        {
            KillP();
        }
    }

    /// <summary>
    /// Reparents to the planet that was hit. Landing from a jump gives a short 0.05 s roll. Any
    /// other landing gives a 0.3 s roll and ends the lost-in-space state.
    /// </summary>
    private void CollisionWithPlanet(Collision collision)
    {
        SetPlanet(collision.transform);

        if (status.IsJumping())
        {
            if (isInMasive)
            {
                GetComponent<Rigidbody>().velocity = MovementVector() * Constants.FIX_VELOCITY_RECOVER_AFTER_JUMP;
            }
            Roll(0.05f);
        }
        else
        {
            Roll(0.3f);
            EndPerdidoEnEspacio();
        }

        // The landing message goes to the container parent when there is one, so siblings of the
        // planet also receive it. The player's z spin is passed as the argument.
        if (collision.transform.HasParentTag(Tag.PLANET_CONTAINER))
        {
            collision.transform.parent.gameObject.BroadcastMessage("PlayerLandedInPlanet",
                GetComponent<Rigidbody>().angularVelocity.z,
                SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            collision.gameObject.BroadcastMessage("PlayerLandedInPlanet",
                GetComponent<Rigidbody>().angularVelocity.z,
                SendMessageOptions.DontRequireReceiver);
        }
        StopCoroutine("CheckFalling");
    }

    /// <summary>
    /// The first platform contact adopts the planet's massive flag, direction and camera mode.
    /// Landings during the jump start-up window or a status transition are ignored.
    /// </summary>
    private void CollisionWithPlatform()
    {
        if (!isInMasive)
        {
            isInMasive = inPlanetScript.isMasive;
            direction = inPlanetScript.direction;
            Utils.CameraMScript.SetCameraMode(isInMasive, inPlanetScript.cameraMode);
        }
        if (!initJump)
        {
            if (!status.IsInTransition())
            {
                if (status.Equals(PStatus.ATMOSPHERE))
                {
                    Roll(0.2f);
                }
                else
                {
                    status = PStatus.PLANET;
                    // A non-ATMOSPHERE landing skips the roll and resets the velocity to a fixed
                    // speed along the walking direction.
                    GetComponent<Rigidbody>().velocity = MovementVector() * Constants.FIX_VELOCITY_RECOVER_AFTER_JUMP;
                }
            }
        }

        StopCoroutine("CheckFalling");
    }

    /// <summary>
    /// Both pending timers are cancelled first, so only the most recent landing decides when the
    /// roll ends. Massive planets keep their set direction (`Recover`), while others recompute it
    /// (`Land`).
    /// </summary>
    private void Roll(float time)
    {
        if (transfer)
        {
            return;
        }
        Utils.SoundScript.Play(Sound.Clips.LAND);

        status = PStatus.ROLL;
        CancelInvoke("Land");
        CancelInvoke("Recover");
        if (isInMasive)
        {
            Invoke("Recover", time);
        }
        else
        {
            Invoke("Land", time);
        }

    }

    /// <summary>
    /// Direction comes from spin on massive planets (negative z means RIGHT). Elsewhere it is FREE,
    /// which makes movement follow the velocity.
    /// </summary>
    private void Land()
    {
        if (isInMasive)
        {
            if (GetComponent<Rigidbody>().angularVelocity.z < 0)
            {
                direction = Planet.Direction.RIGHT;
            }
            else
            {
                direction = Planet.Direction.LEFT;
            }
        }
        else
        {
            direction = Planet.Direction.FREE;
        }

        Recover();
    }

    private void Recover()
    {
        // Only a ROLL becomes PLANET, so a jump or hit that happened during the roll delay is not
        // overwritten.
        if (status.Equals(PStatus.ROLL))
        {
            status = PStatus.PLANET;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (status.IsStatic())
        {
            return;
        }

        if (collision.HasTag(Tag.PLANET))
        {
            // Leaving a planet surface without having jumped is treated as falling off.
            // DOUBLE_JUMP has no case in `PlayerOnClick`, so further taps do nothing until
            // landing.
            if (!status.Equals(PStatus.JUMP) && !status.Equals(PStatus.HIT) && !IsInitJump())
            {
                status = PStatus.DOUBLE_JUMP;
            }
        }
        else if (collision.HasTag(Tag.PLATFORM))
        {
            // Platform exits are confirmed only after `CheckFalling`'s 0.1 s sample. Landing on a
            // planet or platform stops it.
            StartCoroutine("CheckFalling");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (status.IsStatic())
        {
            return;
        }

        // Entering any atmosphere while flying adopts its parent as the current planet. The
        // massive-only branch also notifies that planet.
        if (other.HasTag(Tag.ATMOS) &&
            status.IsFlying() &&
            !transfer)
        {
            SetPlanet(other.transform.parent);
            status = PStatus.ATMOSPHERE;
            if (inPlanetScript != null)
            {
                isInMasive = inPlanetScript.isMasive;
                direction = inPlanetScript.direction;
                Utils.CameraMScript.SetCameraMode(isInMasive, inPlanetScript.cameraMode);
                if (isInMasive)
                {
                    Utils.SoundScript.Play(Sound.Clips.ATMOSPHERE);
                    other.transform.parent.gameObject.BroadcastMessage("PlayerInAtm",
                            SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {

        if (status.IsStatic())
        {
            return;
        }

        //this if is here only for debuging. it is useless!!
        if (other.HasTag(Tag.ATMOS) && inPlanetPosition.Equals(other.transform.parent))
        {
            if ((status.IsInPlanet() && isInMasive) || transfer)
            {
                if (Config.LOG)
                {
                    Debug.Log("Avoid ignore collision shit!!!!!!!!!!!!!!!!!!!!!!!!");
                }
            }
        }

        // Only the current planet's atmosphere counts. Staying inside on a massive planet's
        // surface keeps the player attached, and during `transfer` the exit is ignored.
        if (other.HasTag(Tag.ATMOS) && inPlanetPosition.Equals(other.transform.parent))
        {
            
            if ((!status.IsInPlanet() || !isInMasive))
            {
                if (!transfer)
                {
                    // Entering space starts the lost-in-space timer, resets the camera mode if
                    // needed and detaches the player from the planet.
                    status = PStatus.SPACE;
                    InitPerdidoEnEspacio();

                    if (isInMasive)
                    {
                        isInMasive = false;
                        Utils.CameraMScript.SetCameraMode(isInMasive, inPlanetScript.cameraMode);
                    }
                    transform.parent = null;

                   
                }
            }

        }
    }

    //Inerface ITargetable methods
    //------------------------------------------------------------------------------------
    public virtual Vector3 GetTarget()
    {
        // With a rotating camera on a massive planet, it aims ahead of the player: planet center +
        // normal × worldUnits/1.8 + movement × 4. In space or STATIC it aims at the player itself,
        // and otherwise at the planet center.
        if (isInMasive && inPlanetScript.cameraMode.Equals(CameraMovement.Mode.ROTATE))
        {
            return (GetInPlanetPosition() + Normal() * inPlanetPosition.GetWorldUnits() / 1.8f + MovementVector() * 4);
        }
        else if (status.IsInSpace() || status.IsStatic())
        {
            return transform.position;
        }
        else
        {
            return GetInPlanetPosition();
        }
    }
    public Vector3? GetPlanet()
    {
        // Null in space or before any planet is set, so callers can tell "no planet" apart from a
        // position.
        return status.IsInSpace() || inPlanetPosition == null  ? (Vector3?) null : GetInPlanetPosition() ;

    }

    public Transform GetPlanetT()
    {
        return status.IsInSpace() || inPlanetPosition == null ? null : inPlanetPosition;
    }
    //----------------------------------------------------------------

    void HoldJump()
    {
        // Cancels itself once the status leaves JUMP. Without a touch it keeps polling without
        // boosting.
        if (!status.Equals(PStatus.JUMP))
        {
            CancelInvoke("HoldJump");
            return;
        }
        if (Input.touchCount > 0)
        {
            Vector3 jump = Normal();
            GetComponent<Rigidbody>().AddForce(jump.normalized * Constants.JUMP_HOLD_FORCE, ForceMode.VelocityChange);
            jumpCount++;
            // On massive planets it stops after the fourth boost (jumpCount 4 > 3), which covers
            // 0.2–0.35 s after the jump. Non-massive jumps keep boosting as long as a touch is
            // held.
            if (isInMasive && jumpCount > 3)
            {
                CancelInvoke("HoldJump");
            }
        }
    }

    public bool IsInSpace()
    {
        return status.IsInSpace();
    }

    public bool IsInPlanet()
    {
        return inPlanetPosition != null && status.IsInPlanet();
    }

    //overload method
    public void KillP()
    {
        // By default, only hits on massive planets enter the HIT recovery.
        KillP(isInMasive);
    }

    public void KillP(bool hitRecoverProcess)
    {
        // `Blink` sets `inmune` straight away, so further hits are ignored for its 2.7 s duration.
        if (inmune)
        {
            return;
        }

        if (OnHitted != null)
        {
            OnHitted();
        }

        StartCoroutine(Blink());
        if (hitRecoverProcess)
        {
            StartCoroutine(HitRecoverProcessC(0.5f));
        }
    }

    //overload method
    public void HitRecoverProcess()
    {
        StartCoroutine(HitRecoverProcessC(0.4f));
    }

    public void HitRecoverProcess(float time)
    {
        StartCoroutine(HitRecoverProcessC(time));
    }

    public void Muerte()
    {
        StartCoroutine(MuerteC());
    }

    /// <summary>
    /// Freezes the body, waits 1.5 s, then spawns two resources oriented over the planet and moves
    /// the second 50 units outward over 15 s. The first is mirrored to match the sprite's facing,
    /// the camera follows it, and the player is destroyed. A planet must still be set, because
    /// `GetInPlanetPosition` is read after the wait.
    /// </summary>
    IEnumerator MuerteC()
    {
        VisualUtils.HidePause();
        Config.TimeNormal();
        status = PStatus.MUERTE;
        GetComponent<Rigidbody>().isKinematic = true;

        Utils.SoundScript.Play(Sound.Clips.MUERTE);

        yield return new WaitForSeconds(1.5f);

        GameObject casco = (GameObject)Instantiate(Resources.Load("Casco"), transform.position, Utils.RotationOverPlanet(GetInPlanetPosition(), transform.position));
        GameObject alma = (GameObject)Instantiate(Resources.Load("HemeraAlma"), transform.position, Utils.RotationOverPlanet(GetInPlanetPosition(), transform.position));

        iTween.MoveTo(alma, iTween.Hash(
                "position", transform.position + Normal() * 50,
                "time", 15f,
                "easetype", iTween.EaseType.linear,
                "delay", 0.1f
            )
        );

        if (spriteAnimationTrans.localScale.x < 0)
        {
            float dimension = casco.transform.localScale.y;
            casco.transform.localScale = new Vector3(-dimension, dimension, dimension);
        }

        Utils.CameraMScript.SetTarget(casco);

        Destroy(gameObject);
    }

    IEnumerator Blink()
    {
        if (spriteAnimationTrans == null)
        {
            yield break;
        }

        SpriteRenderer renderer = spriteAnimationTrans.GetComponent<SpriteRenderer>();
        inmune = true;
        // Tinted and mostly transparent. Timing: 0.3 + 0.2 + 0.2 s, then five rounds of 0.4 s, for
        // 2.7 s in total.
        Color hitColor = new Color(1, 0.5f, 0.5f, 0.1f);
        renderer.color = hitColor;
        yield return new WaitForSeconds(0.3f);
        renderer.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        renderer.color = hitColor;
        yield return new WaitForSeconds(0.2f);
        renderer.color = Color.white;
        int numIterations = 5;
        for(int i = 0; i < numIterations; i++)
        {
            yield return new WaitForSeconds(0.2f);
            renderer.color = hitColor;
            yield return new WaitForSeconds(0.2f);
            renderer.color = Color.white;
        }
        inmune = false;
    }

    /// <summary>
    /// HIT lasts `recoverTime`. If nothing else changed the status meanwhile, a ROLL follows and
    /// `Recover` brings it back to PLANET 0.15 s later.
    /// </summary>
    IEnumerator HitRecoverProcessC(float recoverTime)
    {
        if (status.IsStatic()) yield break;

        status = PStatus.HIT;

        yield return new WaitForSeconds(recoverTime);

        if (!status.Equals(PStatus.HIT))
        {
            yield break;
        }

        status = PStatus.ROLL;
        CancelInvoke("Recover");
        Invoke("Recover", 0.15f);
    }

    IEnumerator InitJump()
    {

        Utils.SoundScript.Play(Sound.Clips.JUMP);
        initJump = true;

        // Matches the 0.2 s delay before `HoldJump` first runs.
        yield return new WaitForSeconds(0.2f);

        initJump = false;
    }

    private void DeactivateTrail()
    {
        // An exponential approach per frame: the factor 4·dt closes about 6.7% of the remaining
        // gap at 60 fps. The halo is hidden whenever the trail is shrinking.
        if (trail.time != Constants.TRAIL_MIN)
        {
            halo.SetActive(false);
            trail.time = Mathf.Lerp(trail.time, Constants.TRAIL_MIN, 4.0f * Time.deltaTime);
        }
    }

    private void ActivateTrail()
    {
        if (trail.time != Constants.TRAIL_MAX)
        {
            trail.time = Mathf.Lerp(trail.time, Constants.TRAIL_MAX, 4.0f * Time.deltaTime);
        }
    }

    /// <summary>
    /// `TransferCoroutine` runs synchronously up to its first yield, so `transfer` is already true
    /// when the status changes. The player stays parented to the old planet.
    /// </summary>
    public void Transfer()
    {
        StartCoroutine(TransferCoroutine());
        if (inPlanetPosition != null)
        {
            inPlanetPosition.BroadcastMessage("DeactivateCollider", SendMessageOptions.DontRequireReceiver);
        }
        status = PStatus.SPACE;
        RenewPerdidoEnEspacio();
    }

    IEnumerator TransferCoroutine()
    {
        transfer = true;

        yield return new WaitForSeconds(0.1f);

        transfer = false;
    }

    public void JumpFree(float freeTime)
    {
        StartCoroutine(JumpFreeCoroutine(freeTime));
    }

    /// <summary>
    /// Unlike a tap jump, no hold boosts are scheduled. `initJump` is kept set for `freeTime`
    /// instead.
    /// </summary>
    IEnumerator JumpFreeCoroutine(float freeTime)
    {
        initJump = true;
        status = PStatus.JUMP;

        yield return new WaitForSeconds(freeTime);

        initJump = false;
    }

    public void Catacroquer()
    {
        // Detaches and hurts the player. `KillP` still reads `isInMasive` from the planet just
        // left.
        transform.parent = null;
        status = PStatus.SPACE;
        KillP();
    }

    public void Teleport()
    {
        // Like `Catacroquer` but without damage. The lost-in-space timer is not started here.
        transform.parent = null;
        status = PStatus.SPACE;
    }

    void OnDisable()
    {
        TouchEventManager.OnClick -= PlayerOnClick;
    }

    //Protected methods
    //------------------------------------------

    protected virtual Vector3 GetInPlanetPosition()
    {
        return inPlanetPosition.position;
    }

    protected virtual Vector3 GetClosestPlanetPosition()
    {
        return transform.GetClosestPlanetPosition();
    }

    public void Pause(bool pause)
    {
        // Unpausing is ignored while STATIC, so a frozen player stays kinematic.
        if (!pause && status.IsStatic())
        {
            return;
        }

        GetComponent<Rigidbody>().isKinematic = pause;
    }

    public void Inmune(bool isInmune)
    {
        inmune = isInmune;
    }

    public bool IsInmune()
    {
        return inmune;
    }
    public PStatus GetStatus()
    {
        return status;
    }

    private Vector3 Normal()
    {
        // Unit vector from the planet center to the player. Jumps, hold boosts and `CheckPlatform`
        // rays are all based on it.
        return (transform.position - GetInPlanetPosition()).normalized;
    }

    private Vector3 Right()
    {
        // Rotates the normal 90° about -z. An up normal (0,1,0) becomes (1,0,0), and `Left` gives
        // (-1,0,0).
        return Quaternion.AngleAxis(90f, Vector3.back) * Normal();
    }
    private Vector3 Left()
    {
        return Quaternion.AngleAxis(-90f, Vector3.back) * Normal();
    }

    //Method for choose the directionn of movement based on player status
    public Vector3 MovementVector()
    {
        // FREE and unknown directions use the velocity direction, which Unity returns as zero when
        // the player is at rest.
        switch (direction)
        {
            case Planet.Direction.FREE:
                return GetComponent<Rigidbody>().velocity.normalized;
            case Planet.Direction.RIGHT:
                return Right();
            case Planet.Direction.LEFT:
                return Left();
            default:
                return GetComponent<Rigidbody>().velocity.normalized;
        }
    }

    public Vector3 MovementVectorFree()
    {
        // Positive z spin picks `Left`, and zero or negative picks `Right`.
        return GetComponent<Rigidbody>().angularVelocity.z > 0 ? Left() : Right();

    }

    private void SetPlanet(Transform planetTransform)
    {
        this.inPlanetPosition = planetTransform;
        transform.parent = this.inPlanetPosition;

        // Without a `Planet` component, `inPlanetScript` keeps its previous value and can refer to
        // a different object than `inPlanetPosition`. Only non-massive planets are recorded as the
        // HUD's last planet.
        if ((inPlanetPosition.GetComponent<Planet>() != null))
        {
            inPlanetScript = inPlanetPosition.GetComponent<Planet>();

            if (!inPlanetScript.isMasive)
            {
                Utils.PlayerHudScript.UpdateLastPlanet(planetTransform);
            }
        }
    }


    IEnumerator CheckFalling()
    {
        // Compares positions 0.1 s apart. If `IsOverInPlanet` reports true while still PLANET, the
        // status becomes JUMP so the fall is handled as a jump.
        Vector3 prevPosition = transform.position;

        yield return new WaitForSeconds(0.1f);

        if (Utils.IsOverInPlanet(prevPosition, transform.position, GetInPlanetPosition()) && status.Equals(PStatus.PLANET))
        {
            status = PStatus.JUMP;
        }
    }


    public bool IsInMassive()
    {
        return isInMasive;
    }

    public bool IsInitJump()
    {
        return initJump;
    }

    public void BounceInEnemy()
    {
        status = PStatus.JUMP;
    }

    public void ExitLevel()
    {
        Config.TimeNormal();
        GetComponent<Rigidbody>().isKinematic = true;
        status = PStatus.BAILE;
    }

    public void NotifyCollision(Collision collision)
    {
        OnCollisionEnter(collision);
    }

    public void NotifyTrigger(Collider other)
    {
        OnTriggerEnter(other);
    }

    public void WillBeEaten()
    {
        // STATIC makes the physics step and the collision and trigger handlers return early. The
        // planet reference is cleared with it.
        status = PStatus.STATIC;
        inPlanetPosition = null;
    }

    private void InitPerdidoEnEspacio()
    {
        CancelInvoke("PerdidoEnEspacio");
        perdidoEnEspacio = false;
        Invoke("PerdidoEnEspacio", timePerdidoEnEspacio);
    }

    /// <summary>
    /// If the player has already left space when the timer fires, the flag stays false. Otherwise
    /// gravity switches to the closest-planet pull.
    /// </summary>
    private void PerdidoEnEspacio()
    {
        if (!IsInSpace())
        {
            CancelInvoke("PerdidoEnEspacio");
            perdidoEnEspacio = false;
            return;
        }

        if (Config.LOG)
        {
            Debug.Log("PerdidoEnEspacio");
        }

        perdidoEnEspacio = true;
        CancelInvoke("PerdidoEnEspacio");
        if (Config.DEBUG)
        {
            Utils.SoundScript.Play(Sound.Clips.SPRING);
        }
    }

    private void EndPerdidoEnEspacio()
    {
        if (Config.LOG && perdidoEnEspacio)
        {
            Debug.Log("EndPerdidoEnEspacio");
        }
        CancelInvoke("PerdidoEnEspacio");
        perdidoEnEspacio = false;
    }

    private void RenewPerdidoEnEspacio()
    {
        CancelInvoke("PerdidoEnEspacio");
        perdidoEnEspacio = false;
        Invoke("PerdidoEnEspacio", timePerdidoEnEspacio);
    }

    public void SetPerdidoEnEspacioTime(float time)
    {
        timePerdidoEnEspacio = time;
    }

    /// <summary>
    /// Sets ROLL and freezes the body before the hit. On massive planets, `KillP` then switches to
    /// HIT. After 1 s, unless death has begun, physics resumes and a 0.5 s roll ends the sequence.
    /// </summary>
    IEnumerator RayoC()
    {
        status = PStatus.ROLL;
        transform.GetComponent<Rigidbody>().isKinematic = true;

        KillP();
        yield return new WaitForSeconds(1);

        if (!status.Equals(PStatus.MUERTE))
        {
            transform.GetComponent<Rigidbody>().isKinematic = false;
            Roll(0.5f);
        }
    }

    public void HittedByARay()
    {
        StartCoroutine("RayoC");
    }
}
