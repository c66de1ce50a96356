/*
 * Switches the player's view to the telescope camera on this object and back. ShowCamera turns off
 * the use button, item camera, main camera and player movement. It then eases this camera's field
 * of view from 60 to 5 over two seconds before enabling mouse look and wiring the back button.
 * HideCamera reverses this over one second and restores the cameras, movement and buttons.
 * playerHelper is cached only by the zoom, so HideCamera needs an earlier ShowCamera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

public class TeleskopCamera : MonoBehaviour {

    private SimpleMouseRotator mouseRotator;
    private Camera camera;
    private PlayerHelper playerHelper;

    // Use this for initialization
    void Start ()
    {
        // Both components are expected on this same object.
        if(mouseRotator ==null)
        {
            mouseRotator = GetComponent<SimpleMouseRotator>();
        }

        if (camera == null)
        {
            camera = GetComponent<Camera>();
        }

        // Kept off until ShowCamera, so the main camera renders.
        camera.enabled = false;
        mouseRotator.enabled = false;
        
    }

    public void ShowCamera()
    {
        GUIManager.instance.btnUse.gameObject.SetActive(false);
        // Stopping by name first means a repeated call restarts the zoom instead of running two
        // zooms against each other.
        StopCoroutine("TeleskopeCameraZoomCoroutine");
        StartCoroutine("TeleskopeCameraZoomCoroutine");
    }

    public void HideCamera()
    {
        StopCoroutine("HideCameraCoroutine");
        StartCoroutine("HideCameraCoroutine");
    }


    IEnumerator TeleskopeCameraZoomCoroutine()
    {
        if (camera != null)
        {
            if(playerHelper == null)
            {
                playerHelper = GameManager.instance.player.GetComponent<PlayerHelper>();
            }
            GameManager.instance.itemCamera.gameObject.SetActive(false);
            GameManager.instance.myCamera.enabled = false;

            //Disable player movement
            playerHelper.controller.m_canMove = false;

            //Enable second camera
            camera.enabled = true;
            camera.fieldOfView = 60;

            float timer = 0;
            float time = 2f;



            while (timer < time)
            {
                yield return new WaitForEndOfFrame();

                timer += Time.deltaTime;
                // Lerping from the current value with a growing t gives an ease-out. Early frames
                // move little (at 60 fps t≈0.008), and t reaches 1 on the last frame, so the view
                // lands exactly on 5.
                camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 5f, timer / time);
            }

            mouseRotator.enabled = true;

            
            GUIManager.instance.btnBackFromKeyHole.gameObject.SetActive(true);
            // Listeners are cleared first, so repeated telescope uses never stack several
            // HideCamera calls on one click.
            GUIManager.instance.btnBackFromKeyHole.onClick.RemoveAllListeners();
            GUIManager.instance.btnBackFromKeyHole.onClick.AddListener(() =>
            {
                HideCamera();
            });
        }
    }


    IEnumerator HideCameraCoroutine()
    {
        mouseRotator.enabled = false;
        camera.fieldOfView = 5;

        float timer = 0;
        float time = 1f;



        while (timer < time)
        {
            yield return new WaitForEndOfFrame();

            timer += Time.deltaTime;
            // Same ease-out as the zoom in, ending exactly at 60 after one second.
            camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 60f, timer / time);
        }

        playerHelper.controller.m_canMove = true;
        camera.enabled = false;
        GameManager.instance.myCamera.enabled = true;

        
        GUIManager.instance.btnBackFromKeyHole.gameObject.SetActive(false);
        GUIManager.instance.btnUse.gameObject.SetActive(true);

        GameManager.instance.itemCamera.gameObject.SetActive(true);
    }

}
