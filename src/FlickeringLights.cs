/*
 * Flickers a lamp by rolling Random.value every frame. The light is on when the roll is at most
 * 0.95, so it drops out on about one frame in twenty, at random.
 */
using UnityEngine;

public class FlickeringLights : MonoBehaviour {

    //Lamp light
    public Light flashingLight;
    
    private float randomNumber;

	// Use this for initialization
	void Start () {
        // The light starts off, but the first Update almost always turns it on.
        flashingLight.enabled = false;
}
	
	// Update is called once per frame
	void Update () {

        randomNumber = Random.value;

        if (randomNumber <= 0.95)
            flashingLight.enabled = true;
        else
            flashingLight.enabled = false;

    }
}
