/*
 * Drives a NavMesh pursuer as a state machine over StateOfClown. It walks routine points, answers
 * alarms, chases the player once a raycast sees them, waits at spots it cannot pass, gets stunned
 * by throwables and ends the run when close enough to catch. Update checks distances each frame
 * for the current state and starts short sight-check coroutines, while timed coroutines decide
 * when a lost chase falls back to patrol. The detached targetPoint holds the current goal, with
 * Vector3.zero meaning no goal, and ChangeState is the single switch point that resets canGo and
 * stops the timers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Subscribes to the GameManager alert events in Awake. Other objects drive it through the public
/// hooks: stairs and ground callbacks, connectors, throwables, hiding, and entering or leaving
/// NotAccesible areas.
/// </summary>
public class BotClown : MonoBehaviour, BotInterface
{
    /// <summary>
    /// Handle of the ForceClownToFollowPlayer run, kept so PlayerEnteredSector can stop the
    /// previous run and restart the random 5 to 10 second wait.
    /// </summary>
    private Coroutine coroutine;
    /// <summary>
    /// Handle of the routine-step timer (NextPoint or ExitPointAnimation). Alarm and AlarmMustCome
    /// stop it so the routine does not advance to another point while the alarm is handled.
    /// </summary>
    private Coroutine _moveCoroutine;
    /// <summary>
    /// Handle of the running StayAndDelayStreet. It is stopped before each restart, and by
    /// ChangeState, StopClown and GroundDeath, so only one street wait is tracked.
    /// </summary>
    private Coroutine _StayOnStreetCoroutine;
    /// <summary>
    /// Every NotAccesible area the clown is currently inside, without duplicates. When one is left,
    /// the last remaining entry becomes the current NotAccesible.
    /// </summary>
    private List<NotAccesible> notAccesibles = new List<NotAccesible>();

    /// <summary>
    /// World-space marker for the current goal; SetDestination, HideUnhide and the alarm and reset
    /// paths move it. A position of exactly Vector3.zero means "no goal", and
    /// ResetDestinationCoroutine skips that case.
    /// </summary>
    public GameObject targetPoint;
    public GameObject MeGameObject { get; set; }
    public GameObject BreakNearest { get; set; }
    public GameObject BreakNearestOld { get; set; }
    public InteractableItem Window { get; set; }

    /// <summary>
    /// Current unreachable-area spot. While it is set, PlayerRaycastToGround returns its mySpot, so
    /// chasing heads to that spot instead of the player.
    /// </summary>
    public NotAccesible NotAccesible { get; set; }
    /// <summary>
    /// Area that GroundDeath checks; only when it is set and its jumpDeath is true does GroundDeath
    /// end the run.
    /// </summary>
    public NotAccesible NotAccesibleJump { get; set; }
    public event ClownChangedWalkingSound onClownChangedWalkingSound;
    /// <summary>
    /// Set by ExitConnector and handed to GameManager.InChaseRoutineCatch each time a chase or stay
    /// timer returns the clown to patrol.
    /// </summary>
    Sektor currentSectorConn;

    public NavMeshAgent agent;
    public int groundLevel;

    int routineCounter;
    public Ground ground;
    public ClownSideCollides SideCollides { get; set; }


    public StateOfClown clownLogicState;

    /// <summary>
    /// Tags which timed coroutine currently owns the wait (seePlayer, resetInChase, stayAndDelay,
    /// stayAndDelayStreet). Each timer checks its own tag after waiting and does nothing if another
    /// path has replaced it; ChangeState resets it to none.
    /// </summary>
    CanGoInFunction _canGo;
    public CanGoInFunction canGo { get => _canGo; set => _canGo = value; }


    public Sektor CurrentSektor { get; set; }
    public int CurrentPoint { get; set; }
    public Routine CurrentRoutine { get; set; }

    Point destinationPoint;
    Transform destinationTransform;

    /// <summary>
    /// Receives the agent's destination at the moment of a catch in StopClown or GroundDeath, just
    /// before the agent is stopped in place.
    /// </summary>
    private Vector3 destinationSpot = Vector3.zero;
    public Animator anim;
    AnimatorConnector animConnector;
    GameObject player;

    int difficultyLevel = 1;
    public Transform MyTransform { get; set; }

    GameObject alarmObject;

    /// <summary>
    /// False while the player is hidden (HideUnhide). RaycastToPlayer returns false while it is
    /// false, so every sight check fails, and the catch tests in Update also require it.
    /// </summary>
    bool canSee = true;

    /// <summary>
    /// True while a CheckIfPlayerInMyWay run is pending; Update starts a new run only when it is
    /// false, so at most one front check runs at a time. The next field does the same for the
    /// behind check.
    /// </summary>
    bool isEnemyInWay;
    bool isEnemyehind;

    /// <summary>
    /// Set when the clown enters a NotAccesible area or when SetDestination targets the player in
    /// the middle band; cleared only when the last NotAccesible area is removed.
    /// </summary>
    bool onRoad;

    /// <summary>
    /// Head-look inputs: lookWeight is excluded from serialization; targetHead is set to the player
    /// in Awake.
    /// </summary>
    [System.NonSerialized] public float lookWeight;
    public Transform targetHead;
    public Transform eyes;
    public float lookSmoother = 3f;
    public float distancePlayer = 50f;
    public Camera camForEnd;

    public GameObject broom;
    public GameObject pendrek;

    private enum AdditionalWork { none, brooming }

    /// <summary>
    /// Patrol and chase speeds for inside and outside. The initializers equal the Hard values, so
    /// the default case of SetDifficulty keeps them unchanged.
    /// </summary>
    private float defaultSpeedInside = 1.9f;
    private float defaultSpeedOutside = 2.5f;
    private float chaseSpeedInside = 2.3f;
    private float chaseSpeedOutside = 3.1f;

    private Vector3 previousPosition = Vector3.zero;

    /// <summary>
    /// Compared with the angle between forward and the eyes-to-player vector, so it is a
    /// half-angle: 70 gives a 140 degree cone in front of the clown.
    /// </summary>
    private float fov = 70f;
    /// <summary>
    /// Gate for SetDestination. The chase branch of SetDestination clears it after issuing a path,
    /// so callers that must force a new path set it to true first; CheckSetDest reopens it on most
    /// state changes.
    /// </summary>
    private bool canSetDestination = true;

    /// <summary>
    /// Start time shared by SeePlayer, ResetInChase, StayAndDelay and StayAndDelayStreet. Each
    /// overwrites it, so an older timer sees less elapsed time than it waited and gives up.
    /// Example: StayAndDelay starts at 10 s, ResetInChase starts at 12 s; at 17 s StayAndDelay sees
    /// 17 - 12 = 5 &lt; 7 and ends without acting.
    /// </summary>
    float timedelay;
    /// <summary>
    /// Chooses the inside or outside speed. ChangeClownSector updates it only in patrol states, so
    /// during a chase it keeps the value from before.
    /// </summary>
    private Enviroment enviroment = Enviroment.inside;
    /// <summary>
    /// Side task played at a routine point (brooming). SetClownAnim ends it on the next animation
    /// change, which hides the broom and restores speed.
    /// </summary>
    private AdditionalWork additionalWork;


    /// <summary>
    /// The agent is fetched before SetDifficulty and ChangeSpeed because ChangeSpeed writes
    /// agent.speed. SetDifficulty runs first so the speed comes from the chosen difficulty.
    /// </summary>
    private void Awake()
    {
        MeGameObject = this.gameObject;
        MyTransform = transform;
        // Detached so that moving the clown does not drag its own goal marker along; its position
        // is then purely world space.
        targetPoint.transform.parent = null;
        agent = GetComponent<NavMeshAgent>();
        SetDifficulty();
        ChangeSpeed();
        animConnector = anim.GetComponent<AnimatorConnector>();
        player = GameManager.instance.player;
        targetHead = player.transform;
        // Both alert events stay subscribed for the object's lifetime. Alarm reacts only in its
        // own sector; AlarmMustCome reacts regardless of sector.
        GameManager.instance.onAlert += Alarm;
        GameManager.instance.onMustComeAlert += AlarmMustCome;
        // Starts the stuck watchdog, which runs for as long as the component lives.
        StartCoroutine(ResetDestinationCoroutine());
    }

    /// <summary>
    /// Normal lowers all four speeds, for example chase inside from 2.3 to 2. Hard writes the same
    /// values as the field initializers, and any other difficulty leaves them as they are.
    /// </summary>
    private void SetDifficulty()
    {
        switch (Constants.DIFFICULTY)
        {
            case Hardnes.Normal:
                defaultSpeedInside = 1.3f;
                defaultSpeedOutside = 2.3f;
                chaseSpeedInside = 2f;
                chaseSpeedOutside = 2.8f;
                break;
            case Hardnes.Hard:
                defaultSpeedInside = 1.9f;
                defaultSpeedOutside = 2.5f;
                chaseSpeedInside = 2.3f;
                chaseSpeedOutside = 3.1f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing while the game is stopped, for example after a catch. inDoor and inStunned have
    /// no per-frame work; in the other states it runs catch tests, arrival tests and sight checks.
    /// </summary>
    private void Update()
    {
        if (GameManager.instance.gameIsRuning)
        {
            switch (this.clownLogicState)
            {
                case StateOfClown.inPoint:
                    // Idle at a point: the catch test uses full 3D distance with a 1.5 radius.
                    // Otherwise it schedules the front sight check and, if allowed, the behind
                    // check.
                    float dist = Vector3.Distance(this.transform.position, this.player.transform.position);
                    if (dist < 1.5f && this.canSee)
                    {
                        StopClown();
                    }
                    else
                    {
                        if (!this.isEnemyInWay)
                        {
                            this.isEnemyInWay = true;
                            this.StartCoroutine(this.CheckIfPlayerInMyWay());
                        }
                        // The behind check (3 unit ray, no angle limit) runs only when GameManager
                        // allows it.
                        if (GameManager.instance.canViewBehind)
                        {
                            if (!this.isEnemyehind)
                            {
                                this.isEnemyehind = true;
                                this.StartCoroutine(this.CheckIfPlayerInBehind());
                            }
                        }
                    }
                    break;
                case StateOfClown.inMove:

                    // Points with a duration need the clown within 0.3 to count as reached,
                    // turning toward the point's rotation inside 1 unit. Pass-through points count
                    // at 1, turning inside 1.5. Example: a 0.8 distance enters a pass-through
                    // point but not a timed one.
                    float distToPoint = Vector3.Distance(this.transform.position, CurrentRoutine.points[this.CurrentPoint].transform.position);
                    if (CurrentRoutine.points[this.CurrentPoint].duration > 0)
                    {
                        if (distToPoint < 1)
                        {
                            transform.rotation = Quaternion.RotateTowards(transform.rotation, CurrentRoutine.points[this.CurrentPoint].transform.rotation, 200 * Time.deltaTime);
                            if (distToPoint < 0.3f)
                            {
                                // EnteredPoint switches to inPoint, so this arrival branch does
                                // not fire again on the next frame.
                                this.EnteredPoint(this.CurrentPoint);
                            }
                        }
                    }
                    else
                    {
                        if (distToPoint < 1.5f)
                        {
                            transform.rotation = Quaternion.RotateTowards(transform.rotation, CurrentRoutine.points[this.CurrentPoint].transform.rotation, 200 * Time.deltaTime);
                            if (distToPoint < 1f)
                            {
                                this.EnteredPoint(this.CurrentPoint);
                            }
                        }
                    }

                    // Sight checks are suppressed while a street wait is active, so the clown
                    // cannot restart a chase during that pause.
                    if (canGo != CanGoInFunction.stayAndDelayStreet)
                    {
                        if (!this.isEnemyInWay)
                        {
                            this.isEnemyInWay = true;
                            this.StartCoroutine(this.CheckIfPlayerInMyWay());
                        }
                        if (GameManager.instance.canViewBehind)
                        {
                            if (!this.isEnemyehind)
                            {
                                this.isEnemyehind = true;
                                this.StartCoroutine(this.CheckIfPlayerInBehind());
                            }
                        }
                    }

                    break;
                case StateOfClown.inChase:

                    // The catch counts only if the vertical gap is under 1.7; it then uses
                    // horizontal distance. Example: player 1.0 higher and 1.1 away in x/z is
                    // caught; 2.0 higher is not, however close.
                    if (Mathf.Abs(this.transform.position.y - this.player.transform.position.y) < 1.7f)
                    {
                        float distToPlayerInChase = Vector2.Distance(new Vector2(this.transform.position.x, this.transform.position.z), new Vector2(this.player.transform.position.x, this.player.transform.position.z));
                        if (distToPlayerInChase < 1.2f && this.canSee)
                        {
                            StopClown();
                            return;
                        }
                        // While standing at the NotAccesible spot or at the window break position
                        // (within 0.2), the catch radius widens to 1.7 and the clown idles there.
                        // NotAccesible takes priority over Window.
                        if (this.NotAccesible != null)
                        {
                            float distToNotAccess = Vector3.Distance(this.transform.position, this.NotAccesible.mySpot.transform.position);
                            if (distToNotAccess < 0.2f)
                            {
                                if (distToPlayerInChase < 1.7f && this.canSee)
                                {
                                    StopClown();
                                    return;
                                }
                                this.SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                            }
                        }
                        else if (Window != null)
                        {
                            float distToWindow = Vector3.Distance(this.transform.position, this.Window.GetBreakPos().transform.position);
                            if (distToWindow < 0.2f)
                            {
                                if (distToPlayerInChase < 1.7f && this.canSee)
                                {
                                    StopClown();
                                    return;
                                }
                                this.SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                            }
                        }
                    }

                    // Near the current target, the gate is reopened and the player re-targeted. On
                    // the road with a NotAccesible spot, the clown turns to the spot's rotation
                    // and starts the 17 s street wait once; the canGo check stops a restart on
                    // each frame.
                    float distToTarget = Vector3.Distance(this.targetPoint.transform.position, this.transform.position);

                    if (distToTarget < 1.5f)
                    {
                        canSetDestination = true;
                        SetDestination(player.transform);
                        if (onRoad)
                        {
                            if (NotAccesible != null)
                            {
                                transform.rotation = Quaternion.RotateTowards(transform.rotation, NotAccesible.mySpot.transform.rotation, 200 * Time.deltaTime);
                                if (canGo != CanGoInFunction.stayAndDelayStreet)
                                {
                                    if (_StayOnStreetCoroutine != null)
                                    {
                                        StopCoroutine(_StayOnStreetCoroutine);
                                    }
                                    canGo = CanGoInFunction.stayAndDelayStreet;
                                    _StayOnStreetCoroutine = StartCoroutine(this.StayAndDelayStreet());
                                }
                            }
                        }
                    }

                    if (!this.isEnemyInWay)
                    {
                        this.isEnemyInWay = true;
                        this.StartCoroutine(this.CheckIfPlayerInMyWay());
                    }

                    break;
                case StateOfClown.inDoor:
                    break;
                case StateOfClown.inAlarm:

                    // The alarm state catches at 1.2 from the player, then heads for alarmObject.
                    float playerDist = Vector3.Distance(this.transform.position, this.player.transform.position);
                    if (playerDist < 1.2f && this.canSee)
                    {
                        StopClown();
                        return;
                    }

                    float distToAlarm = Vector3.Distance(transform.position, alarmObject.transform.position);
                    // On arrival the target is cleared to zero and alarmObject is pointed at
                    // targetPoint, so later frames measure against the cleared marker and do not
                    // retrigger this branch. After a 1.3 s pause InAlarmPauseDelay switches to a
                    // chase.
                    if (distToAlarm < 1f)
                    {
                        this.targetPoint.transform.position = Vector3.zero;
                        this.alarmObject = targetPoint;
                        SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                        StartCoroutine(this.InAlarmPauseDelay());
                    }
                    else
                    {
                        // Reaching the player-derived target without reaching the alarm hands over
                        // to ResetCanSetDestinationInAlarm.
                        if (Vector3.Distance(targetPoint.transform.position, this.transform.position) < 0.5f)
                        {
                            ResetCanSetDestinationInAlarm();
                        }
                        if (!this.isEnemyInWay)
                        {
                            this.isEnemyInWay = true;
                            this.StartCoroutine(this.CheckIfPlayerInMyWay());
                        }
                    }

                    break;
                case StateOfClown.inChaseDontSee:

                    // Same catch rules as inChase, but with 3D distance for the first test and no
                    // vertical band.
                    float distToPlayerChaseDontSee = Vector3.Distance(this.transform.position, this.player.transform.position);
                    if (distToPlayerChaseDontSee < 1.2f && this.canSee)
                    {
                        StopClown();
                        return;
                    }

                    if (this.NotAccesible != null)
                    {
                        float distToNotAccess = Vector3.Distance(this.transform.position, this.NotAccesible.mySpot.transform.position);
                        // On the road the clown turns toward the spot's rotation only between 0.13
                        // and 1 from it, so it does not keep turning once it is standing on it.
                        if (onRoad)
                        {
                            if (distToNotAccess < 1f && distToNotAccess > 0.13f)
                            {
                                transform.rotation = Quaternion.RotateTowards(transform.rotation, NotAccesible.mySpot.transform.rotation, 200 * Time.deltaTime);
                            }
                        }
                        if (distToNotAccess < 0.2f)
                        {
                            if (distToPlayerChaseDontSee < 1.7f && this.canSee)
                            {
                                StopClown();
                                return;
                            }
                            this.SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                        }
                    }
                    else if (Window != null)
                    {
                        float distToWindow = Vector3.Distance(this.transform.position, this.Window.GetBreakPos().transform.position);
                        if (distToWindow < 0.2f)
                        {
                            if (distToPlayerChaseDontSee < 1.7f && this.canSee)
                            {
                                StopClown();
                                return;
                            }
                            this.SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                        }
                    }

                    // Close to the target with the player lost,
                    // ResetCanSetDestinationInChaseDontSee either starts the 7 s stay or
                    // re-targets a visible player.
                    if (Vector3.Distance(targetPoint.transform.position, this.transform.position) < 1.5f)
                    {
                        ResetCanSetDestinationInChaseDontSee();
                        if (onRoad)
                        {
                            if (NotAccesible != null)
                            {
                                transform.rotation = Quaternion.RotateTowards(transform.rotation, NotAccesible.mySpot.transform.rotation, 200 * Time.deltaTime);
                            }
                        }
                    }

                    if (!this.isEnemyInWay)
                    {
                        this.isEnemyInWay = true;
                        this.StartCoroutine(this.CheckIfPlayerInMyWay());
                    }

                    break;
                case StateOfClown.inStunned:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Re-sends the current targetPoint for any moving state; it still passes the canSetDestination
    /// gate and the 1.3 distance test in SetDestination.
    /// </summary>
    public void ResetSamePoint()
    {
        if (this.clownLogicState != StateOfClown.inPoint && this.clownLogicState != StateOfClown.inStunned)
        {
            SetDestination(targetPoint.transform);
        }
    }

    /// <summary>
    /// Watchdog every 2.5 s: in a moving state with a real target, if the position is exactly the
    /// same as at the last check, the clown counts as stuck and its path is forced again.
    /// previousPosition is only updated inside the condition, so idle or stunned periods do not
    /// count as stuck.
    /// </summary>
    private IEnumerator ResetDestinationCoroutine()
    {
        while (true)
        {
            if(this.clownLogicState != StateOfClown.inPoint && this.clownLogicState != StateOfClown.inStunned && targetPoint.transform.position != Vector3.zero)
            {
                if (previousPosition == this.transform.position)
                {
                    canSetDestination = true;
                    SetDestination(targetPoint.transform);

                    yield return new WaitForSeconds(0.01f);
                    bool needToRepath = false;
                    switch (clownLogicState)
                    {
                        case StateOfClown.inPoint:
                            break;
                        case StateOfClown.inMove:
                            needToRepath = true;
                            break;
                        case StateOfClown.inChase:
                            needToRepath = true;

                            break;
                        case StateOfClown.inDoor:
                            break;
                        case StateOfClown.inAlarm:
                            needToRepath = true;
                            break;
                        case StateOfClown.inChaseDontSee:
                            needToRepath = true;
                            break;
                        default:
                            break;
                    }
                    if (needToRepath)
                    {
                        // If the path would end more than 1 unit above or below the target, the
                        // agent destination is set directly, bypassing the canSetDestination gate
                        // and the 1.3 test.
                        if (Mathf.Abs(agent.pathEndPosition.y - targetPoint.transform.position.y) > 1)
                        {
                            agent.SetDestination(targetPoint.transform.position);
                        }
                    }
                }
                previousPosition = transform.position;
            }
            yield return new WaitForSeconds(2.5f);
        }
    }

    /// <summary>
    /// Resolves the target and issues the NavMesh path. A Player target is replaced by a ground
    /// point under the player stored in targetPoint; the caller's transform is used as is
    /// otherwise. The chase states and the other states then use different gates before the agent
    /// is updated.
    /// </summary>
    public void SetDestination(Transform transPos)
    {
        if (transPos.tag == "Player" && canSetDestination)
        {
            // When the player is above y -2 and beyond z -10, the clown only idles and returns
            // without changing its destination.
            if (transPos.position.y > -2)
            {
                if (transPos.position.z > -10)
                {
                    SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                    return;
                }
            }
            // In the band above y -2 and beyond z -30 (so between -30 and -10 in z) the clown is
            // marked on the road and rotates its head. Both branches use PlayerRaycastToGround and
            // fall back to 0.65 below the player when it returns zero.
            if (transPos.position.y > -2 && transPos.position.z > -30)
            {
                Vector3 playerRaycast = PlayerRaycastToGround();
                onRoad = true;
                animConnector.rotateHead = true;
                if (playerRaycast != Vector3.zero)
                {
                    targetPoint.transform.position = playerRaycast;
                    transPos = targetPoint.transform;
                }
                else
                {
                    targetPoint.transform.position = new Vector3(transPos.position.x, transPos.position.y - 0.65f, transPos.position.z);
                    transPos = targetPoint.transform;
                }
            }
            else
            {
                Vector3 playerRaycast = PlayerRaycastToGround();
                if (playerRaycast != Vector3.zero)
                {
                    targetPoint.transform.position = playerRaycast;
                    transPos = targetPoint.transform;
                }
                else
                {
                    targetPoint.transform.position = new Vector3(transPos.position.x, transPos.position.y - 0.65f, transPos.position.z);
                    transPos = targetPoint.transform;
                }
            }
        }

        destinationTransform = transPos;

        // In chase and alarm states the path is renewed only if the agent's destination is more
        // than 1.3 from the player's actual position. Example: destination (5,0,5), player (5,0,6)
        // gives 1.0, so no new path. After renewing, the gate stays closed until someone reopens
        // it.
        if (clownLogicState == StateOfClown.inChase || clownLogicState == StateOfClown.inChaseDontSee || clownLogicState == StateOfClown.inAlarm)
        {
            if (canSetDestination)
            {
                if (Vector3.Distance(agent.destination, player.transform.position) > 1.3f)
                {
                    canSetDestination = false;
                    targetPoint.transform.position = transPos.position;
                    if (targetPoint.transform.position == Vector3.zero)
                    {
                        Debug.Log("evo ga 0");
                    }
                    agent.SetDestination(transPos.position);
                    StartCoroutine(this.CheckDestinationPoint());
                    this.SetAnim();
                }
            }
        }
        else
        {
            // In patrol states the test compares the agent destination with the target itself, and
            // the gate is left open.
            if (canSetDestination)
            {
                if (Vector3.Distance(agent.destination, transPos.position) > 1.3f)
                {
                    if (targetPoint.transform.position == Vector3.zero)
                    {
                        Debug.Log("evo ga 0");
                    }
                    targetPoint.transform.position = transPos.position;
                    agent.SetDestination(transPos.position);
                    StartCoroutine(this.CheckDestinationPoint());
                    if (onRoad)
                    {
                        if (clownLogicState == StateOfClown.inChase)
                        {
                            if (_StayOnStreetCoroutine != null)
                            {
                                StopCoroutine(_StayOnStreetCoroutine);
                            }
                            canGo = CanGoInFunction.stayAndDelayStreet;
                            _StayOnStreetCoroutine = StartCoroutine(this.StayAndDelayStreet());
                        }
                    }
                }
            }
        }
    }

    IEnumerator CheckDestinationPoint()
    {
        yield return new WaitForSeconds(2f);
        bool needToRepath = false;
        switch (clownLogicState)
        {
            case StateOfClown.inPoint:
                break;
            case StateOfClown.inMove:
                needToRepath = true;
                break;
            case StateOfClown.inChase:
                needToRepath = true;

                break;
            case StateOfClown.inDoor:
                break;
            case StateOfClown.inAlarm:
                needToRepath = true;
                break;
            case StateOfClown.inChaseDontSee:
                needToRepath = true;
                break;
            default:
                break;
        }
        if (needToRepath)
        {
            if (Mathf.Abs(agent.pathEndPosition.y - targetPoint.transform.position.y) > 1)
            {
            }
        }
    }

    /// <summary>
    /// Player hidden: switching to inChaseDontSee starts SeePlayer, but canGo is then overwritten
    /// with stayAndDelay and StayAndDelay restarts timedelay, so SeePlayer ends without acting. The
    /// target is cleared, the clown idles for 7 s and a sound plays. A visible player is
    /// re-targeted instead.
    /// </summary>
    void ResetCanSetDestinationInAlarm()
    {
        if (this.canSee == false)
        {
            ChangeState(StateOfClown.inChaseDontSee);
            canSetDestination = true;
            this.targetPoint.transform.position = Vector3.zero;
            SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
            StopCoroutine(this.StayAndDelay());
            canGo = CanGoInFunction.stayAndDelay;
            StartCoroutine(this.StayAndDelay());
            AudioManager.instance.PlayEffectFromFolder("Kad te trazi i stoji pored tebe");
        }
        else
        {
            if (this.canSee == true)
            {
                ChangeState(StateOfClown.inChaseDontSee);
                canSetDestination = true;
                SetDestination(GameManager.instance.player.transform);
            }
        }
    }

    /// <summary>
    /// Acts only during a stayAndDelay wait. Hidden player: stops the routine timer, clears the
    /// target and restarts the 7 s wait. Visible player: re-targets them.
    /// </summary>
    void ResetCanSetDestinationInMove()
    {
        if (canGo == CanGoInFunction.stayAndDelay)
        {
            if (this.canSee == false)
            {
                if (_moveCoroutine != null)
                {
                    StopCoroutine(_moveCoroutine);
                }
                canSetDestination = true;
                this.targetPoint.transform.position = Vector3.zero;
                SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                StopCoroutine(this.StayAndDelay());
                canGo = CanGoInFunction.stayAndDelay;
                StartCoroutine(this.StayAndDelay());
                AudioManager.instance.PlayEffectFromFolder("Kad te trazi i stoji pored tebe");
            }
            else
            {
                if (this.canSee == true)
                {
                    canSetDestination = true;
                    SetDestination(GameManager.instance.player.transform);
                }
            }
        }
    }
    /// <summary>
    /// The canGo guard makes this idempotent: Update calls it on every frame near the target, and
    /// after the first call canGo is stayAndDelay, so the 7 s wait is not restarted each frame.
    /// </summary>
    void ResetCanSetDestinationInChaseDontSee()
    {
        if (canGo != CanGoInFunction.stayAndDelay)
        {
            if (this.canSee == false)
            {
                canSetDestination = true;
                this.targetPoint.transform.position = Vector3.zero;
                SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
                StopCoroutine(this.StayAndDelay());
                canGo = CanGoInFunction.stayAndDelay;
                StartCoroutine(this.StayAndDelay());
                AudioManager.instance.PlayEffectFromFolder("Kad te trazi i stoji pored tebe");
            }
            else
            {
                if (this.canSee == true)
                {
                    canSetDestination = true;
                    SetDestination(GameManager.instance.player.transform);
                }
            }
        }
    }

    /// <summary>
    /// Pause after reaching an alarm, then chase toward the player without sight, with a new path
    /// and a matching walk or run animation.
    /// </summary>
    IEnumerator InAlarmPauseDelay()
    {
        yield return new WaitForSeconds(1.3f);
        Debug.LogError("InAlarmPauseDelay");
        ChangeState(StateOfClown.inChaseDontSee);
        canSetDestination = true;
        SetDestination(player.transform);
        SetAnim();
    }

    /// <summary>
    /// Switches to inPoint and picks the arrival animation: the point's own animation if set,
    /// otherwise idle for timed points and walk for pass-through points. Points without an exit
    /// animation start their optional start animation and wait their duration; the others go
    /// through ExitPointAnimation.
    /// </summary>
    public void EnteredPoint(int pointPos)
    {
        ChangeState(StateOfClown.inPoint);
        this.CurrentPoint = pointPos;
        if (CurrentRoutine.points[this.CurrentPoint].animationNameOnClown != ClownAnimState.none)
        {
            SetClownAnim("AnimState", CurrentRoutine.points[this.CurrentPoint].animationNameOnClown);
        }
        else
        {
            if (CurrentRoutine.points[this.CurrentPoint].duration > 0)
            {
                SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
            }
            else
            {
                SetClownAnim("AnimState", ClownAnimState.walk);
            }
        }

        if (CurrentRoutine.points[this.CurrentPoint].animationNameOnClownExit == ClownAnimState.none)
        {
            if (!string.IsNullOrEmpty(CurrentRoutine.points[this.CurrentPoint].animationNameStart))
            {
                CurrentRoutine.points[this.CurrentPoint].AnimStart();
            }
            this._moveCoroutine = StartCoroutine(this.NextPoint(this.CurrentRoutine.points[this.CurrentPoint].duration));
        }
        else
        {
            this._moveCoroutine = StartCoroutine(this.ExitPointAnimation(this.CurrentRoutine.points[this.CurrentPoint].duration));
        }
    }

    /// <summary>
    /// Starts any side task first. After the duration the exit animation is set, which ends that
    /// side task through SetClownAnim, and the next point follows one second later.
    /// </summary>
    IEnumerator ExitPointAnimation(float duration)
    {
        CheckAdditionalWorkOn(CurrentRoutine.points[this.CurrentPoint].animationNameOnClownExit);
        yield return new WaitForSeconds(duration);
        if (CurrentRoutine.points[this.CurrentPoint].animationNameOnClownExit != ClownAnimState.none)
        {
            SetClownAnim("AnimState", CurrentRoutine.points[this.CurrentPoint].animationNameOnClownExit);
        }
        this._moveCoroutine = StartCoroutine(this.NextPoint(1));
    }

    /// <summary>
    /// After the wait it advances to the next point, or asks GameManager for a new random routine
    /// when this was the last point.
    /// </summary>
    public IEnumerator NextPoint(float duration)
    {
        yield return new WaitForSeconds(duration);
        if (this.CurrentRoutine.points.Length > this.CurrentPoint + 1)
        {
            this.CurrentPoint++;
            SetNextPointToGo();
        }
        else
        {
            GameManager.instance.SetRandomRoutine();
        }
    }

    /// <summary>
    /// Keeps a chase or alarm state if one is active and otherwise switches to inMove, then forces
    /// a path to the point. The walk animation is skipped while brooming so the broom animation is
    /// not cut off.
    /// </summary>
    public void SetNextPointToGo()
    {
        if (CurrentRoutine.points.Length > this.CurrentPoint)
        {
            if (this.clownLogicState != StateOfClown.inChase && this.clownLogicState != StateOfClown.inAlarm && this.clownLogicState != StateOfClown.inChaseDontSee)
            {
                ChangeState(StateOfClown.inMove);
            }
            canSetDestination = true;
            SetDestination(this.CurrentRoutine.points[this.CurrentPoint].transform);
            if (this.additionalWork != AdditionalWork.brooming)
            {
                SetClownAnim("AnimState", ClownAnimState.walk);
            }
        }
        else
        {
            GameManager.instance.SetRandomRoutine();
        }
    }
    /// <summary>
    /// Any animation change first ends the side task (broom hidden, speed restored). The Animator
    /// integer is written only while the game runs.
    /// </summary>
    private void SetClownAnim(string nameOFAnim, ClownAnimState clownAnimState)
    {
        if (this.additionalWork != AdditionalWork.none)
        {
            CheckAdditionalWorkOff();
        }
        if (GameManager.instance.gameIsRuning)
        {
            this.anim.SetInteger(nameOFAnim, (int)clownAnimState);
        }
    }
    /// <summary>
    /// Same as SetClownAnim without the running check; StopClown uses it after it has already set
    /// gameIsRuning to false.
    /// </summary>
    private void SetClownMustAnim(string nameOFAnim, ClownAnimState clownAnimState)
    {
        if (this.additionalWork != AdditionalWork.none)
        {
            CheckAdditionalWorkOff();
        }
        this.anim.SetInteger(nameOFAnim, (int)clownAnimState);
    }

    /// <summary>
    /// Stair and ground hooks only swap the locomotion animation and do not touch the path.
    /// </summary>
    public void StairsUp()
    {
        SetClownAnim("AnimState", ClownAnimState.stairsUp);
    }

    public void StairsDown()
    {
        SetClownAnim("AnimState", ClownAnimState.stairsDown);
    }

    public void FlatGround()
    {
        SetClownAnim("AnimState", ClownAnimState.walk);
    }
    public void Wait()
    {
        SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
    }

    /// <summary>
    /// Despite the loop, each run checks once: after 0.02 s the flag is cleared and the loop exits,
    /// and Update starts the next run. A seen player within distancePlayer starts or continues
    /// inChase. Losing sight turns inChase into inChaseDontSee, and in that state a visible player
    /// is re-targeted.
    /// </summary>
    IEnumerator CheckIfPlayerInMyWay()
    {
        while (this.isEnemyInWay)
        {
            if (GetMeEnemyInFront() && Vector3.Distance(transform.position, this.player.transform.position) < distancePlayer)
            {
                ChangeState(StateOfClown.inChase);
                SetDestination(GameManager.instance.player.transform);
            }
            else
            {
                if (this.clownLogicState == StateOfClown.inChase)
                {
                    ChangeState(StateOfClown.inChaseDontSee);
                }
                else if (this.clownLogicState == StateOfClown.inChaseDontSee)
                {
                    if (canSee)
                    {
                        SetDestination(GameManager.instance.player.transform);
                    }
                }
            }

            yield return new WaitForSeconds(0.02f);
            this.isEnemyInWay = false;
        }
    }

    /// <summary>
    /// Like the front check but with a 3 unit ray in any direction and no angle limit. Unlike the
    /// front check, inChaseDontSee re-targets the player even when canSee is false.
    /// </summary>
    IEnumerator CheckIfPlayerInBehind()
    {
        while (this.isEnemyehind)
        {
            Vector3 dir = (this.player.transform.position - this.eyes.position);
            if (RaycastToPlayer(eyes.position, dir, 3f) && Vector3.Distance(transform.position, this.player.transform.position) < distancePlayer)
            {
                ChangeState(StateOfClown.inChase);
                SetDestination(GameManager.instance.player.transform);
            }
            else
            {
                if (this.clownLogicState == StateOfClown.inChase)
                {
                    ChangeState(StateOfClown.inChaseDontSee);
                }
                if (this.clownLogicState == StateOfClown.inChaseDontSee)
                {
                    SetDestination(GameManager.instance.player.transform);
                }
            }

            yield return new WaitForSeconds(0.05f);
            this.isEnemyehind = false;
        }
    }

    /// <summary>
    /// Cone test before the ray. Vector3.Angle returns 0 to 180, so a player 90 degrees to the side
    /// (90 &gt; 70) is rejected without a raycast.
    /// </summary>
    public bool GetMeEnemyInFront()
    {
        Vector3 dir = (this.player.transform.position - this.eyes.position);
        float angle = Vector3.Angle(this.player.transform.position - this.eyes.position, this.transform.forward);

        if (angle < fov)
        {
            return RaycastToPlayer(this.eyes.position, dir);
        }
        return false;
    }

    /// <summary>
    /// Returns true only if canSee is set and the first hit within maxDist, under the given layer
    /// mask, is tagged Player.
    /// </summary>
    bool RaycastToPlayer(Vector3 from, Vector3 dir, float maxDist = 50)
    {
        if (this.canSee)
        {
            RaycastHit hit;
            int layerMask = ~20;
            Ray ray = new Ray(from, dir);
            Debug.DrawLine(from, dir, Color.green);


            if (Physics.Raycast(ray, out hit, maxDist, layerMask))
            {
                if (hit.transform.tag == "Player")
                {
                    // A hit above y -2 and beyond z -10 counts as not seen, matching the region
                    // where SetDestination refuses to follow.
                    if (hit.point.y > -2f)
                    {
                        if (hit.point.z > -10f)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the point the clown should walk to for the player. The NotAccesible spot comes first,
    /// then the window break position. Otherwise a ray is cast 6 units down from the player,
    /// falling back to 0.65 below them.
    /// </summary>
    Vector3 PlayerRaycastToGround()
    {
        if (this.NotAccesible != null)
        {
            return this.NotAccesible.mySpot.transform.position;
        }
        if (Window == null)
        {
            RaycastHit hit;
            int layerMask = ~20;

            Ray ray = new Ray(player.transform.position, -Vector3.up);
            Debug.DrawLine(player.transform.position, -Vector3.up, Color.green);

            Vector3 hitPoint = Vector3.zero;

            if (Physics.Raycast(ray, out hit, 6, layerMask))
            {
                hitPoint = hit.point;
            }

            if (hitPoint == Vector3.zero)
            {
                hitPoint = new Vector3(player.transform.position.x, player.transform.position.y - 0.65f, player.transform.position.z);
            }

            NavMeshHit close;
            // Snaps to the nearest NavMesh edge when it is within 1.4 horizontally. Example: hit
            // (3,0,4) and edge (3,0,5) are 1.0 apart, so the edge is returned; 2.0 apart keeps the
            // hit point.
            if (NavMesh.FindClosestEdge(hitPoint, out close, NavMesh.AllAreas))
            {

                float distanceBetween = Vector2.Distance(new Vector2(close.position.x, close.position.z), new Vector2(hitPoint.x, hitPoint.z));
                if (distanceBetween < 1.4f)
                {
                    return close.position;
                }
                else
                {
                    return hitPoint;
                }
            }
        }
        else
        {
            return Window.GetBreakPos().transform.position;
        }

        // Reached only when no NavMesh edge is found; callers treat Vector3.zero as "no ground
        // point".
        return Vector3.zero;

    }

    /// <summary>
    /// Draws a debug polyline in the XZ plane from 30 segments. The last angle equals 2π, so the
    /// final segment closes back on the start point.
    /// </summary>
    void DrawCircle(Vector3 center, float radius, Color color)
    {
        int segments = 30;

        Vector3 p1 = center + new Vector3(radius, 0, 0);
        for (int i = 0; i < segments; i++)
        {
            float angle = ((i + 1f) / segments) * Mathf.PI * 2;
            Vector3 p2 = center + new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
            Debug.DrawLine(p1, p2, color);
            p1 = p2;
        }
    }

    /// <summary>
    /// Lost-sight timer for inChaseDontSee: 16 s inside, 1 s outside. If it is still current and
    /// owns canGo, a sight ray to a visible or distant player either re-targets them or hands over
    /// to ResetInChase. A hidden player within 1.5 also goes to ResetInChase.
    /// </summary>
    IEnumerator SeePlayer()
    {
        timedelay = Time.timeSinceLevelLoad;
        float seePlayerDelay = 1;
        if (this.enviroment == Enviroment.inside)
        {
            seePlayerDelay = 16f;
        }
        yield return new WaitForSeconds(seePlayerDelay);
        if (Time.timeSinceLevelLoad - timedelay < seePlayerDelay)
        {
            yield return null;
        }
        else
        {
            if (canGo == CanGoInFunction.seePlayer)
            {
                // Runs the ray unless the player is hidden and closer than 1.5; that close hidden
                // case goes straight to ResetInChase.
                if (this.canSee || (this.canSee == false && Vector3.Distance(transform.position, this.player.transform.position) >= 1.5f))
                {
                    Vector3 dir = (this.player.transform.position - this.eyes.position);
                    if (!RaycastToPlayer(this.eyes.position, dir))
                    {
                        Debug.LogError("SeePlayer callResetinchase");
                        StopCoroutine(this.ResetInChase());
                        canGo = CanGoInFunction.resetInChase;
                        StartCoroutine(this.ResetInChase());
                        this.SetAnim();
                    }
                    else
                    {
                        Debug.LogError("SeePlayer SetDestination");
                        canSetDestination = true;
                        SetDestination(GameManager.instance.player.transform);
                    }
                }
                else
                {
                    Debug.LogError("Cannot SeePlayer don't return");
                    StopCoroutine(this.ResetInChase());
                    canGo = CanGoInFunction.resetInChase;
                    StartCoroutine(this.ResetInChase());
                    this.SetAnim();
                }
            }
        }
    }

    /// <summary>
    /// Called through Invoke 10 s after a light haptic, and from ResetMe, to trigger a feedback of
    /// type None.
    /// </summary>
    private void HapticDelay()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.None);
    }

    /// <summary>
    /// Seven second stay with head rotation off. If it is still current, it fires a haptic pulse or
    /// vibration. If it still owns canGo, the clown returns to patrol (inMove), hides the blood
    /// screen and hands the sector to InChaseRoutineCatch.
    /// </summary>
    IEnumerator StayAndDelay()
    {
        timedelay = Time.timeSinceLevelLoad;
        this.animConnector.rotateHead = false;
        yield return new WaitForSeconds(7f);
        if (Time.timeSinceLevelLoad - timedelay < 7f)
        {
            Debug.LogError("stayAndDelay return");
            yield return null;
        }
        else
        {
            Debug.LogError("stayAndDelay");

            if (iOSHapticFeedback.Instance.IsSupported())
            {
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                Invoke("HapticDelay", 10f);
            }
            else
            {
                Handheld.Vibrate();
            }

            if (canGo == CanGoInFunction.stayAndDelay)
            {
                // Going through ChangeState already resets canGo and stops the timers; when the
                // clown is already inMove, ChangeState would return early, so the same cleanup is
                // done here by hand.
                if (this.clownLogicState != StateOfClown.inMove)
                {
                    ChangeState(StateOfClown.inMove);
                }
                else
                {
                    canGo = CanGoInFunction.none;
                    StopCoroutine(this.StayAndDelay());

                    if (_StayOnStreetCoroutine != null)
                    {
                        StopCoroutine(_StayOnStreetCoroutine);
                    }
                    StopCoroutine(this.SeePlayer());
                    StopCoroutine(this.ResetInChase());
                    StopCoroutine(this.CheckIfPlayerInMyWay());
                    StopCoroutine(CheckIfPlayerInBehind());
                }
                GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false);
                GameManager.instance.InChaseRoutineCatch(this.currentSectorConn);
                ChangeSpeed();
                this.SetAnim();
            }
        }
    }

    /// <summary>
    /// Street version of the stay: 17 s with the head still rotating, followed by the same return
    /// to patrol.
    /// </summary>
    IEnumerator StayAndDelayStreet()
    {
        timedelay = Time.timeSinceLevelLoad;
        this.animConnector.rotateHead = true;
        yield return new WaitForSeconds(17f);
        if (Time.timeSinceLevelLoad - timedelay < 17f)
        {
            Debug.LogError("stayAndDelay return");
            yield return null;
        }
        else
        {
            Debug.LogError("stayAndDelay");

            if (iOSHapticFeedback.Instance.IsSupported())
            {
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                Invoke("HapticDelay", 10f);
            }
            else
            {
                Handheld.Vibrate();
            }
            if (canGo == CanGoInFunction.stayAndDelayStreet)
            {
                // After ChangeState clears canGo, it is set back to stayAndDelayStreet for four
                // more seconds (StreetDelayOff). Update skips its sight checks in inMove during
                // that time, so the clown walks away without re-spotting the player at once.
                if (this.clownLogicState != StateOfClown.inMove)
                {
                    ChangeState(StateOfClown.inMove);
                    canGo = CanGoInFunction.stayAndDelayStreet;
                    StopCoroutine(StreetDelayOff());
                    StartCoroutine(StreetDelayOff());
                }
                else
                {
                    canGo = CanGoInFunction.none;
                    StopCoroutine(this.StayAndDelay());

                    if (_StayOnStreetCoroutine != null)
                    {
                        StopCoroutine(_StayOnStreetCoroutine);
                    }
                    StopCoroutine(this.SeePlayer());
                    StopCoroutine(this.ResetInChase());
                    StopCoroutine(this.CheckIfPlayerInMyWay());
                    StopCoroutine(CheckIfPlayerInBehind());
                }
                GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false);
                GameManager.instance.InChaseRoutineCatch(this.currentSectorConn);
                ChangeSpeed();
                this.SetAnim();
            }
        }
    }

    IEnumerator StreetDelayOff()
    {
        yield return new WaitForSeconds(4f);
        canGo = CanGoInFunction.none;
    }

    /// <summary>
    /// Run for chase and alarm states, walk for patrol states, and idle once within 0.2 of the
    /// agent's destination.
    /// </summary>
    private void SetAnim()
    {
        if (Vector3.Distance(this.agent.destination, this.transform.position) > 0.2f)

        {
            if (this.clownLogicState != StateOfClown.inChase && this.clownLogicState != StateOfClown.inAlarm && this.clownLogicState != StateOfClown.inChaseDontSee)
            {
                this.SetClownAnim("AnimState", ClownAnimState.walk);
            }
            else
            {
                this.SetClownAnim("AnimState", ClownAnimState.run);
            }
        }
        else
        {
            this.SetClownAnim("AnimState", ClownAnimState.idleWthroughWindow);
        }
    }

    /// <summary>
    /// Six second fallback after losing the player. If still current and owning canGo, it returns
    /// to inMove: a visible or distant player that the ray sees is re-targeted, otherwise the clown
    /// resumes patrol through InChaseRoutineCatch.
    /// </summary>
    IEnumerator ResetInChase()
    {
        timedelay = Time.timeSinceLevelLoad;
        yield return new WaitForSeconds(6f);
        if (Time.timeSinceLevelLoad - timedelay < 6f)
        {
            Debug.LogError("ResetInChase return");
            yield return null;
        }
        else
        {
            Debug.LogError("ResetInChase don't return");
            if (canGo == CanGoInFunction.resetInChase)
            {
                if (this.canSee || (this.canSee == false && Vector3.Distance(transform.position, this.player.transform.position) >= 1.5f))
                {
                    Vector3 dir = (this.player.transform.position - this.eyes.position);
                    if (!RaycastToPlayer(this.eyes.position, dir))
                    {
                        Debug.LogError("ResetInChase inmove");
                        GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false);
                        ChangeState(StateOfClown.inMove);
                        GameManager.instance.InChaseRoutineCatch(this.currentSectorConn);
                        ChangeSpeed();
                        this.SetAnim();
                    }
                    else
                    {
                        canSetDestination = true;
                        Debug.LogError("ResetInChase SetDestination");
                        ChangeState(StateOfClown.inMove);
                        SetDestination(GameManager.instance.player.transform);
                    }
                }
                else
                {

                    Debug.LogError("Cannot ResetInChase inmove");
                    GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false);
                    ChangeState(StateOfClown.inMove);
                    GameManager.instance.InChaseRoutineCatch(this.currentSectorConn);
                    ChangeSpeed();
                    this.SetAnim();
                }
            }
        }
    }

    /// <summary>
    /// Stops the agent in place for the door animation and restarts DoorContinue. The connector
    /// argument is not read.
    /// </summary>
    public void StopAndOpenDoor(Connector conn)
    {
        agent.SetDestination(this.transform.position);
        SetClownAnim("AnimState", ClownAnimState.openDoor);
        StopCoroutine(DoorContinue());
        StartCoroutine(DoorContinue());
    }

    /// <summary>
    /// Resumes toward targetPoint directly with the agent, without the canSetDestination gate.
    /// </summary>
    public IEnumerator DoorContinue()
    {
        yield return new WaitForSeconds(0.035f);
        agent.SetDestination(this.targetPoint.transform.position);
        SetAnim();
    }

    /// <summary>
    /// Adjusts speed for the room just entered and raises the difficulty of the matching Sektor. It
    /// also stores that Sektor for later InChaseRoutineCatch calls.
    /// </summary>
    public void ExitConnector(Connector enteredSector)
    {
        ChangeClownSector(enteredSector.mySektor);
        this.currentSectorConn = GameManager.instance.GetSektorForRoom(enteredSector.mySektor);
        this.currentSectorConn.IncreaseDifficulty();
    }

    /// <summary>
    /// A switch between inChase and inChaseDontSee keeps the gate as it is, so a closed gate stays
    /// closed across sight flicker. Every other transition reopens it.
    /// </summary>
    void CheckSetDest(StateOfClown clownState)
    {
        if ((this.clownLogicState == StateOfClown.inChase && clownState == StateOfClown.inChaseDontSee) || (this.clownLogicState == StateOfClown.inChaseDontSee && clownState == StateOfClown.inChase))
        {
        }
        else
        {
            canSetDestination = true;
        }
    }

    /// <summary>
    /// Single entry for state changes; repeating the current state is a no-op. It resets canGo and
    /// stops the stay, street and sight timers before the per-state setup, so any timer wanted in
    /// the new state has to be started after this call.
    /// </summary>
    private void ChangeState(StateOfClown clownState)
    {
        if (this.clownLogicState == clownState)
        {
            return;
        }
        CheckSetDest(clownState);
        this.clownLogicState = clownState;
        this.canGo = CanGoInFunction.none;

        StopCoroutine(StayAndDelay());

        if (_StayOnStreetCoroutine != null)
        {
            StopCoroutine(_StayOnStreetCoroutine);
        }
        StopCoroutine(this.SeePlayer());
        StopCoroutine(this.ResetInChase());
        StopCoroutine(this.CheckIfPlayerInMyWay());
        StopCoroutine(CheckIfPlayerInBehind());

        // inChase shows pendrek and sets chase speed, run and a sound. inChaseDontSee does the
        // same without pendrek and starts SeePlayer under canGo seePlayer. Patrol states turn the
        // head off and hide pendrek, inStunned starts the stun sequence, and inAlarm gets its
        // speed from the callers.
        switch (this.clownLogicState)
        {
            case StateOfClown.inChase:
                animConnector.rotateHead = true;
                this.pendrek.SetActive(true);
                agent.speed = this.enviroment == Enviroment.inside ? chaseSpeedInside : chaseSpeedOutside;
                SetClownAnim("AnimState", ClownAnimState.run);

                AudioManager.instance.PlayEffectFromFolder("Kada trci za tobom, pored koraka");

                break;
            case StateOfClown.inChaseDontSee:
                agent.speed = this.enviroment == Enviroment.inside ? chaseSpeedInside : chaseSpeedOutside;
                SetClownAnim("AnimState", ClownAnimState.run);
                canGo = CanGoInFunction.seePlayer;
                StartCoroutine(this.SeePlayer());

                AudioManager.instance.PlayEffectFromFolder("Kada trci za tobom, pored koraka");

                break;
            case StateOfClown.inPoint:
            case StateOfClown.inMove:
            case StateOfClown.inDoor:
                animConnector.rotateHead = false;
                this.pendrek.SetActive(false);
                break;
            case StateOfClown.inStunned:
                animConnector.rotateHead = false;
                StunnedStart();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ignored while chasing or stunned. In the clown's own sector it switches to inAlarm at chase
    /// speed and targets the player. In another sector it only disables the NavMeshLink found under
    /// the alarm object.
    /// </summary>
    private void Alarm(Sektor where, GameObject alarm)
    {
        if (this.clownLogicState != StateOfClown.inChase && this.clownLogicState != StateOfClown.inStunned)
        {
            Debug.LogError("Alarm");
            StopCoroutine(_moveCoroutine);
            if (CurrentSektor == where)
            {
                this.alarmObject = alarm;
                this.ChangeState(StateOfClown.inAlarm);
                agent.speed = this.enviroment == Enviroment.inside ? chaseSpeedInside : chaseSpeedOutside;
                canSetDestination = true;
                SetDestination(GameManager.instance.player.transform);
            }
            else
            {
                NavMeshLink navMeshLink = alarm.GetComponentInChildren<NavMeshLink>();
                if (navMeshLink != null)
                {
                    navMeshLink.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Same as Alarm but without the sector test, so the clown answers from anywhere.
    /// </summary>
    private void AlarmMustCome(Sektor where, GameObject alarm)
    {
        if (this.clownLogicState != StateOfClown.inChase && this.clownLogicState != StateOfClown.inStunned)
        {
            StopCoroutine(_moveCoroutine);
            Debug.LogError("AlarmMustCome!!!!!");
            this.alarmObject = alarm;
            this.ChangeState(StateOfClown.inAlarm);
            this.SetClownAnim("AnimState", ClownAnimState.run);
            agent.speed = this.enviroment == Enviroment.inside ? chaseSpeedInside : chaseSpeedOutside;
            canSetDestination = true;
            SetDestination(GameManager.instance.player.transform);
        }
    }

    /// <summary>
    /// Pins both the goal marker and the agent to the current position before stunning, so the
    /// clown does not keep walking and the watchdog has nothing to chase.
    /// </summary>
    public void HitByThrowable()
    {
        AudioManager.instance.PlayEffect("Udarac u klovna", false);
        this.targetPoint.transform.position = this.transform.position;
        this.agent.SetDestination(this.transform.position);
        this.ChangeState(StateOfClown.inStunned);
    }

    /// <summary>
    /// Chooses the stun start animation by collision side, with none treated as front. The snoring
    /// sound is delayed by 0.2 s.
    /// </summary>
    private void StunnedStart()
    {
        animConnector.rotateHead = false;
        switch (SideCollides)
        {
            case ClownSideCollides.none:
                SetClownAnim("AnimState", ClownAnimState.stunnedStartFront);
                break;
            case ClownSideCollides.front:
                SetClownAnim("AnimState", ClownAnimState.stunnedStartFront);
                break;
            case ClownSideCollides.back:
                SetClownAnim("AnimState", ClownAnimState.stunnedStartBack);
                break;
            case ClownSideCollides.booth:
                SetClownAnim("AnimState", ClownAnimState.stunnedStartStand);
                break;

        }
        StartCoroutine(SoundSnoringDelay());
        StartCoroutine(StunnedDelay());
    }
    IEnumerator SoundSnoringDelay()
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.instance.PlayTelephoneEffect("Snoring Sound Effect");
    }
    /// <summary>
    /// Shows the GUI stun state for 30 s and waits the same time. It then plays the matching
    /// stand-up animation; StunnedStop switches to inChaseDontSee one second later, so a stun lasts
    /// about 31 s.
    /// </summary>
    private IEnumerator StunnedDelay()
    {
        GUIManager.instance.StunnedState(true, 30);
        yield return new WaitForSeconds(30f);
        switch (SideCollides)
        {
            case ClownSideCollides.none:
                SetClownAnim("AnimState", ClownAnimState.stunnedStopFront);
                break;
            case ClownSideCollides.front:
                SetClownAnim("AnimState", ClownAnimState.stunnedStopFront);
                break;
            case ClownSideCollides.back:
                SetClownAnim("AnimState", ClownAnimState.stunnedStopBack);
                break;
            case ClownSideCollides.booth:
                SetClownAnim("AnimState", ClownAnimState.stunnedStopStand);
                break;
        }
        StartCoroutine(StunnedStop());
    }
    IEnumerator StunnedStop()
    {
        yield return new WaitForSeconds(1);
        this.ChangeState(StateOfClown.inChaseDontSee);
    }

    /// <summary>
    /// Catch sequence, run only while the game is running. It vibrates, shows the end camera,
    /// resets the window entry flags, reports the catch to GameManager and stops the game. Then it
    /// faces the player, stops the timers and agent, and plays the grab animation and sounds.
    /// </summary>
    public void StopClown()
    {
        if (GameManager.instance.gameIsRuning)
        {
            if (iOSHapticFeedback.Instance.IsSupported())
            {
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
            }
            else
            {
                Handheld.Vibrate();
            }
            this.camForEnd.gameObject.SetActive(true);
            if (Window != null)
            {
                Window.entered = new bool[2];
            }
            GameManager.instance.GotYouOnPlayer(true);
            // Setting gameIsRuning to false here makes SetClownAnim skip its Animator write from
            // this point on, so the grab animation below uses SetClownMustAnim.
            GameManager.instance.gameIsRuning = false;
            animConnector.rotateHead = true;
            this.transform.LookAt(GameManager.instance.player.transform);
            // Drops the x and z components of the look rotation, leaving a turn around the
            // vertical axis only, so the clown does not tilt toward the player's height.
            this.transform.rotation = new Quaternion(0f, this.transform.rotation.y, 0f, this.transform.rotation.w);
            ChangeSpeed();
            canGo = CanGoInFunction.none;

            StopCoroutine(StayAndDelay());

            if (_StayOnStreetCoroutine != null)
            {
                StopCoroutine(_StayOnStreetCoroutine);
            }
            StopCoroutine(this.SeePlayer());
            StopCoroutine(this.ResetInChase());

            this.destinationSpot = this.agent.destination;
            this.agent.SetDestination(this.transform.position);
            this.ChangeState(StateOfClown.inPoint);
            // ChangeState(inPoint) hides pendrek and turns head rotation off, so both are turned
            // back on after it.
            this.pendrek.SetActive(true);

            this.SetClownMustAnim("AnimState", ClownAnimState.grabPlayer);

            GameManager.instance.StartGameOverEffect();

            this.animConnector.rotateHead = true;
            this.animConnector.ChangeFokus(this.camForEnd.transform);

            // Plays a different sound when no lives remain.
            if (GameManager.instance.leftLives > 0)
            {
                AudioManager.instance.PlayEffectFromFolder("Kad te uhvati klovn");
            }
            else
            {
                AudioManager.instance.PlayEffect("YouAreDead04", false);
            }

            AudioManager.instance.ChangeBackgroundSound("HELLO IT SFX Klovn hvatanje 1");
            this.NotAccesible = null;
            if (GameManager.instance.listenLastMessage)
            {
                GameManager.instance.RestartCounter++;
            }
        }
    }

    /// <summary>
    /// Undoes a catch: restarts the game flag and the GameManager ray coroutine on this object,
    /// clears the catch state, returns the sector to the routine logic, resets animation and focus,
    /// hides the end camera and re-enables the agent.
    /// </summary>
    public void ResetMe()
    {
        if (agent == null)
        {
            Debug.LogError("agent = null");
        }
        HapticDelay();
        this.pendrek.SetActive(false);
        ChangeSpeed();
        GameManager.instance.gameIsRuning = true;
        StopCoroutine(GameManager.instance.ShootRayCast());
        StartCoroutine(GameManager.instance.ShootRayCast());
        GameManager.instance.GotYouOnPlayer(false);

        AudioManager.instance.ChangeBackgroundSound("HELLO IT Level theme (outdoors)");

        GameManager.instance.InChaseRoutineCatch(this.currentSectorConn);
        SetClownAnim("AnimState", ClownAnimState.walk);
        this.animConnector.ChangeFokus(this.player.transform);
        animConnector.rotateHead = false;
        this.camForEnd.gameObject.SetActive(false);
        agent.enabled = true;
    }

    /// <summary>
    /// Only brooming is a side task: the broom appears, its animation plays and speed drops to 0.3.
    /// The animation is set before additionalWork is marked, because SetClownAnim would otherwise
    /// end the task at once. Any other animation clears the side task flag.
    /// </summary>
    void CheckAdditionalWorkOn(ClownAnimState animName)
    {
        switch (animName)
        {
            case ClownAnimState.brooming:
                Debug.LogError("Brooming");
                this.broom.SetActive(true);
                SetClownAnim("AnimState", ClownAnimState.brooming);
                this.additionalWork = AdditionalWork.brooming;
                agent.speed = 0.3f;
                break;
            default:
                this.additionalWork = AdditionalWork.none;
                break;

        }
    }

    /// <summary>
    /// Ends the current side task, hiding the broom and restoring normal speed, and marks none.
    /// </summary>
    void CheckAdditionalWorkOff()
    {
        switch (this.additionalWork)
        {
            case AdditionalWork.brooming:
                this.broom.SetActive(false);
                ChangeSpeed();
                break;
            default:
                break;
        }
        this.additionalWork = AdditionalWork.none;
    }

    /// <summary>
    /// Restarts the forced re-routing timer, so repeated calls push the re-route 5 to 10 s past the
    /// latest entry.
    /// </summary>
    public void PlayerEnteredSector()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(ForceClownToFollowPlayer());
    }

    /// <summary>
    /// Skipped while a side task runs. After the random wait, the patrol and door states get a new
    /// random routine; chase and alarm states are left alone.
    /// </summary>
    private IEnumerator ForceClownToFollowPlayer()
    {
        if (this.additionalWork == AdditionalWork.none)
        {
            yield return new WaitForSeconds(Random.RandomRange(5f, 10f));
            Debug.LogError("GameManager.instance.SetRandomRoutine();");
            switch (clownLogicState)
            {
                case StateOfClown.inPoint:
                    GameManager.instance.SetRandomRoutine();
                    break;
                case StateOfClown.inMove:
                    GameManager.instance.SetRandomRoutine();
                    break;
                case StateOfClown.inChase:
                    break;
                case StateOfClown.inDoor:
                    GameManager.instance.SetRandomRoutine();
                    break;
                case StateOfClown.inAlarm:
                    break;
                case StateOfClown.inChaseDontSee:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only patrol and door states adopt the new room's environment speed; chase and alarm states
    /// keep the current environment value.
    /// </summary>
    public void ChangeClownSector(Room cSector)
    {
        switch (clownLogicState)
        {
            case StateOfClown.inChase:
                break;
            case StateOfClown.inPoint:
            case StateOfClown.inMove:
            case StateOfClown.inDoor:
                ChangeSpeed(GameManager.instance.GetEnviroment(cSector));
                break;
            case StateOfClown.inAlarm:
                break;
            case StateOfClown.inChaseDontSee:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies speed only when the environment really changes.
    /// </summary>
    private void ChangeSpeed(Enviroment tmpEnvirro)
    {
        if (tmpEnvirro != this.enviroment)
        {
            this.enviroment = tmpEnvirro;
            ChangeSpeed();
        }
    }
    /// <summary>
    /// Patrol states (inMove, inPoint) use the default speeds, and every other state uses chase
    /// speed. Example on Normal: inMove outside gives 2.3, inChase inside gives 2.
    /// </summary>
    private void ChangeSpeed()
    {
        if (this.enviroment == Enviroment.outside)
        {
            if (this.clownLogicState == StateOfClown.inMove || this.clownLogicState == StateOfClown.inPoint)
            {
                agent.speed = defaultSpeedOutside;
            }
            else
            {
                agent.speed = chaseSpeedOutside;
            }
        }
        else
        {
            if (this.clownLogicState == StateOfClown.inMove || this.clownLogicState == StateOfClown.inPoint)
            {
                agent.speed = defaultSpeedInside;

            }
            else
            {
                agent.speed = chaseSpeedInside;
            }
        }
    }

    /// <summary>
    /// Hiding clears canSee, which makes every sight ray fail, and stops the lost-sight timers.
    /// Outside inMove, the goal marker moves to the player's ground point or 0.65 below them.
    /// </summary>
    public void HideUnhide(bool hide)
    {
        this.canSee = !hide;
        StopCoroutine(SeePlayer());
        StopCoroutine(this.ResetInChase());
        if (clownLogicState != StateOfClown.inMove)
        {
            Vector3 hitPoint = PlayerRaycastToGround();
            if (hitPoint != Vector3.zero)
            {
                targetPoint.transform.position = hitPoint;
            }
            else
            {
                targetPoint.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 0.65f, player.transform.position.z);
            }
        }

        // Hiding while actively chased does not blind the clown: canSee is set back to true and
        // the GameManager's bot starts its forced re-routing timer.
        if (hide && clownLogicState == StateOfClown.inChase)
        {
            canSee = true;
            GameManager.instance.bot.PlayerEnteredSector();
        }
    }

    /// <summary>
    /// Raises the walking-sound event only when the ground type differs from the current one.
    /// </summary>
    public void ChangeSoundEnter(Ground grnd)
    {
        if (grnd != this.ground)
        {
            ground = grnd;
            if (onClownChangedWalkingSound != null)
            {
                onClownChangedWalkingSound(this.ground);
            }
        }
    }

    /// <summary>
    /// Sets the ground and raises the event even when the value is unchanged.
    /// </summary>
    public void ChangeSoundExit(Ground grnd)
    {
        ground = grnd;
        if (onClownChangedWalkingSound != null)
        {
            onClownChangedWalkingSound(this.ground);
        }
    }

    /// <summary>
    /// Ends the run when the clown lands in a jump-death area while the game runs. It mirrors
    /// StopClown's cleanup without the grab animation, end camera or catch report, and calls
    /// EndGameGround instead. The jump area is cleared first so it cannot fire twice.
    /// </summary>
    public void GroundDeath()
    {
        if (this.NotAccesibleJump != null)
        {

            if (this.NotAccesibleJump.jumpDeath)
            {
                if (GameManager.instance.gameIsRuning)
                {
                    if (iOSHapticFeedback.Instance.IsSupported())
                    {
                        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
                    }
                    else
                    {
                        Handheld.Vibrate();
                    }

                    this.NotAccesibleJump = null;
                    if (Window != null)
                    {
                        Window.entered = new bool[2];
                    }
                    GameManager.instance.gameIsRuning = false;

                    ChangeSpeed();
                    canGo = CanGoInFunction.none;

                    StopCoroutine(StayAndDelay());

                    if (_StayOnStreetCoroutine != null)
                    {
                        StopCoroutine(_StayOnStreetCoroutine);
                    }
                    StopCoroutine(this.SeePlayer());
                    StopCoroutine(this.ResetInChase());

                    this.destinationSpot = this.agent.destination;
                    this.agent.SetDestination(this.transform.position);
                    this.ChangeState(StateOfClown.inPoint);

                    GameManager.instance.EndGameGround();

                    AudioManager.instance.ChangeBackgroundSound("HELLO IT SFX Klovn hvatanje 1");
                    this.NotAccesible = null;
                    if (GameManager.instance.listenLastMessage)
                    {
                        GameManager.instance.RestartCounter++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers the area once and makes it current, marking the clown as on the road. Unless
    /// stunned, a chase or alarm state is redirected to the area's spot; a target already within
    /// 0.01 of it is left as is to avoid reissuing the same path.
    /// </summary>
    public void AddOnStreetNotAccesible(NotAccesible notAcc)
    {
        if (!notAccesibles.Contains(notAcc))
        {
            notAccesibles.Add(notAcc);
        }
        this.NotAccesible = notAcc;
        this.onRoad = true;
        if (this.clownLogicState != StateOfClown.inStunned)
        {
            switch (this.clownLogicState)
            {
                case StateOfClown.inChase:
                case StateOfClown.inAlarm:
                case StateOfClown.inChaseDontSee:
                    if (Vector3.Distance(targetPoint.transform.position, notAcc.mySpot.transform.position) > 0.01f)
                    {
                        canSetDestination = true;
                        SetDestination(notAcc.mySpot.transform);
                    }
                    break;
                default:
                    break;
            }
            animConnector.rotateHead = true;
        }
    }

    /// <summary>
    /// Removes the area. If others remain, the most recently added one becomes current; otherwise
    /// road mode, the current area and head rotation are cleared.
    /// </summary>
    public void RemoveOnStreetNotAccesible(NotAccesible notAcc)
    {
        if (notAccesibles.Contains(notAcc))
        {
            notAccesibles.Remove(notAcc);
        }

        if (notAccesibles.Count > 0)
        {
            this.NotAccesible = notAccesibles.Last();
        }
        else
        {
            this.onRoad = false;
            this.NotAccesible = null;
            animConnector.rotateHead = false;
        }
    }

    public Vector3 GetEyesPosition()
    {
        return eyes.position;
    }

    /// <summary>
    /// Turns NavMesh navigation on or off for the agent.
    /// </summary>
    public void EnableDisableAgent(bool flag)
    {
        agent.enabled = flag;
    }
}
