using UnityEngine;

public class DontFallWhenHit : MonoBehaviour
{
    public int counter = 0;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
