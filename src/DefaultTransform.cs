/*
 * Records this object's local position and rotation in Awake and restores them each time the
 * InteractableItem two levels up raises its reassemble event; that grandparent must exist and
 * carry the component.
 */
using UnityEngine;

public class DefaultTransform : MonoBehaviour {
    Vector3 defaultPos = Vector3.zero;
    Quaternion defaultRot = Quaternion.identity;

    void Awake () {
        InteractableItem item = transform.parent.parent.GetComponent<InteractableItem>();
        item.onReasemble += Reasemble;

        defaultPos = transform.localPosition;
        defaultRot = transform.localRotation;
    }

    void Reasemble() {
        transform.localPosition = defaultPos;
        transform.localRotation = defaultRot;
    }
}
