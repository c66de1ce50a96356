/*
 * Drives the vehicle HUD. InitializeFromAbove must run first, because Init finds the dashboard
 * labels, sliders and buttons by fixed child paths under the parent canvas, and every other method
 * uses those references along with selectedVehicleController. ChangeValuesOnDashboard pushes
 * speed, RPM and gear through properties that redraw their labels on each set. ShowCarGUI swaps
 * the player and regular HUD for the car HUD and roof camera. ShowHideUi and ShowHideDashBoard
 * adapt the panel to a given CarController, and ShowHideBigMap swaps the car HUD with the map
 * panel while IsOnHud records which one is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarGUI : MonoBehaviour {

	public bool IsOnHud{ get; set; }

	[HideInInspector]public Dictionary<int, float> needToRemove = new Dictionary<int, float>();

    GameObject pnlHud;

    GameObject pnlMap;
    [HideInInspector] public Button btnBigMap;
    Button btnHudFromMap;
    Map map;

    Text lblRPM;
    Text lblKMH;
    Text lblGear;
    Slider progressRPM;
    Slider progressFuel;
    Button btnBuyFuelFromDashboard;
    GameObject pnlDashBoard;
    [HideInInspector] public Slider sldSteering, sldGasBrake;
    [HideInInspector] public Button btnBrake, btnHorn;

    public CarController selectedVehicleController;
	[HideInInspector] public List<CarController> ownedActiveVehicles;
	int selectedVehicleIndex = 0;
	string currentVehicleType;

	float rpm;
	/// <summary>
	/// The setter also moves progressRPM, whose maxValue ShowHideDashBoard sets to the vehicle's
	/// maxEngineRPM, so the bar shows RPM against that engine's range.
	/// </summary>
	float RPM
	{
		get{ return rpm; }
		set
		{
			rpm = value;
			lblRPM.text = rpm.ToString("0");
			progressRPM.value = rpm;
		}
	}
	float kmh;
	float KMH
	{
		get{ return kmh; }
		set
		{
			kmh = value;
			lblKMH.text = kmh.ToString("0");
		}
	}
	float gear;
	float Gear
	{
		get{ return gear; }
		set
		{
			gear = value;
			// Gears of 0 and up are shown one higher, so gear 0 reads "1" and gear 2 reads "3";
			// any negative gear reads "R".
			lblGear.text = gear >= 0 ? (gear + 1).ToString("0") : "R";
		}
	}

	public void ChangeValuesOnDashboard(float kmh, float rpm, float gear)
	{
		KMH = kmh;
		RPM = rpm;
		Gear = gear;
	}
		
    /// <summary>
    /// Caches the UI first, then forces the selected vehicle to the Tractor type before InitVehicle
    /// and enables it; selectedVehicleController must already be assigned in the inspector.
    /// </summary>
    public void InitializeFromAbove()
    {
        Init();
        selectedVehicleController.VehicleType = VehicleType.Tractor;
        selectedVehicleController.InitVehicle();
        selectedVehicleController.enabled = true;
    }

    /// <summary>
    /// With flag true this hides the player object and the regular HUD, shows the car HUD, gives
    /// the vehicle control and activates its roof camera; false reverses each of these steps.
    /// </summary>
    public void ShowCarGUI(bool flag)
    {
        
        GameManager.instance.player.SetActive(!flag);
        pnlHud.SetActive(flag);
        GUIManager.instance.ShowHideHud(!flag);
		selectedVehicleController.canControl = flag;
        selectedVehicleController.camOnRoof.gameObject.SetActive(flag);
       
    }

    void Init()
    {
        map = GetComponent<Map>();

        // These lookups use fixed names, so a renamed child makes Find return null and the
        // following .gameObject or GetComponent call throws.
        pnlHud = transform.parent.Find("pnlHud/pnlHudSlickpooCar").gameObject;

        sldSteering = pnlHud.transform.Find("sldSteering").GetComponent<Slider>();
        sldGasBrake = pnlHud.transform.Find("sldGasBrake").GetComponent<Slider>();
        btnBrake = pnlHud.transform.Find("btnBrake").GetComponent<Button>();
        btnHorn = pnlHud.transform.Find("btnHorn").GetComponent<Button>();

        pnlDashBoard = pnlHud.transform.Find("pnlDashBoard").gameObject;
        lblRPM = pnlDashBoard.transform.Find("lblRPM").GetComponent<Text>();
        lblGear = pnlDashBoard.transform.Find("lblGear").GetComponent<Text>();
        lblKMH = pnlDashBoard.transform.Find("lblKMH").GetComponent<Text>();
        progressRPM = pnlDashBoard.transform.Find("progressRPM").GetComponent<Slider>();

        // The map panel sits two levels above the car HUD, beside the HUD container, and always
        // starts hidden.
        pnlMap = pnlHud.transform.parent.parent.Find("pnlMap").gameObject;
        pnlMap.SetActive(false);
        btnBigMap = pnlHud.transform.Find("btnBigMap").GetComponent<Button>();
        // The big-map button goes through the Map component on this same object rather than
        // calling ShowHideBigMap here.
        btnBigMap.onClick.AddListener(() => map.ShowHideBigMap());
        btnHorn.onClick.AddListener(() => PlayHorn());
       
    }

    public void ShowHideBigMap(bool show)
    {
        if (show)
        {
            pnlHud.SetActive(false);
            pnlMap.SetActive(true);
            IsOnHud = false;

        }
        else
        {
            pnlHud.SetActive(true);
            pnlMap.SetActive(false);
            IsOnHud = true;

        }
    }


    void PlayHorn()
    {
		if (selectedVehicleController)
        {
            selectedVehicleController.PlayHorn();
        }
    }

    void BrakeVehicle()
    {
        selectedVehicleController.Brake();
    }

    /// <summary>
    /// Only WheelCollider steering shows the map button and the steering and gas/brake sliders;
    /// every other steering type hides all three.
    /// </summary>
    public void ShowHideUi(CarController vehicle)
    {
       
        if (vehicle.SteeringType == SteeringType.WheelCollider)
        {
            btnBigMap.gameObject.SetActive(true);
            sldSteering.gameObject.SetActive(true);

            sldGasBrake.gameObject.SetActive(true);
        }
        else
        {
            btnBigMap.gameObject.SetActive(false);
            sldSteering.gameObject.SetActive(false);
            sldGasBrake.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The vehicle's DashBoard flag decides whether the panel shows, and the RPM bar's range is
    /// only updated when it does.
    /// </summary>
    public void ShowHideDashBoard(CarController vehicle)
    {
        if (vehicle.DashBoard)
        {
            pnlDashBoard.SetActive(true);
            progressRPM.maxValue = vehicle.maxEngineRPM;
        }
        else
        {
            pnlDashBoard.SetActive(false);
        }
    }
}
