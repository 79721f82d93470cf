/*
 * Represents one swappable slot whose child objects are the alternatives. Start reads the stored
 * choice for the current car (the showroom index in scene 0, the saved CarIndex elsewhere),
 * registers with the root's TuningController, gathers the children into parts and shows the stored
 * or default child. The choice it finds is kept as the old (owned) pick, and 999 means nothing is
 * chosen. NextPart and PrevPart change only the previewed pick; NoPartChange restores the old one,
 * and TuningHandler commits a purchase by copying the preview into the old fields.
 */
using UnityEngine;

public class TuningPart : MonoBehaviour {
	public bool isShowroomDummy;
	public bool isPlayer;
	public bool firstPartEnabled;
	public GameObject oldActivePart;
	public GameObject currentActivePart;
	public int partChangePrice;
	public GameObject[] parts;
	public Renderer[] renderers;
	/// <summary>
	/// Old fields hold the owned choice and active fields hold the preview; both start at the 999
	/// sentinel.
	/// </summary>
	public int oldActivePartIndex = 999;
	public int activePartIndex = 999;

	// Use this for initialization
	void Start () {
		int carIndex = 0;
		if (Application.loadedLevel == 0) {
			carIndex = Showroom.Instance.carIndex;
		} else {
			carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"CarIndex");
		}

