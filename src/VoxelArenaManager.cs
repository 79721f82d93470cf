/*
 * Runs an arena match with a fixed pool of AI cars. Start caches the spawn points, builds the pool
 * disabled at inactivePosition and reads player and difficulty values after 0.5 seconds. From 5
 * seconds on, ActivateOpponents runs every spawnDelay seconds: it picks a random inactive car,
 * marks it active, rebuilds the snapshot arrays and places the car on a random spawn point, which
 * is withheld for a while. RecycleOpponent parks a dead car and returns it to the pool.
 * UpdateOppCounter ends the match once kills reach maxTotalOpponents, and Update mirrors player HP
 * and ammo into the sliders.
 */
using UnityEngine;
using System.Collections;

public class VoxelArenaManager : MonoBehaviour {


	public VoxelDamageManager vdmPlayer;
	public VehicleWeaponModule vwmPlayer;
	public UnityEngine.UI.Slider playerSlider;
	public UnityEngine.UI.Slider ammoSlider;

	[Header("Leaderboards")]
	public string leaderboardID;

	[Header("UI Variables")]
	public UnityEngine.UI.Text oppCounterLabel;
	public UnityEngine.UI.Text dmgCounterLabel;
	public GameObject redTextLabel;
	public GameObject greenTextLabel;
	private UnityEngine.UI.Text redText;
	private UnityEngine.UI.Text greenText;
	public UnityEngine.UI.Text scoreLabel;
	public MiniMap minimap;

	[Header("Transforms")]
	public Transform spawnPositionsParent;
	public Transform inactivePosition;
	/// <summary>
	/// This array shrinks while a used point is withheld and is rebuilt from spawnPositionsParent's
	/// children.
	/// </summary>
	public Transform[] spawnPositions;
	//Array Snapshots
	public Transform[] allAiTransforms;
	/// <summary>
	/// Both snapshots are rebuilt from each car's isActive flag by RefreshActives (every second
	/// after 5 seconds) and by ActivateOpponents, so between rebuilds they can lag behind the
	/// flags.
	/// </summary>
	public Transform[] activeAiTransforms;
	public Transform[] inactiveAiTransforms;

	//Difficulty
	public int currentDifficultyLevelIndex;
	private string difficultyLevelValues;
	private float exploderValuesAI;
	private float exploderValuesPlayer;


	[Header("Opponent Debug")]
	public int deadOpponentCount; 
	public int currentOpponentCount;
	public int totalDamage;
	public bool playerDied;
	public bool countKills = true;

	[Header("Wave Config")]
	public int totalWaves = 3;
	public int currentWave = 1;
	public int maxOpponents = 3;
	public int maxTotalOpponents = 10;
	public int maxPoolSize = 15;
	public float spawnDelay = 10;
	public float cashModifier = 1;
	
	// Use this for initialization
	void Start () {	

		//Save Spawns into array
		spawnPositions = new Transform[spawnPositionsParent.childCount];
		int sp = 0;
		foreach (Transform t in spawnPositionsParent) 
		{
			spawnPositions[sp] = t;
			sp++;
		}

		// vdmPlayer and vwmPlayer stay unset until this coroutine's 0.5-second wait ends. Update
		// reads them only after one second since level load.
		StartCoroutine(PreparePlayerValues ());
 
		//Spawn Opponents in Pool Size
		PoolAllCars();

		//Init Vars
		currentWave = 1;
		currentOpponentCount = 0;
		deadOpponentCount = 0;
		totalDamage = 0;
		// Passing 0 adds nothing and only draws the score label; the counter call below does the
		// same for the opponent label.
		UpdateScore (totalDamage);
		UpdateOppCounter (deadOpponentCount);

		redText = redTextLabel.GetComponentInChildren<UnityEngine.UI.Text>();
		greenText = greenTextLabel.GetComponentInChildren<UnityEngine.UI.Text>();

		//Actives upadating
		InvokeRepeating("RefreshActives",5,1);
	}

