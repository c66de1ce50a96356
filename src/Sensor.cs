/*
 * Obstacle sensor on one side of a car. While a collider with one of five tags stays inside the
 * trigger, it sets the car's left or right obstacle flag. It clears that flag when such a collider
 * leaves.
 */
using UnityEngine;

public class Sensor : MonoBehaviour
{
    CarController selectedCar;
    public bool left;

    // Use this for initialization
    void Start()
    {
        // Expects the CarController on the sensor's grandparent transform.
        selectedCar = transform.parent.parent.GetComponent<CarController>();
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.tag == "Obsticles" || collider.tag == "Tree" || collider.tag == "Player" || collider.tag == "AiVehicle" || collider.tag == "Machinery")
        {
            if (left)
            {
                selectedCar.ObsticleLeft = true;
            }
            else
            {
                selectedCar.ObsticleRight = true;
            }
        }
    }

    /// <summary>
    /// A tagged collider leaving clears the flag even if another tagged collider is still inside;
    /// the next OnTriggerStay for that collider sets it again.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Obsticles" || collider.tag == "Tree" || collider.tag == "Player" || collider.tag == "AiVehicle" || collider.tag == "Machinery")
        {
            if (left)
            {
                selectedCar.ObsticleLeft = false;
            }
            else
            {
                selectedCar.ObsticleRight = false;
            }
        }
    }
}
