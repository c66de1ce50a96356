/*
 * Trigger handler that tests colliders entering it for the Player tag.
 */
using UnityEngine;

public class DinoStart : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
        }
    }

   
}
