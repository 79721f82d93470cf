/*
 * Collects a vehicle's TuningPart components and paints its chassis. On Start it hands its
 * GameObject to the TuningHandler singleton and applies a stored paint color, which is kept per
 * showroom car index as a comma-separated "r,g,b" string.
 */
using UnityEngine;
using System.Collections.Generic;

public class TuningController : MonoBehaviour {
	public List<TuningPart> tp;
	public int partCount;

	// Use this for initialization
	void Start () {
		BMBSingleton<TuningHandler>.I.setCarGameObject(this.gameObject);
		ApplyColorValues();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reached through SendMessage from each TuningPart's Start; duplicates are not filtered, so
	/// partCount counts calls.
	/// </summary>
	public void AddPart(TuningPart tpart) {
		partCount += 1;
		tp.Add(tpart);
	}

	public void ApplyColorValues() {
		Renderer[] r;
		int selectedCarIndex = Showroom.Instance.carIndex;
		string storedColors = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix()+"current_color_carIndex_"+selectedCarIndex);
		// An empty string means no color was saved, and the materials are left as they are.
		if(storedColors != string.Empty) {
			string[] finalSet = storedColors.Split(',');
			Color storedColor = new Color(float.Parse(finalSet[0]), float.Parse(finalSet[1]), float.Parse(finalSet[2]));
			// Searches the whole scene for objects tagged "Chasis", not only children of this
			// vehicle.
			GameObject[] all_chasis = GameObject.FindGameObjectsWithTag("Chasis");
			r = new Renderer[all_chasis.Length];
			int index = 0;
			foreach(GameObject go in all_chasis) {
				r[index] = go.GetComponent<MeshRenderer>();
				index += 1;
			}
			
			if(r.Length > 0) 
			{
				foreach (MeshRenderer rend in r)
				{
					foreach (Material m in rend.materials)
					{
						// Only materials using this exact shader name get their _Color set; other
						// materials on the same renderer are skipped.
						if (m.shader.name == "dorveTia/Car Paint")
						{
							m.SetColor("_Color", storedColor);
						}							
					}
				}
			}
		}
	}
}
