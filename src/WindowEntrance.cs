/*
 * Trigger on a child of a window object. When the player enters, it records which side was entered
 * in the parent's entered array, with index 0 for inside and 1 for anything else. It then tells
 * GameManager about the environment. On exit, it hands the side back to the parent only for
 * windows of the Break type.
 */
using UnityEngine;

public class WindowEntrance : MonoBehaviour
{
    public Enviroment environment;
    InteractableItem myWindow;
    // Start is called before the first frame update
    void Start()
    {
        myWindow = transform.parent.GetComponent<InteractableItem>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Enter checks the collider's own tag, while exit checks the root tag.
        if (other.transform.tag == "Player")
        {
            if (myWindow != null)
            {
                if (environment == Enviroment.inside)
                {
                    myWindow.entered[0] = true;
                }
                else
                {
                    myWindow.entered[1] = true;
                }
                
            }
            // Runs even when the parent has no InteractableItem.
            GameManager.instance.ChangeEnviromentWindow(environment);
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Player" && myWindow != null && myWindow.interactableItemType == InteractableItemType.Break)
        {
           myWindow.MyChildTriggerExit(environment);
        }
    }

}