	void PoolAllCars()
	{
		allAiTransforms = new Transform[maxPoolSize];
		inactiveAiTransforms = new Transform[maxPoolSize];
		int maxOpponentIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() +"CarIndex");
		int maxOpponentMaxIndex = maxOpponentIndex + 2;
		// The saved car index plus 2 is an exclusive upper bound on opponent types. With 6
		// opponent cars, a saved index of 1 gives types 0 to 2, and a saved index of 3 gives 5,
		// which is at least 5, so all six types are allowed.
		if(maxOpponentMaxIndex >= VehicleList.Instance.opponentCars.Length-1)
		{
			maxOpponentMaxIndex = VehicleList.Instance.opponentCars.Length;
		}
		for (int i = 0; i < maxPoolSize; i++) {
			int spawnedCarIndex = Random.Range(0,maxOpponentMaxIndex);

			GameObject opponentCar = Instantiate (VehicleList.Instance.opponentCars[spawnedCarIndex],inactivePosition.position,inactivePosition.rotation);
			allAiTransforms[i] = opponentCar.transform;
			
			// poolCarIndex is the key RecycleOpponent uses to find this car again.
			opponentCar.GetComponent<VoxelDamageManager>().poolCarIndex = i;
			opponentCar.GetComponent<VoxelDamageManager>().isActive = false;
			opponentCar.SetActive (false);
			inactiveAiTransforms[i] = opponentCar.transform;
		}
		// spawnDelay is read once here; changing it later does not change the activation interval.
		InvokeRepeating("ActivateOpponents",5,spawnDelay);

	}

	
	IEnumerator InstantiateDelayed(int maxOpponentIndex)
	{
		int i = 0;
		while(i < maxPoolSize){
			yield return new WaitForSeconds(0.1f);	
			int spawnedCarIndex = Random.Range(0,maxOpponentIndex);
			
			GameObject opponentCar = Instantiate (VehicleList.Instance.opponentCars[spawnedCarIndex],inactivePosition.position,inactivePosition.rotation);
			allAiTransforms[i] = opponentCar.transform;
			MonoBehaviour[] comps = opponentCar.GetComponents<MonoBehaviour>();
			foreach(MonoBehaviour m in comps)
			{
				m.enabled = false;
			}

			opponentCar.GetComponent<VoxelDamageManager>().poolCarIndex = i;
			opponentCar.GetComponent<VoxelDamageManager>().isActive = false;
			opponentCar.SetActive (false);
			inactiveAiTransforms[i] = opponentCar.transform;
			i++;
		}
		yield return new WaitForSeconds(0.1f);	
	}
	
	void RefreshActives()
	{
		int activeCounter = 0;
		int inactiveCounter = 0;
		foreach (Transform t in allAiTransforms) 
		{
			// The two tests are complements, so each pooled car lands in exactly one array and the
			// two lengths add up to the pool size.
			if(t.gameObject.GetComponent<VoxelDamageManager>().isActive)
				activeCounter++;
			if(!t.gameObject.GetComponent<VoxelDamageManager>().isActive)
				inactiveCounter++;
		}
		activeAiTransforms = new Transform[activeCounter];
		inactiveAiTransforms = new Transform[inactiveCounter];
		
		int ac = 0;
		int ia = 0;
		foreach (Transform t in allAiTransforms) 
		{
			if (t.GetComponent<VoxelDamageManager> ().isActive) 
			{
				activeAiTransforms [ac] = t;
				ac++;
			}
			if (!t.GetComponent<VoxelDamageManager> ().isActive) 
			{
				inactiveAiTransforms [ia] = t;
				ia++;
			}
		}
	}

	void ActivateOpponents()
	{
		// currentOpponentCount rises here and falls in RecycleOpponent, which caps how many cars
		// are on the field at once.
		if(currentOpponentCount >= maxOpponents || !ALRORIOSingleton<GameManager>.I.inGame)
		{
			return;
		}
		
		int rnd = Random.Range(0,inactiveAiTransforms.Length);
		GameObject g = inactiveAiTransforms[rnd].gameObject;
		// isActive is set before the snapshots are rebuilt, so the chosen car is already in the
		// active array when they are.
		g.GetComponent<VoxelDamageManager>().isActive = true;
		currentOpponentCount++;
		int activeCounter = 0;
		int inactiveCounter = 0;
		foreach (Transform t in allAiTransforms) 
		{
			if(t.gameObject.GetComponent<VoxelDamageManager>().isActive)
				activeCounter++;
			if(!t.gameObject.GetComponent<VoxelDamageManager>().isActive)
				inactiveCounter++;
		}
		activeAiTransforms = new Transform[activeCounter];
		inactiveAiTransforms = new Transform[inactiveCounter];
		
		int ac = 0;
		int ia = 0;
		foreach (Transform t in allAiTransforms) 
		{
			if (t.GetComponent<VoxelDamageManager> ().isActive) 
			{
				activeAiTransforms [ac] = t;
				ac++;
			}
			if (!t.GetComponent<VoxelDamageManager> ().isActive) 
			{
				inactiveAiTransforms [ia] = t;
				ia++;
			}
		}
		ActivateNewOpponent (g);
	}
	
	void ActivateNewOpponent(GameObject g)
	{
		// With 4 spawn points and rnd = 2, the list drops the third point and holds 3 until
		// ResetSpawnPositions restores every child. Each activation in that window removes one
		// more point.
		int rnd = Random.Range(0,spawnPositions.Length);
		g.transform.position = spawnPositions[rnd].position;
		g.transform.rotation = spawnPositions[rnd].rotation;

		//Remove spawn for a giben time
		var tmpList = new System.Collections.Generic.List<Transform>(spawnPositions);
		tmpList.RemoveAt(rnd);
		spawnPositions = tmpList.ToArray();
		StartCoroutine(ResetSpawnPositions());

		// Physics is switched back on here; RecycleOpponent makes the car kinematic while it is
		// parked.
		g.GetComponent<Rigidbody>().isKinematic = false;
		g.SetActive(true);
		minimap.RegisterNewMiniMapBlip(g);

		StartCoroutine(ShowGreenLabel("Opponent ready!"));
	}

	IEnumerator ResetSpawnPositions()
	{
		// The wait is spawnDelay + 1, one second longer than the activation interval, so the next
		// activation still cannot use the point just taken.
		yield return new WaitForSeconds(spawnDelay + 1);
		spawnPositions = new Transform[spawnPositionsParent.childCount];
		int sp = 0;
		foreach (Transform t in spawnPositionsParent) 
		{
			spawnPositions[sp] = t;
			sp++;
		}
	}

	IEnumerator PreparePlayerValues(){

		yield return new WaitForSeconds(0.5f);
		vdmPlayer = ALRORIOSingleton<GameManager>.I.playerObject.GetComponent<VoxelDamageManager> ();
		vwmPlayer = vdmPlayer.gameObject.GetComponent<VehicleWeaponModule> ();

		// The sliders use totalHP as their full value; Update then shows totalHP minus
		// destroyedChunks.
		vdmPlayer.activeChunks += vdmPlayer.totalHP;
		playerSlider.maxValue = vdmPlayer.totalHP;
		playerSlider.value = vdmPlayer.totalHP;
		
		ammoSlider.maxValue = vwmPlayer.maxAmmo;
		ammoSlider.value = vwmPlayer.currentAmmo;
		
		//Make opponents harder
		if(PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() +"_difficultyLevelValues"))
		{
			difficultyLevelValues = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() +"_difficultyLevelValues");
			Debug.Log("difficultyLevelValues: " + difficultyLevelValues);
			// The saved string is comma-separated. Field 0 is the cap on cars active at once, and
			// field 3 is the cash modifier, parsed with the invariant culture so "1.5" reads the
			// same in every locale. It needs at least four fields.
			string[] temp = difficultyLevelValues.Split(',');
			maxOpponents = int.Parse(temp[0]);
			cashModifier = float.Parse(temp[3], System.Globalization.CultureInfo.InvariantCulture);
			
			currentDifficultyLevelIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() +"_difficultyLevel");
			Debug.Log("Difficulty Level (VoxelArenaManager/Start()): " + currentDifficultyLevelIndex);
		}
		else
		{
			// These are the defaults when no difficulty has been saved.
			maxOpponents = 5;
			cashModifier = 1.0f;
			currentDifficultyLevelIndex = 1;
		}
		
	}

	// Update is called once per frame
	void Update () {

		if(ALRORIOSingleton<GameManager>.I.inGame && Time.timeSinceLevelLoad > 1.0f)
		{
			playerSlider.value = vdmPlayer.totalHP - vdmPlayer.destroyedChunks;
			if(playerSlider.value <= 0)
				playerSlider.value = 0;
			
			ammoSlider.value = vwmPlayer.currentAmmo;
			if(ammoSlider.value <= 0)
				ammoSlider.value = 0;
		}
	}


	public void RecycleOpponent(int opponentIndex)
	{
		GameObject g = null;
		foreach (Transform t in allAiTransforms) 
		{
			// The loop keeps the last match, and the player's own car is excluded through
			// isPlayer.
			if (t.gameObject.GetComponent<VoxelDamageManager>().poolCarIndex == opponentIndex && !t.gameObject.GetComponent<VoxelDamageManager>().isPlayer) {
				g = t.gameObject;
			}
		}
		// An unknown index returns before currentOpponentCount is touched.
		if (g == null)
			return;
		
		// The car is made kinematic, its voxels are rebuilt with damage reset to zero, its effects
		// are hidden and it is parked at inactivePosition. Its GameObject stays active;
		// ActivateNewOpponent sets it active again when reused.
		g.GetComponent<Rigidbody>().isKinematic = true;
		g.GetComponent<VoxelDamageManager>().voxelVolume.Rebuild();
		g.GetComponent<VoxelDamageManager>().destroyedChunks = 0;
		g.GetComponent<VoxelDamageManager>().explosionParticle.SetActive(false);
		g.GetComponent<VoxelDamageManager>().fireParticle.SetActive(false);
		g.GetComponent<VoxelDamageManager>().smokeParticle.SetActive(false);
		g.GetComponent<VoxelDamageManager>().hpCanvas.SetActive(true);
		
		g.transform.position = inactivePosition.position;
		g.transform.rotation = inactivePosition.rotation;
		g.GetComponent<VoxelDamageManager>().isDead = false;
		g.GetComponent<VoxelDamageManager>().isActive = false;
		g.GetComponent<SAICSmartAICar>().navigator.Resume();
		g.GetComponent<SAICSmartAICar>().enabled = true;
		// This frees a slot for the next ActivateOpponents call.
		currentOpponentCount--;
	}

	public void ShowRed(string text)
	{
		StartCoroutine(ShowRedLabel(text));
	}

	public void ShowRedLoop(string text)
	{
		StartCoroutine(ShowRedLabelLoop(text));
	}
	IEnumerator ShowRedLabelLoop(string text)
	{
		redText.text = text;
		redTextLabel.SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}
	
	IEnumerator ShowRedLabel(string text)
	{
		redText.text = text;
		redTextLabel.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		redTextLabel.SetActive(false);
	}
	IEnumerator ShowGreenLabel(string text)
	{
		greenText.text = text;
		greenTextLabel.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		greenTextLabel.SetActive(false);
		
	}

	public void UpdateScore(int amount)
	{
		// For amount 25 and cashModifier 1.5, (25 / 2) × 1.5 = 18.75, which rounds up to 19.
		totalDamage += Mathf.CeilToInt((amount / 2.0f) * cashModifier);
		if(countKills)
		{
			// When countKills is set, the label shows kills instead of money, but totalDamage
			// still accumulates.
			scoreLabel.text = "Eliminated: " +deadOpponentCount+ " / " + maxTotalOpponents;
		}
		else
		{
			scoreLabel.text = "Total Damage: $" + totalDamage;
		}
	}


	public void UpdateOppCounter(int amount)
	{
		deadOpponentCount += amount;
		// The first call at or past the limit, while the match runs, starts the end-game coroutine.
		if(deadOpponentCount >= maxTotalOpponents && ALRORIOSingleton<GameManager>.I.inGame)
		{
			StartCoroutine(GameOverByReachingMaxOpponents());
		}
		oppCounterLabel.text = "Opponents crushed: " + deadOpponentCount;
	}

	
	IEnumerator GameOverByReachingMaxOpponents()
	{
		// inGame is cleared first so later kills cannot start this coroutine again and
		// ActivateOpponents stops spawning.
		ALRORIOSingleton<GameManager>.I.inGame = false;
		playerDied = false;
		// The win banner is shown three times, one second apart, before EndGame is called.
		StartCoroutine(ShowGreenLabel("YOU WIN!!!"));
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(ShowGreenLabel("YOU WIN!!!"));
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(ShowGreenLabel("YOU WIN!!!"));
		yield return new WaitForSeconds(1.0f);
		ALRORIOSingleton<GameManager>.I.EndGame("Fail");
	}

	public void UpdatePlayerBoost()
	{
		StartCoroutine (ActivateBoostParticles());
		PlayerHandler ph = vdmPlayer.gameObject.GetComponent<PlayerHandler> ();
		// Each boost pickup adds a flat 50 to the player's boost.
		ph.currentBoost += 50;
		StartCoroutine(ShowGreenLabel("Boost added!!!"));
	}

	public void UpdatePlayerHealth()
	{
		StartCoroutine (ActivateBoostParticles());
		// Repair removes a third of totalHP from the damage. With totalHP 300, 150 destroyed
		// chunks become 50, while 80 would go to -20 and is clamped to 0.
		vdmPlayer.destroyedChunks = vdmPlayer.destroyedChunks - (vdmPlayer.totalHP / 3);
		if (vdmPlayer.destroyedChunks <= 0)
			vdmPlayer.destroyedChunks = 0;
		
		vdmPlayer.voxelVolume.Rebuild();
		StartCoroutine(ShowGreenLabel("Repair done!!!"));
	}
	
	IEnumerator ActivateBoostParticles()
	{
		PlayerHandler ph = vdmPlayer.gameObject.GetComponent<PlayerHandler> ();
		// Boost and repair pickups share this one-second particle burst.
		ph.boostParticles.SetActive (true);
		yield return new WaitForSeconds(1.0f);
		ph.boostParticles.SetActive (false);
		
	}

	public void UpdatePlayerHealthByAiHit(int amount)
	{
		// AI hits add straight to destroyedChunks, which Update shows on the slider as lost HP.
		vdmPlayer.destroyedChunks += amount;	
	}
}
