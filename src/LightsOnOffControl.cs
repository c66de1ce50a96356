using UnityEngine;

public class LightsOnOffControl : MonoBehaviour
{
    //Okida lampe u prostoriji aktivira svetlo, i gasi ukoliko se napusti taj prostor
    public GameObject Light;
    
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Light.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            Light.SetActive(false);
        }
    }
}
