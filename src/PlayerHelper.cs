/*
 * Handles the player's HUD abilities and world clicks: a sprint that eases from run speed back to
 * walk speed and then cools down, a timed silent mode, clicks that unmount or mount bulbs and pull
 * nails, and the camera move into and out of the keyhole view. Start wires the HUD buttons and the
 * sound-volume event, so the GUIManager, AudioManager and GameManager instances must already
 * exist. Sprint and silent mode both write the controller's walk speed and share canSprint, and
 * starting silent mode stops a running sprint. The enviroment field picks the base walk speed and
 * background track.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public enum Enviroment { outside, inside };

public class PlayerHelper : MonoBehaviour {
	public Camera cam;
	public GameObject camGround;
	public Transform KeyHole_camera;
	public Transform KeyHole;
	public Transform Arm;
	public FirstPersonController controller;
	AudioSource sound;
	Button btnSprint, btnSilentMode;
	Text btnSprintText, btnSilentModeText;

	bool canSprint = true;

	/// <summary>
	/// runTime is the length of both a sprint and silent mode; runCooldownTime is the wait in whole
	/// seconds before either can be used again.
	/// </summary>
	float runTime = 10f;
	float runCooldownTime = 5f;
	float runSpeed = 8f;
	float walkSpeed = 2.5f;
	float walkSpeedOutside = 3.2f;

	float silentModeSpeed = .8f;
	public Enviroment enviroment;

	void Awake() {
	}

	void Start() {
		controller = GetComponent<FirstPersonController>();

		// The buttons are found by child name under the HUD panel, and each label is the button's
		// first child, which shows the cooldown countdown.
		btnSprint = GUIManager.instance.pnlHud.Find("btnSprint").GetComponent<Button>();
		btnSprintText = btnSprint.transform.GetChild(0).GetComponent<Text>();
		btnSprint.onClick.AddListener(() => Sprint());

		btnSilentMode = GUIManager.instance.pnlHud.Find("btnSilentMode").GetComponent<Button>();
		btnSilentModeText = btnSilentMode.transform.GetChild(0).GetComponent<Text>();
		btnSilentMode.onClick.AddListener(() => SilentMode());

		ChangeSpeed();
		controller.m_IsWalking = true;

		sound = controller.GetComponent<AudioSource>();
		// Applies the stored effect volume now and follows later changes through the AudioManager
		// event.
		ChangeWalkingSoundVolume(PlayerPrefs.GetFloat("SoundFX"));
		AudioManager.instance.onSoundFXChanged += ChangeWalkingSoundVolume;

		cam = GameManager.instance.myCamera;
		camGround = cam.transform.Find("CamDeath").gameObject;
	}

	// Update is called once per frame
	void Update() {
		if (Input.GetKeyDown(KeyCode.LeftShift))
			Sprint();

		if (Input.GetMouseButtonDown(0)) {
			// The ray starts at the viewport center, where the player looks; hits beyond 3 units
			// are missed and only those within 2 act.
			Ray ray = cam.ViewportPointToRay(new Vector3(.5f, .5f, 0));
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit, 3)) {
				if (hit.distance <= 2) {
					if (hit.transform.name == "Bulb") {
						hit.transform.parent.GetComponent<BulbChanging>().Bulb = hit.transform;
						hit.transform.parent.GetComponent<BulbChanging>().UnmountBulb();
					}

					// A bulb is mounted only when this socket has BulbMounted at 0 and a collected
					// item named Bulb exists.
					if (hit.transform.name == "Grlo" && hit.transform.GetComponent<BulbChanging>().BulbMounted == 0) {
						GameObject bulb = GameManager.instance.CollectedItems.Find(item => item.name == "Bulb");

						if (bulb != null) {
							hit.transform.GetComponent<BulbChanging>().PutInOperation(bulb.transform);
						}
					}

					if (hit.transform.tag == "Nail") {
						print(hit.transform.name);
						hit.transform.GetComponent<Nails>().PullOffNails();
					}
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape) && GameManager.instance.KEY_HOLE_MODE) {
			BackToNormalView();
		}
	}

	public void BackToNormalView() {
		StartCoroutine(BackFromKeyHole(KeyHole_camera.position, cam.transform.position, 1));
	}

	public void BackToNormalViewRestart() {
		StartCoroutine(BackFromKeyHole(KeyHole_camera.position, cam.transform.position, .01f));
	}

	/// <summary>
	/// Moves the keyhole camera from positionA to positionB over timeToMove seconds with player
	/// control off, showing a back button wired to BackToNormalView. KEY_HOLE_MODE is set only
	/// after the move ends, so Escape does nothing during it.
	/// </summary>
	public IEnumerator MoveToPosition(Vector3 positionA, Vector3 positionB, float timeToMove) {
		controller.m_canControl = false;
		GameManager.instance.ResetTmpState(false);

		GUIManager.instance.btnBackFromKeyHole.gameObject.SetActive(true);
		GUIManager.instance.btnBackFromKeyHole.onClick.RemoveAllListeners();
		GUIManager.instance.btnBackFromKeyHole.onClick.AddListener(() => BackToNormalView());

		float t = 0f;
		while (t < 1) {
			// With timeToMove 1 at 50 fps, t grows by 0.02 a frame, so the move takes about 50
			// frames; Lerp clamps t, so the last frame lands exactly on positionB.
			t += Time.deltaTime / timeToMove;
			KeyHole_camera.position = Vector3.Lerp(positionA, positionB, t);
			yield return null;
		}

		GameManager.instance.KEY_HOLE_MODE = true;
	}

	public IEnumerator BackFromKeyHole(Vector3 positionA, Vector3 positionB, float timeToMove) {
		GUIManager.instance.btnBackFromKeyHole.gameObject.SetActive(false);

		float t = 0f;
		while (t < 1) {
			t += Time.deltaTime / timeToMove;
			KeyHole_camera.position = Vector3.Lerp(positionA, positionB, t);
			yield return null;
		}

		KeyHole_camera.gameObject.SetActive(false);
		cam.gameObject.SetActive(true);

		GameManager.instance.KEY_HOLE_MODE = false;
		GameManager.instance.ResetTmpState(true);
		controller.m_canMove = true;
		controller.m_canControl = true;
	}

	void Sprint() {
		if (canSprint) {
			StopCoroutine("SprintCoroutine");
			StartCoroutine("SprintCoroutine");

			// canViewBehind is false while silent mode runs, so a sprint started then clears the
			// controller's silent flag.
			if (!GameManager.instance.canViewBehind)
				controller.inSilentMode = false;
		}
	}

	IEnumerator SprintCoroutine() {
		float time = 0, timer = runTime;

		canSprint = false;
		btnSprint.interactable = canSprint;

		ChangeSpeed();

		// Walk speed falls linearly from runSpeed to the enviroment's walk speed over runTime;
		// indoors at 5 s, Lerp(8, 2.5, 0.5) gives 5.25. The target is read again each frame, so
		// changing enviroment mid-sprint changes the end speed.
		while (time < timer) {
			float maxSpeed = walkSpeed;
			yield return new WaitForEndOfFrame();

			if (enviroment == Enviroment.outside)
				maxSpeed = walkSpeedOutside;
			else
				maxSpeed = walkSpeed;

			time += Time.deltaTime;
			controller.m_WalkSpeed = Mathf.Lerp(runSpeed, maxSpeed, time / timer);
		}

		controller.m_IsWalking = true;

		time = 0;
		timer = runCooldownTime;
		// The cooldown counts whole seconds, so the label shows 4, 3, 2, 1, 0 before it is
		// cleared.
		while (time < timer) {
			yield return new WaitForSeconds(1);
			time ++;

			btnSprintText.text = (timer - time).ToString();
		}

		canSprint = true;
		btnSprintText.text = "";
		btnSprint.interactable = canSprint;
	}

	void ChangeWalkingSoundVolume(float volume) {
		if (sound != null) {
			sound.volume = volume;
		}
	}

	/// <summary>
	/// canViewBehind stays false until the active phase ends, so silent mode can't be retriggered
	/// mid-use.
	/// </summary>
	public void SilentMode() {
		if(GameManager.instance.canViewBehind) {
			StopCoroutine("SilentModeCoroutine");
			StopCoroutine("SprintCoroutine");
			StartCoroutine("SilentModeCoroutine");
		}
	}

	IEnumerator SilentModeCoroutine() {
		btnSilentModeText.text = "";

		float time = 0, timer = runTime;

		GameManager.instance.canViewBehind = false;
		controller.inSilentMode = true;

		btnSilentMode.interactable = false;

		Debug.LogError("silentModeSpeed       !!!!!!!!!!!!!");

		controller.m_WalkSpeed = silentModeSpeed;

		while (time < timer) {
			yield return new WaitForEndOfFrame();

			time += Time.deltaTime;
		}

		// Restores the base speed and re-enables sprint, clearing any countdown left on the label
		// by a sprint that this mode stopped.
		ChangeSpeed();
        {
			controller.inSilentMode = false;
			GameManager.instance.canViewBehind = true;
			canSprint = true;

			btnSprintText.text = "";

			btnSprint.interactable = canSprint;
		}

		time = 0;
		timer = runCooldownTime;
		while (time < timer) {
			yield return new WaitForSeconds(1);
			time++;

			btnSilentModeText.text = (timer - time).ToString();
		}
		btnSilentModeText.text = "Silent";
		btnSilentMode.interactable = true;
	}

	/// <summary>
	/// Repeated calls with the same enviroment do nothing; ChangeSpeedAboveMust applies the change
	/// regardless.
	/// </summary>
	public void ChangeSpeedAbove(Enviroment outside) {
		if (enviroment != outside) {
			enviroment = outside;

			ChangeSpeed();
			ChangeBackgroundSound();
		}
	}

	public void ChangeSpeedAboveMust(Enviroment outside) {
		enviroment = outside;

		ChangeSpeed();
		ChangeBackgroundSound();
	}

	void ChangeSpeed() {
		if (enviroment == Enviroment.outside)
			controller.m_WalkSpeed = walkSpeedOutside;
		else
			controller.m_WalkSpeed = walkSpeed;
	}

	void ChangeBackgroundSound() {
		if (enviroment == Enviroment.outside)
			AudioManager.instance.ChangeBackgroundSound("HELLO IT Level theme (outdoors)");
		else
			AudioManager.instance.ChangeBackgroundSound("Kuca klovna");
	}
}
