/*
 * The big map of the RC car, beside CarGUI. The car HUD is what shows first, and the big-map button
 * calls ShowHideBigMap, which swaps the HUD and the map: from the HUD it opens the map, from the map
 * it goes back to the HUD.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    CarGUI carGui;

    void Start()
    {
        carGui = GetComponent<CarGUI>();
        carGui.IsOnHud = true;
    }

    public void ShowHideBigMap()
    {
        carGui.ShowHideBigMap(carGui.IsOnHud);
    }
}
