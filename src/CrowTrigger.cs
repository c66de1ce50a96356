/*
 * Child trigger that restarts the parent Crow's alarm countdown whenever an object tagged Player
 * enters.
 */
using UnityEngine;

public class CrowTrigger : MonoBehaviour
{
    private Crow crow;

	void Awake ()
    {
        crow = transform.parent.GetComponent<Crow>();
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            crow.StartStopDelayAlarm();
        }
    }
}
