/*
 * A light under a LightParent. It registers with that parent on Start, and TurnThisLight, only
 * when the state actually changes, toggles its GameObject and has the parent re-evaluate.
 */
using UnityEngine;

public class LightChild : MonoBehaviour
{
    LightParent lParent;

    public bool visible = false;

    void Start()
    {
        lParent = transform.parent.GetComponent<LightParent>();

        if (lParent != null)
        {
            lParent.AddMeAsChild(this);
        }
    }

    public void TurnThisLight(bool onOrNot)
    {
        if(visible != onOrNot)
        {
            visible = onOrNot;
            gameObject.SetActive(visible);
            if (lParent != null)
            {
                lParent.ChangeChildLightState(this);
            }
        }
    }
}
