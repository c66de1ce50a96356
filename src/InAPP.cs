/*
 * Marks its game object to survive scene loads, so it persists after Awake.
 */
using UnityEngine;
using Prime31; 
using UnityEngine.UI; 

public class InAPP : MonoBehaviour
{    
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
