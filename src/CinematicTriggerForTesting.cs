/*
 * When the player enters this trigger with the Intro type, it plays the intro through the
 * CinematicTrigger that GameManager holds.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CinematicTriggerForTesting : MonoBehaviour
{
    //Inspector stuff:
    public TestCinematicHelperType testCinematicHelperType;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            switch (testCinematicHelperType)
            {
                case TestCinematicHelperType.Intro:
                    GameManager.instance.cinematicTrigger.cinematicName = "Intro";
                    GameManager.instance.cinematicTrigger.PlayCinematic();
                    BoxCollider bc = GetComponent<BoxCollider>();
                    // Making the collider solid stops further trigger entries, so the cutscene
                    // starts only once.
                    bc.isTrigger = false;
                    break;
                case TestCinematicHelperType.Picture:
         
                    break;
            }
        }
    }
}
