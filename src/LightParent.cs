/*
 * Groups LightChild objects and deactivates itself once none of them is visible. canTurnOff
 * records that state, so SetStateFromAbove(false) only hides a group with no visible child.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightParent : MonoBehaviour
{
    List<LightChild> allLightUnderMe = new List<LightChild>();
    /// <summary>
    /// Starts true, so before any child reports, SetStateFromAbove(false) hides the group.
    /// </summary>
    public bool canTurnOff = true;
    
    void Start()
    {
              
    }

    public void AddMeAsChild(LightChild child)
    {
        if (allLightUnderMe == null)
        {
            allLightUnderMe = new List<LightChild>();
        }
        
        if (!allLightUnderMe.Contains(child))
        {
            allLightUnderMe.Add(child);
        }
    }

    public void ChangeChildLightState(LightChild child)
    {
        // Reapplies every child's visible flag, not just the one that changed. With no children,
        // allHidden stays true and the parent turns off.
        bool allHidden = true;

        for (int i = 0; i < allLightUnderMe.Count; i++)
        {
            allLightUnderMe[i].gameObject.SetActive(allLightUnderMe[i].visible);

            if (allLightUnderMe[i].visible) allHidden = false;            
        }

        canTurnOff = allHidden;

        if (canTurnOff) gameObject.SetActive(false);
    }

    public void SetChildrenStates()
    {
        for (int i = 0; i < allLightUnderMe.Count; i++)
        {
            allLightUnderMe[i].gameObject.SetActive(allLightUnderMe[i].visible);
        }
    }

    public void SetStateFromAbove(bool flag)
    {
        if (flag)
        {
            gameObject.SetActive(true);
        }
        else
        {
            if (canTurnOff) gameObject.SetActive(false);
        }
    }
}
