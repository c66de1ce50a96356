/*
 * Switches the player into hiding: OnHideMe sets the global hiding flag, enables the camera at
 * child index 0, disables the player and subscribes UnhideMe to game restart, so a restart undoes
 * the hiding.
 */
using UnityEngine;

public class HideMe : MonoBehaviour
{
    public GameObject HidingCamera;    

    private void Awake()
    {
        HidingCamera = transform.GetChild(0).gameObject;
        HidingCamera.SetActive(false);
    }    

    public void OnHideMe()
    {
        GameManager.HIDING_MODE = true;
        HidingCamera.SetActive(true);
        GameManager.instance.player.SetActive(false);
        GameManager.instance.onGameRestarted += UnhideMe;
    }

    public void UnhideMe()
    {
        GameManager.HIDING_MODE = false;
        HidingCamera.SetActive(false);
        GameManager.instance.player.SetActive(true);
        GameManager.instance.onGameRestarted -= UnhideMe;
    }
}
