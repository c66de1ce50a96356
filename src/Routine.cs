/*
 * Groups a room, a time cap and its ordered Point steps.
 */
using UnityEngine;           

public class Routine : MonoBehaviour
{
    public Room myRoom;
    public float maximumDuration = 12;
    public Point[] points;
}
