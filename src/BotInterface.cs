/*
 * What GameManager and the level's scripts ask of the bot that hunts the player, the clown
 * (BotClown) or a dino (BotDino): its place in the routines and sectors, the spots it must reach
 * (windows, breakable things, places it cannot walk to), the collisions at its sides, its walking
 * sound, and the calls that move, hide, stun, reset or kill it.
 */
using UnityEngine;

public interface BotInterface
{
    event ClownChangedWalkingSound onClownChangedWalkingSound;

    GameObject MeGameObject { get; set; }
    Transform MyTransform { get; set; }
    GameObject BreakNearest { get; set; }
    GameObject BreakNearestOld { get; set; }
    InteractableItem Window { get; set; }
    NotAccesible NotAccesible { get; set; }
    NotAccesible NotAccesibleJump { get; set; }
    Sektor CurrentSektor { get; set; }
    int CurrentPoint { get; set; }
    Routine CurrentRoutine { get; set; }
    ClownSideCollides SideCollides { get; set; }

    void PlayerEnteredSector();
    void StopAndOpenDoor(Connector conn);
    void HideUnhide(bool hide);
    void EnteredPoint(int pointPos);
    void SetNextPointToGo();
    void EnableDisableAgent(bool flag);
    Vector3 GetEyesPosition();
    void ResetMe();
    void GroundDeath();
    void AddOnStreetNotAccesible(NotAccesible notAcc);
    void RemoveOnStreetNotAccesible(NotAccesible notAcc);
    void HitByThrowable();
}
