/*
 * Moves a bulb between this fixture and the player's arm and keeps GameManager's collected items
 * and item in use in step. PutInHand parents the bulb to the arm, flips the arm 180 degrees and
 * marks the fixture empty. PutInOperation undoes the flip, parents the bulb back to this object
 * and starts the screw-in animation. BulbMounted returns to 1 only when Mounted is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulbChanging : MonoBehaviour
{
    public Transform Bulb;
    /// <summary>
    /// 1 while a bulb sits in the fixture and 0 once PutInHand has taken it; PutInOperation does
    /// not set it back.
    /// </summary>
    public int BulbMounted = 1;

    public void MountBulb()
    {
        GetComponent<Animation>().Play("ScreewBulb");
    }

    public void UnmountBulb()
    {

        GetComponent<Animation>().Play("UnscrewBulb");
    }

    /// <summary>
    /// The collider is disabled while the bulb is held. The arm turns 180 degrees here, and
    /// PutInOperation turns it back by -180, so these calls must alternate.
    /// </summary>
    public void PutInHand()
    {
        
        Bulb.GetComponent<CapsuleCollider>().enabled = false;
        Bulb.SetParent(GameManager.instance.player.GetComponent<PlayerHelper>().Arm, false);
        GameManager.instance.player.GetComponent<PlayerHelper>().Arm.Rotate(new Vector3(0, 0, 180));
        Bulb.localScale = new Vector3(0.3f,0.3f,0.3f);
        GameManager.instance.CollectedItems.Add(Bulb.gameObject);
        // Any item already in use is moved to the world origin and released before the bulb takes
        // its place.
        if (GameManager.instance.ItemInUse != null)
        {
            GameManager.instance.ItemInUse.transform.position = Vector3.zero;
            GameManager.instance.ItemInUse = null;
        }
        // The bulb was just added to the end of the list, so this makes the bulb the item in use.
        GameManager.instance.ItemInUse = GameManager.instance.CollectedItems[GameManager.instance.CollectedItems.Count - 1];
        BulbMounted = 0;
    }

    /// <summary>
    /// A null bulb is stored in Bulb and the method returns without changing anything else.
    /// </summary>
    public void PutInOperation(Transform bulb)
    {
        Bulb = bulb;
        if(Bulb == null)
        {
            return;
        }
        Bulb.SetPositionAndRotation(GameManager.instance.player.GetComponent<PlayerHelper>().Arm.position, Quaternion.identity);
        Bulb.SetParent(transform, false);
        GameManager.instance.player.GetComponent<PlayerHelper>().Arm.Rotate(new Vector3(0, 0, -180));
        Bulb.localScale = new Vector3(0.43f, 0.43f, 0.43f);
        // Undoes PutInHand's bookkeeping: the bulb leaves the collected list, the player holds
        // nothing, and the collider turns back on so the bulb can be interacted with again.
        GameManager.instance.CollectedItems.Remove(Bulb.gameObject);
        GameManager.instance.ItemInUse = null;
        Bulb.GetComponent<CapsuleCollider>().enabled = true;

        MountBulb();
    }

    /// <summary>
    /// The only place that sets BulbMounted back to 1.
    /// </summary>
    public void Mounted()
    {
        BulbMounted = 1;
    }
}
