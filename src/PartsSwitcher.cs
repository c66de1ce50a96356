/*
 * When the player enters this trigger, activates PartsON and deactivates PartsOFF, and tells the
 * matching LightParent arrays to switch on or off.
 */
using UnityEngine;

public class PartsSwitcher : MonoBehaviour
{
    public GameObject[] PartsON;
    public GameObject[] PartsOFF;

    public LightParent[] lParentsOff = new LightParent[0];
    public LightParent[] lParentsON = new LightParent[0];

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player") {
            // lParentsON is processed only when PartsON has entries; the same holds for the off
            // arrays.
            if (PartsON.Length > 0) {
                foreach (GameObject obj in PartsON) {
                    obj.SetActive(true);
                }

                for (int i = 0; i < lParentsON.Length; i++)
                    lParentsON[i].SetStateFromAbove(true);
            }

            if (PartsOFF.Length > 0) {
                foreach (GameObject obj in PartsOFF) {
                    obj.SetActive(false);
                }

                for (int i = 0; i < lParentsOff.Length; i++)
                    lParentsOff[i].SetStateFromAbove(false);
            }
        }
    }
}
