/*
 * Runs a timed explosion. Two seconds after ExplosionPlaced, boom shows Explosion and switches off
 * gravity on its parent's Rigidbody. One second later, brakeIt disables this object's box
 * colliders, hides the explosion's parent, shows RazvaljenaResetka and hides this object.
 */
using UnityEngine;

public class Tnt : MonoBehaviour {

    public GameObject Explosion;
    public GameObject Resetka;
    public GameObject RazvaljenaResetka;

    public void ExplosionPlaced()
    {

        Invoke("boom", 2);

    }


    public void boom()
    {
        Explosion.SetActive(true);
        // Explosion must have a parent with a Rigidbody, or this throws.
        Explosion.transform.parent.GetComponent<Rigidbody>().useGravity = false;
        Invoke("brakeIt", 1);    

    }

    void brakeIt()
    {
        BoxCollider[] boxcolliderArray = transform.GetComponents<BoxCollider>();
        foreach (BoxCollider collider in boxcolliderArray)
        {
            collider.enabled = false;
        }
        Explosion.transform.parent.gameObject.SetActive(false);
        RazvaljenaResetka.SetActive(true);
        gameObject.SetActive(false);
    }

}
