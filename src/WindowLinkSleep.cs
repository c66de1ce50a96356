using UnityEngine;

public class WindowLinkSleep : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Clown")
        {
           transform.parent.gameObject.SetActive(false);
        }
        else if (other.tag == "Player")
        {
            transform.parent.gameObject.SetActive(true);
        }
    }

}
