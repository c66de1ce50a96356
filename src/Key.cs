/*
 * On touching a collider with a Lock, prints whether that lock's LockValue equals KeyValue;
 * nothing is unlocked.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    public int KeyValue;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Lock>())
        {
            if (other.GetComponent<Lock>().LockValue == KeyValue)
                print("Unlock");
            else
                print("Wrong KEY");
        }
    }
}
