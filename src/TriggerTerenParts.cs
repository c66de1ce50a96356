/*
 * Acts when the player leaves this middle zone, using the flags set by the TrigerOne and
 * TriggerTwo child zones. Leaving while inside only zone one turns partsOffInts off and partsInts
 * on through AllModels, or, for a music trigger, plays trigger1Music. Leaving while inside only
 * zone two does the reverse, or plays trigger2Music. Leaving while in both zones or in neither
 * changes nothing.
 */
using UnityEngine;

public class TriggerTerenParts : MonoBehaviour {

    [Header("music trigger")]
    public bool isMusicTrigger;
    public string trigger1Music;
    public bool isTrigger1Folder;
    public string trigger2Music;
    public bool isTrigger2Folder;

    public bool trigerOneEnter;
    public bool trigerTwoEnter;
    /// <summary>
    /// Tracks whether the player is inside this collider, but nothing shown here reads it.
    /// </summary>
    public bool trigerterenParts;

    public int[] defaultPartsOffInts;
    [Header("Turn On in trigger direction,Turn off in oposit")]
    [Tooltip("LOCAL TREBA POSTAVITI! Turn On in trigger direction,Turn off in oposit")]
    public int[] partsInts;
    [Header("Turn On in oposit direction, Turn off in direction")]
    [Tooltip("LOCAL TREBA POSTAVITI!Turn On in oposit direction, Turn off in direction")]
    public int[] partsOffInts;
    
    void Start () {

        // Default parts are hidden once at start, and only for level-part triggers.
        if(!isMusicTrigger && defaultPartsOffInts.Length>0)     
             GameManager.instance.allModels.DefaultOff(defaultPartsOffInts);
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            trigerterenParts = true;

            
           
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            trigerterenParts = false;

            // The zones must overlap this collider so the child flag is already set when this exit
            // fires. For example, walking from zone two's side into zone one gives one=true,
            // two=false, which lands here.
            if (trigerOneEnter == true && trigerTwoEnter == false)
            {

                if (!isMusicTrigger)
                {
                    if (partsOffInts != null)
                        GameManager.instance.allModels.TerenOffParts(partsOffInts);
                    if(partsInts != null)
                        GameManager.instance.allModels.TerenOnParts(partsInts);
                } 
                else
                {
                    // The folder flag chooses between PlayBackgroundFromFolder and
                    // ChangeBackgroundSound for the same name.
                    if(isTrigger1Folder)
                        AudioManager.instance.PlayBackgroundFromFolder(trigger1Music);
                    else
                        AudioManager.instance.ChangeBackgroundSound(trigger1Music);
                        


                }

            }

            // The mirror case: the player left toward zone two, so the lists swap roles.
            if (trigerOneEnter == false && trigerTwoEnter == true)
            {

                if (!isMusicTrigger)
                {
                    if (partsInts != null)
                        GameManager.instance.allModels.TerenOffParts(partsInts);
                    if (partsOffInts != null)
                        GameManager.instance.allModels.TerenOnParts(partsOffInts);
                }
                    
                else
                {
                    if(isTrigger2Folder)
                        AudioManager.instance.PlayBackgroundFromFolder(trigger2Music);
                    else
                        AudioManager.instance.ChangeBackgroundSound(trigger2Music);
                }
                   
            }

        }
    }

}
