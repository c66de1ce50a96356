/*
 * Handles touch press and release on a vehicle HUD control, which is either a handbrake button or
 * a gas/brake or steering slider. Pressing sets the handbrake or tells CarCameraControl that a
 * slider is held; releasing clears these and marks the slider to spring back. FixedUpdate then
 * eases a released slider toward 0 and, for steering, eases the selected vehicle's SteerInput
 * toward the slider value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerEvents : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public CarCameraControl camControl;
    private CarGUI carGUI;

    public bool isButton;
    public bool steering;

    private bool backOnStartingValue;
    private Slider slider;

    
    /// <summary>
    /// Per-second growth of the lerp weights; at a 0.02 s step each grows by 0.16.
    /// </summary>
    private const float speedBackingUp = 8.0f;
    private const float speedSteer = 8.0f;
    private float tParam;
    private float tParamSteer;

    void Start()
    {
        carGUI = GameManager.instance.GetComponent<CarGUI>();
        if (isButton) { return; }
        slider = GetComponent<Slider>();
    }

    void FixedUpdate()
    {
        // Nothing runs until CarGUI has a selected vehicle; button instances act only on pointer
        // events.
        if (!carGUI.selectedVehicleController) { return; }
        if (isButton) {return;}


        if (!steering)
        {
            // A gas/brake slider sitting exactly at 1 is left alone; any other value goes through
            // the return logic, which acts only after release.
            if (slider.value != 1f)
            { SliderValueChange();   }
        }
        else
        {
            SteeringValueChange();
        }

    }
    void SliderValueChange()
    {
        if (!backOnStartingValue) { return; }
        // tParam grows every step and weights a lerp from the current value, so the slider closes
        // in faster and faster; after seven 0.16 steps it passes 1, the lerp gives exactly 0 and
        // the return ends.
        if (tParam < 1) {
            tParam += Time.deltaTime* speedBackingUp;
            slider.value =Mathf.Lerp(slider.value, 0f, tParam);
        }
        if (slider.value == 0)
        {
            backOnStartingValue = false;
        }
    }
    void SteeringValueChange() {
        if (backOnStartingValue)
        {
            tParamSteer = 0;
            if (tParam < 1)
            {
                tParam += Time.deltaTime * speedBackingUp;
                slider.value = Mathf.Lerp(slider.value, 0f,tParam);
                // SteerInput follows the returning slider with the same weight.
                carGUI.selectedVehicleController.SteerInput = Mathf.Lerp(carGUI.selectedVehicleController.SteerInput, slider.value, tParam);

            }
            if (slider.value == 0)
            {
                backOnStartingValue = false;
            }
        }
        else 
        {
            tParamSteer = 0;
            if (tParam < 1)

            {

                // tParamSteer is zeroed just above, so each step moves SteerInput a fixed share of
                // the way to the slider value, 16% at a 0.02 s step.
                tParamSteer += Time.deltaTime * speedSteer;
               carGUI.selectedVehicleController.SteerInput = Mathf.Lerp(carGUI.selectedVehicleController.SteerInput,slider.value
                    , tParamSteer);
            }
           
        }

    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isButton)
        {
            if (carGUI.selectedVehicleController.HandBrake) { carGUI.selectedVehicleController.HandBrake = false; }
        }
        else
        {
            backOnStartingValue = true;
            if (steering)
                  camControl.SldSteering = false;
            
        else  camControl.SldGasBrake = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isButton)
        {
            
           if (!carGUI.selectedVehicleController.HandBrake) { carGUI.selectedVehicleController.HandBrake = true; }
        }
        else
        {
            // Resets both weights and cancels any return in progress, so the returning slider
            // doesn't pull against the new press.
            tParamSteer = 0;
            tParam = 0;
            backOnStartingValue = false;
            if (steering)
                camControl.SldSteering = true;
            
              else  camControl.SldGasBrake = true;
        }
    }
}
