/*
 * Keeps a list of scene parts set in the inspector and switches them on or off by index. All three
 * methods skip indexes at or past the array's length, and DefaultOff and TerenOffParts behave the
 * same way.
 */
using UnityEngine;

public class AllModels : MonoBehaviour {
	//oznaciti sve glavne delove
	public GameObject[] allModels;

	void Start () {
		
	}

	//pozvati funkciju sa celokupnim brojem panela koji mogu poceti kao neaktivni
	public void DefaultOff (int [] allOff) {
		for (int i = 0; i < allOff.Length; i++)
        {
			// With 4 models, for example, index 5 is skipped and index 2 is deactivated.
			if (allModels.Length > allOff [i]) 
			{
				allModels [allOff [i]].SetActive (false);
			}
		}
	}

	public void TerenOffParts(int[] allOff)
    {
        for (int i = 0; i < allOff.Length; i++)
        {
            if (allModels.Length > allOff[i])
            {
                allModels[allOff[i]].SetActive(false);
            }
        }
    }

	public void TerenOnParts(int[] allOn)
	{
		for (int i = 0; i < allOn.Length; i++)
		{
			if (allModels.Length > allOn [i]) 
			{
				allModels [allOn [i]].SetActive (true);
			}
		}
	}
}
