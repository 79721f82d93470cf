/*
 * Runs the part-tuning screen, switching between an orbit camera around the whole car and a follow
 * camera on one part. TuningController calls setCarGameObject first, which supplies tc for the
 * other methods. SelectTunePart picks a part by name, aims a moving camera target at the matching
 * anchor and shows the buy controls. NextPart and PrevPart cycle the part and decide whether the
 * buy button is shown and enabled. BuySelectedPart charges coins and stores the choice, while
 * BackFromTuningBuy drops the preview and returns to the orbit view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class TuningHandler : BMBSingleton<TuningHandler> {
	public TuningController tc;
	public TuningPart selectedPart;
	public SmootherFollow sf;
	public OrbitCamera oc;
	public Transform cameraTargets;
	public Transform startingTarget;
	public Transform flyingTarget;
	public Transform currentTargetPart;
	public float speed = 3.0f;
	public bool switchingCam;
	private CamHelper ch;
	public int selectedCarIndex;
	public GameObject tuningControls;
	public GameObject buyControls;
	public GameObject buyButton;
	public Text priceLabel;
	public Sprite buyOn;
	public Sprite buyOff;
	public int playerCash;

	// Use this for initialization
	void Start () {
		currentTargetPart = startingTarget;
		buyControls.SetActive(false);
		sf.enabled = false;
		oc.enabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Glides the follow target at speed units per second, e.g. 6 units at the default speed of
		// 3 take 2 seconds.
		flyingTarget.position = Vector3.MoveTowards(flyingTarget.position,currentTargetPart.position,speed*Time.deltaTime);

		if (switchingCam)
		{
			// Mathf.Lerp clamps t to [0,1] and Time.time counts seconds since startup, so after
			// the first second these copy the CamHelper values in a single frame.
			sf.distance = Mathf.Lerp(sf.distance, ch.distance, Time.time);
			sf.maxDriftRange = Mathf.Lerp(sf.maxDriftRange, ch.maxDriftRange, Time.time);
			sf.angleX = Mathf.Lerp(sf.angleX, ch.angleX, Time.time);
			sf.angleY = Mathf.Lerp(sf.angleY, ch.angleY, Time.time);
		}
	}

	public void setCarGameObject (GameObject car) {
		tc = car.GetComponent<TuningController>();
		selectedCarIndex = Showroom.Instance.carIndex;
		sf.target = flyingTarget;
		oc.target = car.transform;

	}

	public void SelectTunePart (string goName) {
		foreach (TuningPart tp in tc.tp) {
			// Matching uses Contains, and the last matching part in the list wins; camera anchors
			// below need an exact name.
			if (tp.gameObject.name.Contains(goName)) {
				selectedPart = tp;
				Debug.Log("Tuning selected for "+tp.gameObject.name);
			}
		}

		foreach (Transform go in cameraTargets)
		{
			if (go.gameObject.name == goName)
			{
				currentTargetPart = go;
				sf.target = flyingTarget;
				StartCoroutine(SwitchCamSettings(go.gameObject));
			}
		}

		// Called even when no anchor matched, in which case the follow target stays where it was.
		sf.ChangeTarget();

		buyControls.SetActive(true);
		tuningControls.SetActive(false);
		sf.enabled = true;
		oc.enabled = false;

		playerCash = MenuHandlerMainMenu.Instance.playerCoins;
		// Shows the disabled sprite and turns the button off when coins are below the part price;
		// the label still shows the price.
		if (playerCash < selectedPart.partChangePrice) {
			buyButton.GetComponent<Image>().sprite = buyOff;
			buyButton.GetComponent<Button>().enabled = false;
		}
		else {
			buyButton.GetComponent<Image>().sprite = buyOn;	
			buyButton.GetComponent<Button>().enabled = true;
		}

		priceLabel.text = "$" + selectedPart.partChangePrice.ToString();
		// Hides the buy button and the price panel (the label's grandparent) when no part is
		// chosen (999) or the preview equals the part already owned.
		if (selectedPart.activePartIndex == 999 || selectedPart.oldActivePartIndex == selectedPart.activePartIndex) {
			buyButton.SetActive(false);
			priceLabel.transform.parent.parent.gameObject.SetActive(false);
		} else {
			buyButton.SetActive(true);
			priceLabel.transform.parent.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// ch is set before Update reads it while switchingCam is true, and the one-second window
	/// limits how long Update keeps blending.
	/// </summary>
	IEnumerator SwitchCamSettings(GameObject g)
	{
		switchingCam = true;
		ch = g.GetComponent<CamHelper>();

		// switching camera handling
		yield return new WaitForSeconds(1.0f);
		switchingCam = false;
	}

	public void NextPart () {
		selectedPart.NextPart();
		playerCash = MenuHandlerMainMenu.Instance.playerCoins;



		// Same visibility and affordability rules as SelectTunePart, rechecked after the part
		// changes.
		if (selectedPart.activePartIndex == 999 || selectedPart.oldActivePartIndex == selectedPart.activePartIndex) {
			buyButton.SetActive(false);
			priceLabel.transform.parent.parent.gameObject.SetActive(false);
		} else {
			buyButton.SetActive(true);
			priceLabel.transform.parent.parent.gameObject.SetActive(true);
		}
		if (playerCash < selectedPart.partChangePrice) {
			buyButton.GetComponent<Image>().sprite = buyOff;
			buyButton.GetComponent<Button>().enabled = false;
		}
		else {
			buyButton.GetComponent<Image>().sprite = buyOn;
			buyButton.GetComponent<Button>().enabled = true;
		}
	}

	public void PrevPart () {
		selectedPart.PrevPart();
		playerCash = MenuHandlerMainMenu.Instance.playerCoins;

		if (selectedPart.activePartIndex == 999 || selectedPart.oldActivePartIndex == selectedPart.activePartIndex) {
			buyButton.SetActive(false);
			priceLabel.transform.parent.parent.gameObject.SetActive(false);
		} else {
			buyButton.SetActive(true);
			priceLabel.transform.parent.parent.gameObject.SetActive(true);
		}

		if (playerCash < selectedPart.partChangePrice) {
			buyButton.GetComponent<Image>().sprite = buyOff;
			buyButton.GetComponent<Button>().enabled = false;
		}
		else {
			buyButton.GetComponent<Image>().sprite = buyOn;	
			buyButton.GetComponent<Button>().enabled = true;
		}
	}

	public void BackFromTuningBuy() {
		tuningControls.SetActive(true);
		buyControls.SetActive(false);
		oc.enabled = true;
		sf.enabled = false;
		sf.target = startingTarget;
		selectedPart.NoPartChange();
	}

	/// <summary>
	/// The button state set by SelectTunePart, NextPart or PrevPart is the only cash check on this
	/// path.
	/// </summary>
	public void BuySelectedPart() {
		Debug.Log("Bought: "+selectedPart.name+", partIndex: "+selectedPart.activePartIndex+", price: "+selectedPart.partChangePrice);
		MenuHandlerMainMenu.Instance.playerCoins -= selectedPart.partChangePrice;
		PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"PlayerCoins",MenuHandlerMainMenu.Instance.playerCoins);
		PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+selectedCarIndex+"_part_"+selectedPart.gameObject.name, selectedPart.activePartIndex);
		// Copying the preview into the old fields makes a later NoPartChange keep the purchase
		// instead of reverting it.
		selectedPart.oldActivePart = selectedPart.currentActivePart;
		selectedPart.oldActivePartIndex = selectedPart.activePartIndex;
		buyControls.SetActive(false);
		StartCoroutine(ReturnCamDelayed());
	}

	/// <summary>
	/// Leaves the follow view on screen for 2 seconds before bringing back the tuning controls and
	/// the orbit camera.
	/// </summary>
	IEnumerator ReturnCamDelayed () {
		yield return new WaitForSeconds(2f);
		tuningControls.SetActive(true);
		oc.enabled = true;
		sf.enabled = false;
		sf.target = startingTarget;
	}
}
