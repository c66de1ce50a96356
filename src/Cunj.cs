/*
 * When the player touches this object, it raises a sector alert for its room and plays a random
 * bowling sound. It fires once, until resetMe restores the parent's saved pose and re-enables the
 * collider.
 */
using UnityEngine;

public class Cunj : MonoBehaviour
{

    Vector3 defaultPosition;
    Quaternion defaultRotation;

    AudioSource aSource;
    public Room myRoom;
    //Start is called before the first frame update
    void Start()
    {
        // The parent's pose is captured here so resetMe can put it back after it moves.
        defaultPosition = transform.parent.position;
        defaultRotation = transform.parent.rotation;

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.LogWarning("Nema zvuka za rusenje cunjeva");
            GameManager.instance.MustComeAlertMe(GameManager.instance.GetSektorForRoom(myRoom), transform.parent.gameObject);

            // Disabling the collider keeps repeat contacts from raising more alerts.
            transform.GetComponent<BoxCollider>().enabled = false;


            string[] bowlingsSounds = { "bowling1", "bowling2" };
            AudioManager.instance.PlayEffect(bowlingsSounds[UnityEngine.Random.Range(0, bowlingsSounds.Length)], false);
        }
    }
    /// <summary>
    /// TO BE ABLE TO SETUP MORE THAN ONE TIMES
    /// </summary>
    void resetMe()
    {
        transform.parent.SetPositionAndRotation(defaultPosition, defaultRotation);

       

        transform.GetComponent<BoxCollider>().enabled = true;
    }

}
