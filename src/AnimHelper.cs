/*
 * Lets a child object reach scripts on its root: ChangeAnimBear switches a LittleBear on the root
 * to its die state, if there is one.
 */
using UnityEngine;
using UnityEngine.AI;

public class AnimHelper : MonoBehaviour {
    BotClown clown;

    // Use this for initialization
    void Start () {
        clown = transform.root.GetComponent<BotClown>();
    }

    public void Unlock() {
    }

    public void ChangeAnimBear() {
        LittleBear littleBear = transform.root.GetComponent<LittleBear>();

        if (littleBear != null)
            littleBear.ChangeAnimStateToDie();
    }
}
