/*
 * A lock that a Key opens: Key compares its KeyValue with LockValue when it enters this object's
 * trigger.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
    public int LockValue;
}
