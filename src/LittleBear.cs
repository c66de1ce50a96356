/*
 * The bear at the root of a "Bear" object. A dart from the bear gun sets its Animator's "Die" bool
 * through ChangeAnimState; the Animator sits on the bear or on a child, beside the AnimHelper that
 * receives the die clip's event. That event calls ChangeAnimStateToDie, which keeps "Die" set and
 * stops the Animator, so the bear stays asleep in the clip's last pose.
 */
using UnityEngine;

public class LittleBear : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    public void ChangeAnimState(string name, bool state)
    {
        anim.SetBool(name, state);
    }

    public void ChangeAnimStateToDie()
    {
        anim.SetBool("Die", true);
        anim.enabled = false;
    }
}
