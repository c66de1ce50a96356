/*
 * The game's small enums and the bots' walking-sound delegate, kept together. Where an enum is
 * stored or read as an int, or taken from its default, the first value is the one that default
 * means: Hardnes.Normal (PlayerPrefs "Difficulty" 0), GameState.none (Constants.FROM_GAME),
 * StateOfClown.inPoint (new StateOfClown()), and none for CanGoInFunction, ClownAnimState and
 * DinoAnim. ClownAnimState and DinoAnim go to the Animator's "AnimState" integer as their int
 * values. PlayerPrefsData value names are PlayerPrefs keys.
 */

public delegate void ClownChangedWalkingSound(Ground ground);

public enum Room
{
    none,
    Zero_Kitchen,
    Zero_LivingRoom,
    Zero_Garadge,
    Zero_Toilet,
    Zero_Hallway,
    Zero_Room,
    One_RoomToys,
    One_RoomRoses,
    One_RoomParents,
    One_Toilet,
    One_Hallway,
    One_cabinet,
    Two_RoomHooks,
    Two_RoomMasks,
    Two_Hallway,
    Base_BoilerRoom,
    Base_Hallway,
    Outside_Garadge,
    Outside_OpositeGaradge,
    Outside_All
}

public enum Ground
{
    grass,
    stone,
    wood
}

public enum StateOfClown
{
    inPoint,
    inMove,
    inChase,
    inChaseDontSee,
    inAlarm,
    inDoor,
    inStunned
}

public enum ClownAnimState
{
    none,
    walk,
    run,
    idleWthroughWindow,
    openDoor,
    stairsUp,
    stairsDown,
    brooming,
    grabPlayer,
    stunnedStartFront,
    stunnedStartBack,
    stunnedStartStand,
    stunnedStopFront,
    stunnedStopBack,
    stunnedStopStand
}

public enum DinoAnim
{
    none,
    idle,
    walk,
    run,
    roar,
    bitte
}

public enum CanGoInFunction
{
    none,
    seePlayer,
    resetInChase,
    stayAndDelay,
    stayAndDelayStreet
}

public enum ClownSideCollides
{
    none,
    front,
    back,
    booth
}

public enum ItemType
{
    None,
    Throwable,
    Flashlight,
    Gun,
    RcController
}

public enum InteractableItemType
{
    Pickup,
    Toggle,
    Break,
    Hide,
    Show,
    Put,
    Boom,
    Crow,
    RCJoystick
}

public enum Hardnes
{
    Normal,
    Hard
}

public enum GameState
{
    none,
    inGame,
    fromGameTimer,
    fromFiveLives
}

public enum PlayerPrefsData
{
    SoundFX,
    lastPlayed
}

public enum InAppType
{
    Timer
}

public enum BotType
{
    Dino
}

public enum MovingObjectType
{
    Translation,
    Rotation
}

public enum StartingPosition
{
    topLeft,
    topRight
}

public enum TestCinematicHelperType
{
    Intro,
    Picture
}

public enum SteeringType
{
    WheelCollider,
    AutoPilot
}

public enum VehicleType
{
    Tractor
}

public enum AnimControlType
{
}