		int finalPartSetIndex = 0;
		bool notDefaultCar = PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+carIndex+"_part_"+this.gameObject.name);
		Debug.Log("Starting up, checking pref: "+VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+carIndex+"_part_"+this.gameObject.name+", with result: notDefaultCar = "+notDefaultCar);
		if (notDefaultCar) {
			finalPartSetIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+carIndex+"_part_"+this.gameObject.name);
		} else {
			// 999 matches no child index, so without a stored pick only firstPartEnabled can show
			// a child.
			finalPartSetIndex = 999;
		}

		// DontRequireReceiver avoids an error when the root has no AddPart receiver.
		transform.root.SendMessage("AddPart", this ,SendMessageOptions.DontRequireReceiver);

		int childCount = transform.childCount;
		parts = new GameObject[childCount];
		
		int partIndex = 0;
		foreach (Transform child in transform) {
			parts[partIndex] = child.gameObject;
			// Every child is hidden first, and only the stored pick or the first-part default is
			// switched back on.
			child.gameObject.SetActive(false);
			if (finalPartSetIndex == partIndex) { //turn on active part from Pref
				Debug.Log("Setting "+child.gameObject.name+" as active part due to Prefs Part Index value: "+finalPartSetIndex);
				child.gameObject.SetActive(true);
				currentActivePart = child.gameObject;
				activePartIndex = partIndex;
			} else if (firstPartEnabled && partIndex == 0) {
				child.gameObject.SetActive(true);
				currentActivePart = child.gameObject;
				activePartIndex = partIndex;
			}
			partIndex += 1;
		}

		// With a stored key CheckPrefs hides child 0, which undoes the firstPartEnabled default
		// when another child is stored; a stored 0 is shown again through oldActivePart.
		CheckPrefs();


		int childIndex = 0;
		foreach (Transform child in transform) {
			// Shows the owned child once more after CheckPrefs.
			if (childIndex == oldActivePartIndex) {
				child.gameObject.SetActive(true);
			}
			childIndex += 1;
		}

		ApplyColorValues();
	}

	public void ApplyColorValues() {
		int carIndex = 0;
		if (Application.loadedLevel == 0) {
			carIndex = Showroom.Instance.carIndex;
		} else {
			carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"CarIndex");
		}
		Debug.Log("Applying color values for part "+this.gameObject.name+", carIndex: "+carIndex);
		// This per-part key differs from the chassis key used by TuningController.
		string storedColors = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+carIndex+"_current_color_"+this.gameObject.name);
		if(storedColors != string.Empty) {
			string[] finalSet = storedColors.Split(',');
			Color storedColor = new Color(float.Parse(finalSet[0]), float.Parse(finalSet[1]), float.Parse(finalSet[2]));

			renderers = new Renderer[parts.Length];
			int index = 0;
			foreach(GameObject go in parts) {
				renderers[index] = go.GetComponent<MeshRenderer>();
				index += 1;
			}
			
			if(renderers.Length > 0) 
			{
				foreach (MeshRenderer rend in renderers)
				{
					foreach (Material m in rend.materials)
					{
						if (m.shader.name == "dorveTia/Car Paint")
						{
							m.SetColor("_Color", storedColor);
						}							
					}
				}
			}
		}
	}

	void CheckPrefs () {
		int finalChildIndex = 0;
		
		int carIndex = 0;
		if (Application.loadedLevel == 0) {
			carIndex = Showroom.Instance.carIndex;
		} else {
			carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"CarIndex");
		}
		
		if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+carIndex+"_part_"+this.gameObject.name)) {
			finalChildIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"_carIndex_"+carIndex+"_part_"+this.gameObject.name);
			oldActivePartIndex = finalChildIndex;
			// The stored index is used as an array index directly, so it must be below the child
			// count.
			oldActivePart = parts[oldActivePartIndex];
			activePartIndex = oldActivePartIndex;
			currentActivePart = oldActivePart;
			parts[0].SetActive(false);
			oldActivePart.SetActive(true);
		}
		else { // we don't have anything saved in PlayerPrefs, assume default settings 
			// With no stored key the old pick copies what Start chose, which may be 999 with a
			// null object, hence the null checks.
			oldActivePartIndex = activePartIndex;
			oldActivePart = currentActivePart;
			if (parts[0] != null) {
				parts[0].SetActive(false);
			}
			if (oldActivePart != null) {
				oldActivePart.SetActive(true);
			}
		}
	}

	/// <summary>
	/// From the 999 sentinel, 1000 exceeds the last index and wraps to 0; with three parts, index 2
	/// becomes 3 and wraps to 0.
	/// </summary>
	public void NextPart() {
		activePartIndex += 1;
		if (activePartIndex > parts.Length-1) {
			activePartIndex = 0;
		}
		
		foreach (GameObject go in parts) {
			go.gameObject.SetActive(false);
		}

		parts[activePartIndex].gameObject.SetActive(true);
		currentActivePart = parts[activePartIndex];
	}
	
	public void PrevPart() {
		// From 999 the preview starts at 0; from 0 it drops to -1 and wraps to the last part.
		if (activePartIndex == 999) {
			activePartIndex = 0;
		} else {
			activePartIndex -= 1;
		}
		
		if (activePartIndex < 0) {
			activePartIndex = parts.Length-1;
		}
		
		foreach (GameObject go in parts) {
			go.gameObject.SetActive(false);
		}

		parts[activePartIndex].gameObject.SetActive(true);
		currentActivePart = parts[activePartIndex];
	}
	// Update is called once per frame
	void Update () {	
	}

	/// <summary>
	/// Reverts the preview to the owned pick. The second loop then makes the last active child the
	/// current one, and when nothing is owned and firstPartEnabled is set it shows child 0 and sets
	/// activePartIndex to 0 while oldActivePartIndex stays 999.
	/// </summary>
	public void NoPartChange () {
		currentActivePart = oldActivePart;
		activePartIndex = oldActivePartIndex;
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
		if (activePartIndex != 999) {
			currentActivePart.SetActive(true);
		}

		int childIndex = 0;
		foreach (Transform child in transform) {
			if (firstPartEnabled && childIndex == 0 && activePartIndex == 999) {
				child.gameObject.SetActive(true);
			}
			if (child.gameObject.activeInHierarchy) {
				currentActivePart = child.gameObject;
				activePartIndex = childIndex;
			}
			childIndex += 1;
		}
	}
}
