using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class BotDino : MonoBehaviour, BotInterface
{
    public event ClownChangedWalkingSound onClownChangedWalkingSound;

    #region SEtup
    /// <summary>
    /// Represents the game object associated with the current BotDino instance.
    /// </summary>
    public GameObject MeGameObject
    {
        get;
        set;
    }

    /// <summary>
    /// Represents the transform component of the BotDino.
    /// </summary>
    public Transform MyTransform
    {
        get;
        set;
    }

    public GameObject BreakNearest
    {
        get;
        set;
    }

    public GameObject BreakNearestOld
    {
        get;
        set;
    }

    public InteractableItem Window
    {
        get;
        set;
    }

    public NotAccesible NotAccesible
    {
        get;
        set;
    }

    public NotAccesible NotAccesibleJump
    {
        get;
        set;
    }


    public Sektor CurrentSektor //current sektore iz bota
    {
        get;
        set;
    }

    /// <summary>
    /// Represents the current point index for the BotDino.
    /// </summary>
    public int CurrentPoint
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the current routine being executed by the bot.
    /// </summary>
    public Routine CurrentRoutine
    {
        get;
        set;
    }

    public ClownSideCollides SideCollides { get; set; }


    #region Drugi setup

    private Point destinationPoint;

    private Coroutine coroutine = null;
    private Coroutine _moveCoroutine = null;

    private Coroutine _StayOnStreetCoroutine = null;

    private List<NotAccesible> NotAccesibles = new List<NotAccesible>();


    public GameObject targetPoint;

    public NavMeshAgent agent;

    public int groundLevel;
    
    public Sektor[] mySektors = new Sektor[1]; // sektori u kojima se klovn moze pojaviti

    public Room[] mySectorKeys = new Room[] { };

    public Ground ground;

    public StateOfClown dinoState = new StateOfClown();
    
    private Vector3 destinationSpot = Vector3.zero;
    
    private Vector3 previousPosition = Vector3.zero;
    
    private CanGoInFunction _canGo;
    
    private Transform destinationTransform;
    
    public CanGoInFunction canGo
    {
        get { return _canGo; }
        set { _canGo = value; }
    }
    public Animator anim;
    
    private GameObject player;

    private int difficultyLevel = 1;

    private bool canSee = true;

    private bool isEnemyInWay;

    private bool isEnemyehind;

    [System.NonSerialized]
    public float lookWeight;
    
    public float lookSmoother = 3f;
    
    public Transform targetHead; // target u koji dino gleda
    public Transform eyes; //oci transform
    public float distancePlayer = 50f; // distanca u kojoj se aktivira chase za igracem

    public float defaultSpeed = 1.9f; //brzina agenta kada ide u move

    public float chaseSpeed = 2.3f; //brzina agenta kada gleda u igraca

    public Camera camForEnd; //kamera koja se aktivira kada igrac izgubi

    private float fov = 70f; //fov u igru za proveru igraca da li se nalazi

    private bool canSetDestination = true;


    #endregion
    #region Setup 

    /// <summary>
    /// Initializes the necessary components and performs initial set up for the BotDino.
    /// </summary>
    void Awake()
    {
        //Setup game object
        MeGameObject = gameObject;
        MyTransform = transform;

        //target
        targetPoint.transform.parent = null;

        //Agent
        agent = GetComponent<NavMeshAgent>();

        SetDifficulty();
        
        //Brzina
        ChangeSpeed();
        
        //Player
        player = GameManager.instance.player;

        targetHead = player.transform;

        //Sektori
        mySektors = GameManager.instance.GetMySektors(mySectorKeys);
        
        //Routine
        InitialRoutine();
        
        //Target
        StartCoroutine(ResetDestinationCoroutine()); //ako zapne, resetuj poziciju
    }

    /// <summary>
    /// Initializes the routine for the BotDino.
    /// Sets the current sektor to the first sektor and the current routine to the first routine of the current sektor.
    /// Sets the current point to 0.
    /// Moves the BotDino to the position of the first point in the routine.
    /// Rotates the BotDino to match the rotation of the first point in the routine.
    /// Changes the state of the BotDino to inPoint.
    /// Sets the animation of the BotDino to match the animation of the first point.
    /// Starts a coroutine to animate the BotDino exiting the point with the duration defined in the point.
    /// </summary>
    void InitialRoutine()
    {
        CurrentSektor = mySektors[0];
        CurrentRoutine = CurrentSektor.allRoutinesForSector[0];
        CurrentPoint = 0;
        MyTransform.position = CurrentRoutine.points[CurrentPoint].transform.position + Vector3.up;
        MyTransform.rotation = CurrentRoutine.points[CurrentPoint].transform.rotation;
        ChangeState(StateOfClown.inPoint);
        SetClownAnim("AnimState",CurrentRoutine.points[CurrentPoint].animationNameOnDino);
        _moveCoroutine = StartCoroutine(ExitPointAnimation(CurrentRoutine.points[CurrentPoint].duration));
    }

    /// <summary>
    /// Sets the speed of the dinosaur based on the current difficulty level.
    /// </summary>
    private void SetDifficulty()
    {
        switch (Constants.DIFFICULTY)
        {
            case Hardnes.Normal:
                defaultSpeed = 1.6f;
                chaseSpeed = 2.0f;
                break;
            case Hardnes.Hard:
                defaultSpeed = 1.9f;
                chaseSpeed = 2.3f;
                break;
        }
    }
    #endregion

    #region Drugi
    /// <summary>
    /// Represents the behavior of the Update method used for updating the BotDino class.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.gameIsRuning)
        {
            switch (dinoState)
            {
                case StateOfClown.inPoint:
                    float distToPlayer = Vector3.Distance(transform.position, player.transform.position);
                    if (distToPlayer < 1.5f && canSee)
                    {
                        StopClown();
                        return;
                    }

                    if (isEnemyInWay == false)
                    {
                        isEnemyInWay = true;
                        StartCoroutine(CheckIfPlayerInMyWay());
                    }

                    if (GameManager.instance.canViewBehind && isEnemyehind == false)
                    {
                        isEnemyehind = true;
                        StartCoroutine(CheckIfPlayerInBehind());
                    }

                    break;
                case StateOfClown.inMove:
                    float distToPoint = Vector3.Distance(transform.position, CurrentRoutine.points[CurrentPoint].transform.position);
                    if (CurrentRoutine.points[CurrentPoint].duration > 0)
                    {
                        if (distToPoint < 1.0f)
                        {
                            transform.rotation =
                                Quaternion.RotateTowards(transform.rotation, CurrentRoutine.points[CurrentPoint].transform.rotation, 200 * Time.deltaTime);

                            if (distToPoint < 0.3f)
                            {
                                EnteredPoint(CurrentPoint);
                            }
                        }
                    }
                    else
                    {
                        if (distToPoint < 1.5f)
                        {
                            transform.rotation =
                                Quaternion.RotateTowards(transform.rotation, CurrentRoutine.points[CurrentPoint].transform.rotation, 200 * Time.deltaTime);
                            if (distToPoint < 1.0f)
                            {
                                EnteredPoint(CurrentPoint);
                            }
                        }
                    }

                    if (canGo != CanGoInFunction.stayAndDelayStreet)
                    {
                        if (isEnemyInWay == false)
                        {
                            isEnemyInWay = true;
                            StartCoroutine(CheckIfPlayerInMyWay());
                        }

                        if (GameManager.instance.canViewBehind && isEnemyehind == false)
                        {
                            isEnemyehind = true;
                            StartCoroutine(CheckIfPlayerInBehind());
                        }
                    }

                    break;
                case StateOfClown.inChase:
                    if (Mathf.Abs(transform.position.y - player.transform.position.y) < 1.7f)
                    {
                        float distToPlayerInChase = Vector2.Distance(new Vector2(transform.position.x, transform.position.z),
                            new Vector2(player.transform.position.x, player.transform.position.z));
                        if (distToPlayerInChase < 1.2f && canSee)
                        {
                            StopClown();
                            return;
                        }

                        if (NotAccesible != null)
                        {
                            float distToNotAccess = Vector3.Distance(transform.position, NotAccesible.mySpot.transform.position);
                            if (distToNotAccess < 0.2f)
                            {
                                if (distToPlayerInChase < 1.7f && canSee)
                                {
                                    StopClown();
                                    return;
                                }

                                SetClownAnim("AnimState", DinoAnim.idle);
                            }
                        }
                        else if (Window != null)
                        {
                            float distToWindow = Vector3.Distance(transform.position, Window.GetBreakPos().transform.position);
                            if (distToWindow < 0.2f)
                            {
                                if (distToPlayerInChase < 1.7f && canSee)
                                {
                                    StopClown();
                                    return;
                                }

                                SetClownAnim("AnimState", DinoAnim.idle);
                            }
                        }
                    }

                    float distToPlayerInChaseTarget = Vector3.Distance(targetPoint.transform.position, transform.position);
                    if (distToPlayerInChaseTarget < 1.5f)
                    {
                        canSetDestination = true;
                        SetDestination(player.transform);
                    }

                    if (isEnemyInWay == false)
                    {
                        isEnemyInWay = true;
                        StartCoroutine(CheckIfPlayerInMyWay());
                    }

                    break;
                case StateOfClown.inDoor:
                    break;
                case StateOfClown.inAlarm:
                    break;
                case StateOfClown.inChaseDontSee:
                    float distToPlayerChaseDontSee = Vector3.Distance(transform.position, player.transform.position);
                    if (distToPlayerChaseDontSee < 1.2f && canSee)
                    {
                        StopClown();
                        return;
                    }

                    if (NotAccesible != null)
                    {
                        float distToNotAccess = Vector3.Distance(transform.position, NotAccesible.mySpot.transform.position);
                        if (distToNotAccess < 0.2f)
                        {
                            if (distToPlayerChaseDontSee < 1.7f && canSee)
                            {
                                StopClown();
                                return;
                            }

                            SetClownAnim("AnimState", DinoAnim.idle);
                        }
                    }
                    else if (Window != null)
                    {
                        float distToWindow = Vector3.Distance(transform.position, Window.GetBreakPos().transform.position);
                        
                        if (distToWindow < 0.2f)
                        {
                            if (distToPlayerChaseDontSee < 1.7f && canSee)
                            {
                                StopClown();
                                return;
                            }

                            SetClownAnim("AnimState", DinoAnim.idle);
                        }
                    }

                    float dist = Vector3.Distance(targetPoint.transform.position, transform.position);
                    if (dist < 1.5f)
                    {
                        ResetCanSetDestinationInChaseDontSee();
                    }

                    if (isEnemyInWay == false)
                    {
                        isEnemyInWay = true;
                        StartCoroutine(CheckIfPlayerInMyWay());
                    }

                    break;
                case StateOfClown.inStunned:
                    break;
            }
        }
    }

    /// <summary>
    /// Method to reset the destination to the same point.
    /// </summary>
    public void ResetSamePoint()
    {
        if (dinoState != StateOfClown.inPoint)
        {
            SetDestination(targetPoint.transform);
        }
    }
    /// <summary>
    /// Resets the destination periodically if the dinosaur is stuck, is not in a point and the target point position is not zero.
    /// </summary>
    /// <returns>An IEnumerator that controls the execution flow of the coroutine.</returns>
    IEnumerator ResetDestinationCoroutine()
    {
        while (true)
        {
            if (dinoState != StateOfClown.inPoint && targetPoint.transform.position != Vector3.zero)
            {
                if (previousPosition == transform.position)
                {
                    canSetDestination = true;
                    SetDestination(targetPoint.transform);
                    
                    yield return new WaitForSeconds(0.01f);
                    
                    bool needToRepath = false;
                    switch (dinoState)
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
                    }

                    if (needToRepath)
                    {
                        if (Mathf.Abs(agent.pathEndPosition.y - targetPoint.transform.position.y) > 1.0f)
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
    /// Sets the destination for the dinosaur based on the target position.
    /// </summary>
    /// <param name="transPos">The target position transform.</param>
    public void SetDestination(Transform transPos)
    {
        if (transPos.tag == "Player" && canSetDestination)
        {
            if (transPos.position.y > -2)
            {
                if (transPos.position.z > -10)
                {
                    SetClownAnim("AnimState", DinoAnim.idle);
                    return;
                }
            }

            if (transPos.position.y > -2)
            {
                if (transPos.position.z > -30)
                {
                    Vector3 playerRaycast = PlayerRaycastToGround();
                    if (playerRaycast != Vector3.zero)
                    {
                        targetPoint.transform.position = playerRaycast;
                        transPos = targetPoint.transform;
                    }
                    else
                    {
                        targetPoint.transform.position = new Vector3(transPos.position.x, transPos.position.y - 0.65f,
                            transPos.position.z);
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
                        targetPoint.transform.position = new Vector3(transPos.position.x, transPos.position.y - 0.65f,
                            transPos.position.z);
                        transPos = targetPoint.transform;
                    }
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
                    targetPoint.transform.position = new Vector3(transPos.position.x, transPos.position.y - 0.65f,
                        transPos.position.z);
                    transPos = targetPoint.transform;
                }
            }
        }

        destinationTransform = transPos;

        if (dinoState == StateOfClown.inChase || dinoState == StateOfClown.inChaseDontSee ||
            dinoState == StateOfClown.inAlarm)
        {
            if (canSetDestination && Vector3.Distance(agent.destination, player.transform.position) > 1.3f)
            {
                canSetDestination = false;
                targetPoint.transform.position = transPos.position;
                if (targetPoint.transform.position == Vector3.zero)
                {
                    Debug.Log("evo ga 0");
                }

                agent.SetDestination(transPos.position);
                StartCoroutine(CheckDestinationPoint());
                SetAnim();
            }
        }
        else if (canSetDestination && Vector3.Distance(agent.destination, transPos.position) > 1.3f)
        {
            if (targetPoint.transform.position == Vector3.zero)
            {
                Debug.Log("evo ga 0");
            }

            targetPoint.transform.position = transPos.position;
            agent.SetDestination(transPos.position);
            StartCoroutine(CheckDestinationPoint());
        }
    }

    /// Checks if the dinosaur needs to repath based on the destination point.
    /// @returns IEnumerator - the coroutine.
    private IEnumerator CheckDestinationPoint()
    {
        yield return new WaitForSeconds(2.0f);

        bool needToRepath = false;
        switch (dinoState)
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
        }

        if (needToRepath)
        {
            if (Mathf.Abs(agent.pathEndPosition.y - targetPoint.transform.position.y) > 1.0f)
            {
            }
        }
    }

    /// <summary>
    /// Resets the ability to set the destination and performs certain actions in the alarm state.
    /// </summary>
    private void ResetCanSetDestinationInAlarm()
    {
        if (canSee == false)
        {
            ChangeState(StateOfClown.inChaseDontSee);
            canSetDestination = true;
            targetPoint.transform.position = Vector3.zero;
            SetClownAnim("AnimState", DinoAnim.idle);
            StopCoroutine(StayAndDelay());
            canGo = CanGoInFunction.stayAndDelay;
            StartCoroutine(StayAndDelay());
            AudioManager.instance.PlayEffectFromFolder("Kad te trazi i stoji pored tebe");
        }
        else if (canSee)
        {
            ChangeState(StateOfClown.inChaseDontSee);
            canSetDestination = true;
            SetDestination(GameManager.instance.player.transform);
        }
    }

    /// Resets the ability to set the destination when the clown is in the move state.
    /// If the clown's canGo state is set to the default value and the player is not visible, the clown
    /// stops its move coroutine, sets its target point to zero, sets its animation to idle and starts a delay
    /// before continuing its routine. If the player is visible, the clown moves towards the player.
    private void ResetCanSetDestinationInMove()
    {
        if (canGo == CanGoInFunction.none)
        {
            if (canSee == false)
            {
                if (_moveCoroutine != null)
                {
                    StopCoroutine(_moveCoroutine);
                }
                
                canSetDestination = true;
                targetPoint.transform.position = Vector3.zero;
                SetClownAnim("AnimState", DinoAnim.idle);
                StopCoroutine(StayAndDelay());
                canGo = CanGoInFunction.stayAndDelay;
                StartCoroutine(StayAndDelay());
                AudioManager.instance.PlayEffectFromFolder("Kad te trazi i stoji pored tebe");
            }
            else if (canSee)
            {
                canSetDestination = true;
                SetDestination(GameManager.instance.player.transform);
            }
        }
    }

    /// <summary>
    /// Resets the CanSetDestination flag to allow the bot to set a new destination if the CanGo flag is not set to "none".
    /// </summary>
    private void ResetCanSetDestinationInChaseDontSee()
    {
        if (canGo != CanGoInFunction.none)
        {
            if (canSee == false)
            {
                canSetDestination = true;
                targetPoint.transform.position = Vector3.zero;
                SetClownAnim("AnimState", DinoAnim.idle);
                StopCoroutine(StayAndDelay());
                canGo = CanGoInFunction.stayAndDelay;
                StartCoroutine(StayAndDelay());
                AudioManager.instance.PlayEffectFromFolder("Kad te trazi i stoji pored tebe");
            }
            else if (canSee)
            {
                canSetDestination = true;
                SetDestination(GameManager.instance.player.transform);
            }
        }
    }

    /// <summary>
    /// Delays the InChaseDontSee state in the inAlarm state.
    /// </summary>
    private IEnumerator InAlarmPauseDelay()
    {
        yield return new WaitForSeconds(1.3f);
        Debug.LogError("InAlarmPauseDelay");
        ChangeState(StateOfClown.inChaseDontSee);
        canSetDestination = true;
        SetDestination(player.transform);
        SetAnim();
    }
    #endregion

    #region Points Entering & Exiting
    /// <summary>
    /// Handles the behavior when the dinosaur enters a point on its routine.
    /// </summary>
    /// <param name="pointPos">The index of the point that the dinosaur has entered.</param>
    public void EnteredPoint(int pointPos)
    {
        ChangeState(StateOfClown.inPoint);
        CurrentPoint = pointPos;
        if (CurrentRoutine.points[CurrentPoint].animationNameOnDino != DinoAnim.none)
        {
            SetClownAnim("AnimState",CurrentRoutine.points[CurrentPoint].animationNameOnDino);
        }
        else if (CurrentRoutine.points[CurrentPoint].duration > 0)
        {
            SetClownAnim("AnimState",DinoAnim.idle);
        }
        else
        {
            SetClownAnim("AnimState",DinoAnim.walk);
        }

        if (CurrentRoutine.points[CurrentPoint].animationNameOnDinoExit == DinoAnim.none)
        {
            if (!string.IsNullOrEmpty(CurrentRoutine.points[CurrentPoint].animationNameStart))
            {
                CurrentRoutine.points[CurrentPoint].AnimStart();
            }
            _moveCoroutine = StartCoroutine(NextPoint(CurrentRoutine.points[CurrentPoint].duration));
        }
        else
        {
            _moveCoroutine = StartCoroutine(ExitPointAnimation(CurrentRoutine.points[CurrentPoint].duration));
        }
    }

    /// <summary>
    /// Starts the animation for exiting the current point.
    /// </summary>
    /// <param name="duration">The duration of the animation in seconds.</param>
    /// <returns>An IEnumerator for the coroutine.</returns>
    IEnumerator ExitPointAnimation(float duration)
    {
        yield return new WaitForSeconds(duration);

        if (CurrentRoutine.points[CurrentPoint].animationNameOnDinoExit != DinoAnim.none)
        {
            SetClownAnim("AnimState",CurrentRoutine.points[CurrentPoint].animationNameOnDinoExit);
        }
        _moveCoroutine = StartCoroutine(NextPoint(1f));
    }
    #endregion

    #region SetOnWhereToGo
    /// <summary>
    /// Moves the dinosaur to the next point in its routine after a specified duration.
    /// </summary>
    /// <param name="duration">The duration in seconds to wait before moving to the next point.</param>
    public IEnumerator NextPoint(float duration)
    {
        yield return new WaitForSeconds(duration);

        if (CurrentRoutine.points.Length > CurrentPoint + 1)
        {
            CurrentPoint++;
            SetNextPointToGo();
        }
        else
        {
            SetRandomRoutine();
        }
    }

    /// <summary>
    /// Sets the next point to go for the dinosaur.
    /// </summary>
    public void SetNextPointToGo()
    {
        if (CurrentRoutine.points.Length > CurrentPoint)
        {
            if (dinoState != StateOfClown.inChase && dinoState != StateOfClown.inAlarm &&
                dinoState != StateOfClown.inChaseDontSee)
            {
                ChangeState(StateOfClown.inMove);
            }
            canSetDestination = true;
            SetDestination(CurrentRoutine.points[CurrentPoint].transform);
        }
        else
        {
            SetRandomRoutine();
        }
    }

    /// <summary>
    /// Sets a random routine for the dinosaur.
    /// </summary>
    public void SetRandomRoutine()
    {
        if (GameManager.instance.playerSector == Room.none)
        {
            CurrentSektor = mySektors[Random.Range(0, mySektors.Length)];
        }
        else if (GameManager.instance.playerSector == CurrentSektor.room)
        {
            var tempSektor = new List<Sektor>(mySektors);
            if (tempSektor.Count > 1)
            {
                tempSektor.Remove(tempSektor.FirstOrDefault(g => g.room == CurrentSektor.room));
            }
            CurrentSektor = tempSektor[Random.Range(0, tempSektor.Count)];
        }
        else
        {
            CurrentSektor = mySektors.FirstOrDefault(g => g.room == GameManager.instance.playerSector) ?? CurrentSektor;
        }
        InChaseRoutineCatch(CurrentSektor);
    }

    /// <summary>
    /// The InChaseRoutineCatch method is used to determine the next routine and point that the clown should move to.
    /// It picks a random routine of the provided currentSectorConn and finds the point of that routine closest to the clown.
    /// If the clown is already close to that point, it excludes the sector from the list of available sectors and selects
    /// a new random sector and routine starting from its first point. Otherwise it continues from the closest point.
    /// Finally, it calls the SetNextPointToGo method to start the clown's movement to the next point.
    /// </summary>
    /// <param name="currentSectorConn">The sector to pick a routine from</param>
    public void InChaseRoutineCatch(Sektor currentSectorConn)
    {
        if (currentSectorConn == null) //defaultna sektro dok se ne odradi update state
        {
            currentSectorConn = mySektors.FirstOrDefault(g => g.room == Room.Outside_All);
            CurrentSektor = currentSectorConn;
        }

        var currentSector = mySektors.FirstOrDefault(g => g == currentSectorConn);
        var routine = currentSector.allRoutinesForSector;
        var tempRoutine = routine[Random.Range(0, routine.Length)];
        var pointToReturn = 0;
        var dist = 100f;
        for (var i = 0; i < tempRoutine.points.Length; i++)
        {
            var pointDistance = Vector3.Distance(MyTransform.position, tempRoutine.points[i].transform.position);
            if (pointDistance < dist)
            {
                dist = pointDistance;
                pointToReturn = i;
            }
        }

        if (Vector3.Distance(MyTransform.position, tempRoutine.points[pointToReturn].transform.position) < 2f) //ako je dist manji od 2 promeni rutinu
        {
            var tempSektor = new List<Sektor>(mySektors);
            var toRemove = tempSektor.FirstOrDefault(g => g.room == currentSector.room);
            if (toRemove != null && tempSektor.Count > 1)
            {
                tempSektor.Remove(toRemove);
            }

            CurrentSektor = tempSektor[Random.Range(0, tempSektor.Count)];
            routine = CurrentSektor.allRoutinesForSector;
            tempRoutine = routine[Random.Range(0, routine.Length)];
            CurrentRoutine = tempRoutine;
            CurrentPoint = 0;
            SetNextPointToGo();
        }
        else
        {
            CurrentRoutine = tempRoutine;
            CurrentPoint = pointToReturn;
            SetNextPointToGo();
        }
    }
    #endregion

    #region SetAnimation
    /// <summary>
    /// Sets the animation of the clown.
    /// Not in editor if gameIsNotRuning so tanim ne prolazi kroz Update
    /// </summary>
    private void SetClownAnim(string nameOFAnim, DinoAnim DinoAnim)
    {
        if (GameManager.instance.gameIsRuning)
        {
            anim.SetInteger(nameOFAnim, (int)DinoAnim);
        }
    }

    private void SetClownMustAnim(string nameOFAnim, DinoAnim DinoAnim)
    {
        anim.SetInteger(nameOFAnim, (int)DinoAnim);
    }

    /// <summary>
    /// Sets the animation of the clown to "idle".
    /// This method is used to stop the clown's movement and show him in a waiting state.
    /// </summary>
    public void
        Wait() //za stavljanje u pauzu ili prekid animacije kad se stigne do odredjene tacke da ne bude u petlji i da se kreira efekat polako idem da se izgubim unsync sa zvukom
    {
        SetClownAnim("AnimState", DinoAnim.idle);
    }
    #endregion

    #region Raycasting
    /// <summary>
    /// Checks if the player is in the way of the clown.
    /// </summary>
    /// @returns IEnumerator
    /// @details If the player is seen in front of the clown within the chase distance, the state changes to "inChase"
    /// and the player becomes the destination. Otherwise a chasing clown switches to "inChaseDontSee",
    /// and a clown in "inChaseDontSee" keeps following the player while it can see.
    /// @see GetMeEnemyInFront, CheckIfPlayerInBehind
    private IEnumerator CheckIfPlayerInMyWay()
    {
        while (isEnemyInWay)
        {
            if (GetMeEnemyInFront() && Vector3.Distance(transform.position, player.transform.position) < distancePlayer)
            {
                ChangeState(StateOfClown.inChase);
                SetDestination(GameManager.instance.player.transform);
            }
            else if (dinoState == StateOfClown.inChase)
            {
                ChangeState(StateOfClown.inChaseDontSee);
            }
            else if (dinoState == StateOfClown.inChaseDontSee && canSee)
            {
                SetDestination(GameManager.instance.player.transform);
            }


            yield return new WaitForSeconds(0.02f);
            isEnemyInWay = false;
        }
    }

    /// <summary>
    /// Checks if the player is behind the cown and triggers appropriate actions based on the distance between the player and the cown.
    /// If the player is within a certain range, the cown changes its state to 'inChase' and sets its destination to the player's position.
    /// If the player is out of the range, the cown's state is changed to 'inChaseDontSee' and the destination is set based on the player's position.
    /// </summary>
    /// @return An IEnumerator that represents the coroutine. The coroutine performs a single check and then ends.
    private IEnumerator CheckIfPlayerInBehind()
    {
        while (isEnemyehind)
        {
            Vector3 dir = player.transform.position - eyes.position;
            if (RaycastToPlayer(eyes.position, dir, 3f) && Vector3.Distance(transform.position, player.transform.position) < distancePlayer)
            {
                ChangeState(StateOfClown.inChase);
                SetDestination(GameManager.instance.player.transform);
            }
            else
            {
                if (dinoState == StateOfClown.inChase)
                {
                    ChangeState(StateOfClown.inChaseDontSee);
                }

                if (dinoState == StateOfClown.inChaseDontSee)
                {
                    SetDestination(GameManager.instance.player.transform);
                }
            }

            yield return new WaitForSeconds(0.05f);
            isEnemyehind = false;
        }
    }

    /// <summary>
    /// Determines if the player is in front of the dinosaur.
    /// </summary>
    /// <returns>True if the player is in front of the dinosaur, false otherwise.</returns>
    public bool GetMeEnemyInFront()
    {
        Vector3 dir = player.transform.position - eyes.position;
        float angle = Vector3.Angle(player.transform.position - eyes.position, transform.forward);

        if (angle < fov)
        {
            return RaycastToPlayer(eyes.position, dir);
        }

        return false;
    }

    /// <summary>
    /// Uses a raycast to check if there is a line of sight to the player from a given point.
    /// </summary>
    /// <param name="from">The starting point of the raycast.</param>
    /// <param name="dir">The direction of the raycast.</param>
    /// <param name="maxDist">The maximum distance the raycast can travel.</param>
    /// <returns>True if there is a line of sight to the player, false otherwise.</returns>
    private bool RaycastToPlayer(Vector3 from, Vector3 dir, float maxDist = 50f)
    {
        if (canSee)
        {
            RaycastHit hit;
            var layerMask = 20;
            layerMask = ~layerMask;
            var ray = new Ray(from, dir);
            Debug.DrawLine(from,dir,Color.green);
            if (!Physics.Raycast(ray, out hit, maxDist, layerMask) || hit.transform.tag != "Player") return false;
            
            if (hit.point.y > -2)
            {
                if (hit.point.z > -10)
                {
                    return false;
                }
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Raycasts from the player's position to the ground and returns the hit position.
    /// </summary>
    /// <returns>The hit position of the raycast.</returns>
    private Vector3 PlayerRaycastToGround()
    {
        if (NotAccesible != null)
        {
            return NotAccesible.mySpot.transform.position;
        }

        if (Window == null)
        {
            RaycastHit hit;
            var layerMask = 20;
            layerMask = ~layerMask;
            var ray = new Ray(player.transform.position, -Vector3.up);
            Debug.DrawLine(player.transform.position,-Vector3.up,Color.green);
            Vector3 hitPoint = Vector3.zero;
            if (Physics.Raycast(ray, out hit, 6f, layerMask))
            {
                hitPoint = hit.point;
            }

            if (hitPoint == Vector3.zero)
            {
                hitPoint = new Vector3(player.transform.position.x, player.transform.position.y - 0.65f,
                    player.transform.position.z);
            }

            if (NavMesh.FindClosestEdge(hitPoint, out NavMeshHit close, NavMesh.AllAreas))
            {
                var distanceBetween = Vector2.Distance(new Vector2(close.position.x, close.position.z),
                    new Vector2(hitPoint.x, hitPoint.z));
                if (distanceBetween < 1.4f)
                {
                    return close.position;
                }

                return hitPoint;
            }
        }
        else
        {
            return Window.GetBreakPos().transform.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Draws a circle in the scene using Debug.DrawLine method.
    /// </summary>
    /// <param name="center">The center of the circle.</param>
    /// <param name="radius">The radius of the circle.</param>
    /// <param name="color">The color of the circle.</param>
    private void DrawCircle(Vector3 center, float radius, Color color)
    {
        var xOffset = center + new Vector3(radius, 0, 0);
        for (var i = 0; i < 30; i++)
        {
            var angle = (i + 1) / 30f * Mathf.PI * 2;
            var to = center + new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
            Debug.DrawLine(xOffset, to, color);
            xOffset = to;
        }
    }

    private float timedelay = 0;
    /// <summary>
    /// Triggers the SeePlayer action after a certain delay.
    /// </summary>
    IEnumerator SeePlayer()
    {
        timedelay = Time.timeSinceLevelLoad;
        var seePlayerDelay = 2f;
        yield return new WaitForSeconds(seePlayerDelay);

        if (Time.timeSinceLevelLoad - timedelay < seePlayerDelay)
        {
            yield return null;
        }
        else
        {
            if (canGo == CanGoInFunction.seePlayer)
            {
                if (canSee || (canSee == false && Vector3.Distance(transform.position, player.transform.position) >= 1.5f))
                {
                    Vector3 dir = player.transform.position - eyes.position;
                    if (RaycastToPlayer(eyes.position, dir) == false)
                    {
                        Debug.LogError("SeePlayer callResetinchase");
                        InChaseRoutineCatch(CurrentSektor);
                        SetRandomRoutine();
                        StopCoroutine(ResetInChase());
                        canGo = CanGoInFunction.resetInChase;
                        StartCoroutine(ResetInChase());
                        SetAnim();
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
                    StopCoroutine(ResetInChase());
                    canGo = CanGoInFunction.resetInChase;
                    StartCoroutine(ResetInChase());
                    SetAnim();
                }
            }
        }

    }

    private void HapticDelay()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.None);
    }
    /// Waits 7 seconds and, if no newer delay was started meanwhile, gives haptic feedback or vibrates.
    /// If the clown is still waiting in the "stayAndDelay" mode, it returns to its move state (or stops its
    /// pending coroutines when already moving), hides the blood screen and picks a new routine.
    private IEnumerator StayAndDelay()
    {
        timedelay = Time.timeSinceLevelLoad;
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
                Invoke(nameof(HapticDelay), 10);
            }
            else
            {
                Handheld.Vibrate();
            }


            if (canGo == CanGoInFunction.stayAndDelay)
            {
                if (dinoState != StateOfClown.inMove)
                {
                    ChangeState(StateOfClown.inMove);
                }
                else
                {
                    canGo = CanGoInFunction.none;
                    StopCoroutine(StayAndDelay());
                    if (_StayOnStreetCoroutine != null)
                    {
                        StopCoroutine(_StayOnStreetCoroutine);
                    }

                    StopCoroutine(SeePlayer());
                    StopCoroutine(ResetInChase());
                    StopCoroutine(CheckIfPlayerInMyWay());
                    StopCoroutine(CheckIfPlayerInBehind());
                }
                
                GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false); //stani ako igrac prodje pored njega

                InChaseRoutineCatch(CurrentSektor);
                SetRandomRoutine();
                ChangeSpeed();
                SetAnim();
            }
        }
    }

    /// Waits 17 seconds and, if no newer delay was started meanwhile, gives haptic feedback or vibrates.
    /// If the clown is still waiting in the "stayAndDelayStreet" mode, it returns to its move state for a short
    /// street delay (or stops its pending coroutines when already moving), hides the blood screen and continues a routine.
    private IEnumerator StayAndDelayStreet()
    {
        timedelay = Time.timeSinceLevelLoad;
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
                Invoke(nameof(HapticDelay), 10);
            }
            else
            {
                Handheld.Vibrate();
            }


            if (canGo == CanGoInFunction.stayAndDelayStreet)
            {
                if (dinoState != StateOfClown.inMove)
                {
                    ChangeState(StateOfClown.inMove);
                    canGo = CanGoInFunction.stayAndDelayStreet;
                    StopCoroutine(StreetDelayOff());
                    StartCoroutine(StreetDelayOff());
                }
                else
                {
                    canGo = CanGoInFunction.none;
                    StopCoroutine(StayAndDelay());
                    if (_StayOnStreetCoroutine != null)
                    {
                        StopCoroutine(_StayOnStreetCoroutine);
                    }

                    StopCoroutine(SeePlayer());
                    StopCoroutine(ResetInChase());
                    StopCoroutine(CheckIfPlayerInMyWay());
                    StopCoroutine(CheckIfPlayerInBehind());
                }
                
                GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false); //stani ako igrac prodje pored njega

                InChaseRoutineCatch(CurrentSektor);
                ChangeSpeed();
                SetAnim();
            }
        }
    }

    /// <summary>
    /// Stops the counter that makes the clown stay on the street.
    /// </summary>
    private IEnumerator StreetDelayOff()
    {
        yield return new WaitForSeconds(4f);
        canGo = CanGoInFunction.none;
    }

    /// <summary>
    /// Sets the animation based on the clown's state.
    /// </summary>
    private void SetAnim()
    {
        if (Vector3.Distance(agent.destination, transform.position) > 0.2f)
        {
            if (dinoState != StateOfClown.inChase && dinoState != StateOfClown.inAlarm && dinoState != StateOfClown.inChaseDontSee)
            {
                SetClownAnim("AnimState", DinoAnim.walk);
            }
            else
            {
                SetClownAnim("AnimState", DinoAnim.run);
            }
        }
        else
        {
            SetClownAnim("AnimState",DinoAnim.idle);
        }
    }

    /// <summary>
    /// Coroutine method that, after a certain amount of time, returns the clown from the chase to the "inMove" state.
    /// </summary>
    private IEnumerator ResetInChase()
    {
        timedelay = Time.timeSinceLevelLoad;
        yield return new WaitForSeconds(14f);

        if (Time.timeSinceLevelLoad - timedelay < 14f)
        {
            Debug.LogError("ResetInChase return");
            yield return null;
        }
        else
        {
            Debug.LogError("ResetInChase don't return");
            if (canGo == CanGoInFunction.resetInChase)
            {
                if (canSee || (canSee == false && Vector3.Distance(transform.position, player.transform.position) >= 1.5f))
                {
                    Vector3 dir = player.transform.position - eyes.position;
                    if (RaycastToPlayer(eyes.position, dir) == false)
                    {
                        Debug.LogError("ResetInChase inmove");
                        GameManager.instance.guiManager.imgBloodScreen.gameObject.SetActive(false);
                        ChangeState(StateOfClown.inMove);
                        InChaseRoutineCatch(CurrentSektor);
                        SetRandomRoutine();
                        ChangeSpeed();
                        SetAnim();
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
                    InChaseRoutineCatch(CurrentSektor);
                    SetRandomRoutine();
                    ChangeSpeed();
                    SetAnim();
                }
            }
        }
    }
    #endregion


    #region Door
    /// Stops the clown at the door, plays the roar animation and then continues moving.
    /// @param conn The connector associated with the door.
    public void StopAndOpenDoor(Connector conn)
    {
        agent.SetDestination(transform.position);
        SetClownAnim("AnimState", DinoAnim.roar);
        StopCoroutine(DoorContinue());
        StartCoroutine(DoorContinue());
    }

    /// <summary>
    /// This method controls the coroutine for opening the door and continuing the clown's movement.
    /// </summary>
    public IEnumerator DoorContinue()
    {
        yield return new WaitForSeconds(0.035f);
        agent.SetDestination(targetPoint.transform.position);
        SetAnim();
    }
    #endregion

    #region ChangeState
    /// <summary>
    /// Allows setting a new destination unless the clown only switches between chase states.
    /// </summary>
    /// <param name="clownState">The new state of the clown.</param>
    private void CheckSetDest(StateOfClown clownState)
    {
        if ((dinoState == StateOfClown.inChase && clownState == StateOfClown.inChaseDontSee) ||
            (dinoState == StateOfClown.inChaseDontSee && clownState == StateOfClown.inChase))
        {
            return;
        }

        canSetDestination = true;
    }

    /// <summary>
    /// Changes the state of the clown.
    /// </summary>
    /// <param name="clownState">The new state of the clown.</param>
    private void ChangeState(StateOfClown clownState)
    {
        if (dinoState == clownState)
        {
            return;
        }

        CheckSetDest(clownState);
        dinoState = clownState;
        canGo = CanGoInFunction.none;
        StopCoroutine(StayAndDelay());
        if (_StayOnStreetCoroutine != null)
        {
            StopCoroutine(_StayOnStreetCoroutine);
        }

        StopCoroutine(SeePlayer());
        StopCoroutine(ResetInChase());
        StopCoroutine(CheckIfPlayerInMyWay());
        StopCoroutine(CheckIfPlayerInBehind());
        switch (dinoState)
        {
            case StateOfClown.inChase:
                agent.speed = chaseSpeed;
                SetClownAnim("AnimState", DinoAnim.run);
                AudioManager.instance.PlayEffectFromFolder("Kada trci za tobom, pored koraka");
                break;
            case StateOfClown.inChaseDontSee:
                agent.speed = chaseSpeed;
                SetClownAnim("AnimState", DinoAnim.run);

                canGo = CanGoInFunction.seePlayer;
                StartCoroutine(SeePlayer());
                AudioManager.instance.PlayEffectFromFolder("Kada trci za tobom, pored koraka");
                break;
            case StateOfClown.inPoint:
                break;
            case StateOfClown.inMove:
                break;
            case StateOfClown.inDoor:
                break;
            case StateOfClown.inStunned:
                break;
        }
    }
    #endregion

    #region ItemCatch
    /// <summary>
    /// Handles the logic for when the bot is hit by a throwable item.
    /// </summary>
    public void HitByThrowable()
    {
        AudioManager.instance.PlayEffect("Udarac u klovna",false);
        targetPoint.transform.position = transform.position;
        agent.SetDestination(transform.position);
        ChangeState(StateOfClown.inStunned);
    }
    #endregion

    #region GameOver
    /// <summary>
    /// Stops the clown from performing any further actions.
    /// This method is called when the clown catches the player and the clown needs to come to an immediate stop.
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

            camForEnd.gameObject.SetActive(true);
            
            if (Window != null)
            {
                Window.entered = new bool[] { false, false };
            }

            GameManager.instance.GotYouOnPlayer(true);
            GameManager.instance.gameIsRuning = false;
            transform.LookAt(GameManager.instance.player.transform);
            transform.rotation = new Quaternion(0,transform.rotation.y,0, transform.rotation.w);
            ChangeSpeed();
            canGo = CanGoInFunction.none;
            StopCoroutine(StayAndDelay());

            if (_StayOnStreetCoroutine != null)
            {
                StopCoroutine(_StayOnStreetCoroutine);
            }

            StopCoroutine(SeePlayer());
            StopCoroutine(ResetInChase());
            destinationSpot = agent.destination;
            agent.SetDestination(transform.position);
            ChangeState(StateOfClown.inPoint);
            SetClownMustAnim("AnimState",DinoAnim.bitte);
            GameManager.instance.StartGameOverEffect();
            if (GameManager.instance.leftLives > 0)
            {
                AudioManager.instance.PlayEffectFromFolder("Kad te uhvati klovn");
            }
            else
            {
                AudioManager.instance.PlayEffect("YouAreDead04",false);
            }

            AudioManager.instance.ChangeBackgroundSound("HELLO IT SFX Klovn hvatanje 1");
            NotAccesible = null;
            if (GameManager.instance.listenLastMessage)
            {
                GameManager.instance.RestartCounter += 1;
            }
        }
    }

    /// <summary>
    /// Resets the bot, preparing it for another game round.
    /// </summary>
    public void ResetMe()
    {
        if (agent == null)
        {
           Debug.LogError("agent = null");
        }

        HapticDelay();
        ChangeSpeed();
        GameManager.instance.gameIsRuning = true;
        StopCoroutine(GameManager.instance.ShootRayCast());
        StartCoroutine(GameManager.instance.ShootRayCast());
        GameManager.instance.GotYouOnPlayer(false);
        AudioManager.instance.ChangeBackgroundSound("HELLO IT Level theme (outdoors)");
        InChaseRoutineCatch(CurrentSektor);
        SetRandomRoutine();
        SetClownAnim("AnimState",DinoAnim.walk);
        camForEnd.gameObject.SetActive(false);
        agent.enabled = true;
    }
    #endregion

    #region PlayerMoveToAnotherSector
    /// <summary>
    /// Handles the event when the player enters a sector.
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
    /// Forces the clown bot to follow the player after a delay.
    /// </summary>
    private IEnumerator ForceClownToFollowPlayer()
    {
        yield return new WaitForSeconds(2.0f);
        Debug.LogError("SetRandomRoutine();");
        switch (dinoState)
        {
            case StateOfClown.inPoint:
                SetRandomRoutine();
                break;
            case StateOfClown.inMove:
                SetRandomRoutine();
                break;
            case StateOfClown.inChase:
                break;
            case StateOfClown.inDoor:
                SetRandomRoutine();
                break;
            case StateOfClown.inAlarm:
                break;
            case StateOfClown.inChaseDontSee:
                break;
        }
    }

    /// <summary>
    /// Called when the clown enters a new sector; no state currently needs any handling.
    /// </summary>
    /// <param name="cSector">The new sector that the clown has entered.</param>
    public void ChangeClownSector(Room cSector)
    {
        switch (dinoState)
        {
            case StateOfClown.inPoint:
                break;
            case StateOfClown.inMove:
                break;
            case StateOfClown.inChase:
                break;
            case StateOfClown.inDoor:
                break;
            case StateOfClown.inAlarm:
                break;
            case StateOfClown.inChaseDontSee:
                break;
        }
    }
    #endregion

    #region Change speed
    /// <summary>
    /// Changes the speed of the clown based on its current state.
    /// If the clown's state is inPoint or inMove, the clown's speed is set to the default speed,
    /// otherwise it is set to the chase speed.
    /// </summary>
    private void ChangeSpeed()
    {
        if (dinoState == StateOfClown.inMove || dinoState == StateOfClown.inPoint)
        {
            agent.speed = defaultSpeed;
        }
        else
        {
            agent.speed = chaseSpeed;
        }
    }
    #endregion

    #region HideAndUnHide
    /// <summary>
    /// Updates whether the clown can see the player when the player hides or unhides.
    /// </summary>
    public void HideUnhide(bool hide)
    {
        canSee = !hide;
        StopCoroutine(SeePlayer());
        StopCoroutine(ResetInChase());
        if ((dinoState != StateOfClown.inMove))
        {
            Vector3 playerRaycast = PlayerRaycastToGround();
            if (playerRaycast != Vector3.zero)
            {
                targetPoint.transform.position = playerRaycast;
            }
            else
            {
                targetPoint.transform.position = new Vector3(player.transform.position.x,
                    player.transform.position.y - 0.65f, player.transform.position.z);
            }
        }

        if (hide && dinoState == StateOfClown.inChase)
        {
            canSee = true;
            GameManager.instance.bot.PlayerEnteredSector();
        }
    }
    #endregion

    #region Change Sound
    /// <summary>
    /// Changes the sound of the clown when entering a new ground element.
    /// </summary>
    /// <param name="grnd">The new ground element.</param>
    public void ChangeSoundEnter(Ground grnd)
    {
        if (grnd != ground)
            {
                ground = grnd;
                onClownChangedWalkingSound?.Invoke(ground);
            }
    }
    
    /// <summary>
    /// Changes the sound of the clown when exiting a certain ground type.
    /// </summary>
    /// <param name="grnd">The ground type that the clown is exiting.</param>
    public void ChangeSoundExit(Ground grnd)
    {
        ground = grnd;
        onClownChangedWalkingSound?.Invoke(ground);
    }
    #endregion

    #region Death
    /// <summary>
    /// Handles the behavior when the bot hits the ground and dies.
    /// </summary>
    public void GroundDeath()
    {
        if (NotAccesibleJump != null && NotAccesibleJump.jumpDeath && GameManager.instance.gameIsRuning)
        {
            
            if (iOSHapticFeedback.Instance.IsSupported())
            {
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
            }
            else
            {
                Handheld.Vibrate();
            }
            NotAccesibleJump = null;
            if (Window != null)
            {
                Window.entered = new bool[] { false, false };
            }

            GameManager.instance.gameIsRuning = false;
            ChangeSpeed();
            canGo = CanGoInFunction.none;
            StopCoroutine(StayAndDelay());
            
            if (_StayOnStreetCoroutine != null)
            {
                StopCoroutine(_StayOnStreetCoroutine);
            }

            StopCoroutine(SeePlayer());
            StopCoroutine(ResetInChase());

            destinationSpot = agent.destination;
            agent.SetDestination(transform.position);
            ChangeState(StateOfClown.inPoint);
            GameManager.instance.EndGameGround();
            AudioManager.instance.ChangeBackgroundSound("HELLO IT SFX Klovn hvatanje 1");
            NotAccesible = null;
            if (GameManager.instance.listenLastMessage)
            {
                GameManager.instance.RestartCounter += 1;
            }
        }
    }
    #endregion

    #region OnStreetNotAccesible

    public void AddOnStreetNotAccesible(NotAccesible notAcc)
    {
        if (!NotAccesibles.Contains(notAcc))
        {
            NotAccesibles.Add(notAcc);
        }

        NotAccesible = notAcc;
        if (dinoState != StateOfClown.inStunned)
        {
            switch (dinoState)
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
            }
        }
    }

    /// <summary>
    /// Removes an NotAccesible object from the list of NotAccesibles and updates the NotAccesible property.
    /// </summary>
    /// <param name="notAcc">The NotAccesible object to be removed.</param>
    public void RemoveOnStreetNotAccesible(NotAccesible notAcc)
    {
        if (NotAccesibles.Contains(notAcc))
        {
            NotAccesibles.Remove(notAcc);
        }

        if (NotAccesibles.Count > 0)
        {
            NotAccesible = NotAccesibles.Last();
        }
        else
        {
            NotAccesible = null;
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// Gets the position of the eyes.
    /// Used on Raycast to make a start point for checking line of sight
    /// </summary>
    /// <returns>The position of the eyes as a Vector3.</returns>
    public Vector3 GetEyesPosition()
    {
        return eyes.position;
    }

    public void EnableDisableAgent(bool flag)
    {
        agent.enabled = flag;
    }
    #endregion
    #endregion
}
