using UnityEngine;

public class Flashlight : MonoBehaviour
{
    
    //light
    bool       on;
    Light      light;
  

    /// <summary>
    /// Turn flashlight on or off
    /// </summary>
    public void LightSwitcher()
    {
        if (light == null)
            light = transform.Find("light").GetComponent<Light>();
        
        on = !on;
        light.enabled      = on;
    }
}
