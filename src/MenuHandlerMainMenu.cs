/*
 * Runs the main menu: panel switching, sound and music toggles, the showroom rooms, level choice
 * and scene loading, all through one component that Instance finds lazily. Start loads saved coins
 * and audio settings under VehicleList's key prefix, creating missing keys with defaults, and
 * tints the sound and music buttons to match. Each room or menu toggle pairs a GameObject with a
 * bool flag, and the Escape check in Update reads those flags. Level choices go into PlayerPrefs,
 * an interstitial follows after 0.5 s and a scene loads after 1 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuHandlerMainMenu : MonoBehaviour {
	
		/// <summary>
		/// Set by Instance on first access through FindObjectOfType.
		/// </summary>
		private static MenuHandlerMainMenu _Instance;
	
		//Sync Vars
	    public int playerCoins;
	    
	    //GUI Vars
	    public Text coinsLabel;
	    
	    //logic variable 
	    public GameObject selectedLevel;
	    public Text selectedLevelTitle;
	    public Text playerStatsHeader;
	
		//Menus and Canvas variables
	    public GameObject backgroundMenu;
		public GameObject entranceMenu;
		public GameObject optionsMenu;
		public GameObject exitMenu;
		
		public GameObject graphicsMenu;
		public GameObject gameTypeMenu;
		public GameObject selectVehicleMenu;
		public GameObject showroom;
		
		public GameObject upgradeMenu;
		public GameObject upgraderoom;
		
		public GameObject weaponMenu;
		public GameObject weaponRoom;
		
		public GameObject customizeMenu;
		public GameObject customizeRoom;
		
		public GameObject tuningMenu;
		public GameObject tuningRoom;
		
		public GameObject tankMenu;
		public GameObject tankRoom;
		
		public GameObject freeRideStagesMenu;
		public GameObject parkingStagesMenu;
		
		public GameObject getCoinsMenu;
		public GameObject getCoinsMenuDone;
		public GameObject getCoinsMenuError;
		
		public GameObject loadingMenu;
		public GameObject loadingMenuMP;
		
		public GameObject achievementsMenu;
		
		public GameObject logoTitle;
		
		public GameObject unlockMenu;
		
		public GameObject loadingArenaSurvival;
		public GameObject loadingArenaEndless;
		public GameObject loadingArenaHunt;
		
		public GameObject levelSelectionSurvival;
		public GameObject levelSelectionEndless;
		public GameObject levelSelectionHunt;
		
		public GameObject customLeaderboard;
		
		public GameObject creditsMenu;
		
		public GameObject selectedModeLevels;
		
		
				
		//Toggle control variables
		public bool optionsMenuOn;
		public bool exitMenuOn;
		public bool graphicsMenuOn;
		public bool showroomMenuOn;
		public bool upgradeMenuOn;
		public bool customizeMenuOn;
		public bool tankMenuOn;
		public bool tuningMenuOn;
		public bool weaponMenuOn;
		
		//Sound Vars (used in UI)
		public bool soundsOn;
		public bool musicOn;
		
		//UI Sound
		public Image soundSprite;
		public Sprite soundsONSprite;
		public Sprite soundsOFFSprite;
		
		//Visibility Colors
		private Color soundColor;
		/// <summary>
		/// ColorBlock is a struct, so these copies are edited and then assigned back to the
		/// button's colors before a tint change shows.
		/// </summary>
		private ColorBlock soundColors;
		private Color musicColor;
		private ColorBlock musicColors;
		
		public Button soundButton;
		public Button musicButton;
		
		public Color soundOnColor;
		public Color soundOffColor;
		
		//musicManagement Menu
		public AudioSource musicSource;
		
		public bool isLoggedInGoogle;
		
		//Player
		public int activeCarIndex;
		
		public GameObject crossPromo;
	
		public static MenuHandlerMainMenu Instance {
	        get {
	            if(_Instance == null) {
	                _Instance = FindObjectOfType<MenuHandlerMainMenu>();
	            }
	            return _Instance;
	        }
	    }
	    
	    void Start () {
	    
	    	// The copies are taken before any branch below edits them and writes them back.
	    	soundColors = soundButton.colors;
	    	musicColors = musicButton.colors;
	    	
	    	Time.timeScale = 1;
	    	Application.targetFrameRate = 60;
	    
	    	// GetInt returns 0 for a missing key, so a first run starts with 0 coins before the
	    	// key is created.
	    	playerCoins = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerCoins");
	    	
			if (!PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix () + "PlayerCoins")) {
				PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix () + "PlayerCoins", 0);
			}
	    	
			// A first run saves sound as on but leaves the listener volume, button tint and sprite
			// at their scene defaults.
			if (!PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix () + "PlayerVolume")) {
				PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix () + "PlayerVolume", 1);
				soundsOn = true;
			} else {
				if (PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix () + "PlayerVolume") == 0) {
					AudioListener.volume = 0;
					soundColors.normalColor = soundOffColor;
					soundButton.colors = soundColors;
					soundSprite.sprite = soundsOFFSprite;
					soundsOn = false;
				} else {
					AudioListener.volume = 1;
					soundColors.normalColor = soundOnColor;
					soundButton.colors = soundColors;
					soundSprite.sprite = soundsONSprite;					
					soundsOn = true;
				}
			}
			
			// Music follows the same rule: a missing key is saved as 1 and the music source keeps
			// its scene state.
			if (!PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix () + "MusicVolume")) {
				PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix () + "MusicVolume", 1);
				musicOn = true;	
			} else {
				if (PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix () + "MusicVolume") == 0) {
					musicSource.enabled = false;	
					//MusicButton
					musicColors.normalColor = soundOffColor;
					musicButton.colors = musicColors;
					musicOn = false;
				} else {
					musicSource.enabled = true;
					musicColors.normalColor = soundOnColor;
					musicButton.colors = musicColors;
					musicOn = true;
				}
			}

	    	isLoggedInGoogle = true;
  
	    }
	    
	    void Update () {

			// Refreshes the coin label every frame, so a change to playerCoins appears on the next
			// frame.
			DisplayingGUI();
	    	
	    	// Escape opens the exit menu only when the showroom and every room are closed.
	    	if(Input.GetKeyDown(KeyCode.Escape) && !showroomMenuOn && !upgradeMenuOn && !customizeMenuOn && !weaponMenuOn && !tuningMenuOn && !tankMenuOn){
	    			
	    			StartCoroutine(ShowExitDelayed());
	    		
			}
	    }
	    
	    IEnumerator ShowExitDelayed(){
			
			// The entrance panel goes away at once; the exit menu appears after the short wait, at
			// the earliest on a later frame.
			entranceMenu.SetActive(false);
			yield return new WaitForSeconds(0.001f);
			EnableMenu(exitMenu);
		}
	    
	    public void EnableMenu(GameObject activeMenu)
		{
	        // Hides the listed panels, then activates activeMenu, which must not be null. The
	        // rooms such as showroom, upgraderoom and tankRoom, and backgroundMenu, are left as
	        // they are, so only their own toggles close them.
	        entranceMenu.SetActive(false);
	        optionsMenu.SetActive(false);
	        graphicsMenu.SetActive(false);
	        gameTypeMenu.SetActive(false);
	        selectVehicleMenu.SetActive(false);
	        freeRideStagesMenu.SetActive(false);
	        parkingStagesMenu.SetActive(false);
	        getCoinsMenu.SetActive(false);
	        getCoinsMenuDone.SetActive(false);
	        getCoinsMenuError.SetActive(false);
	        loadingMenu.SetActive(false);
	        achievementsMenu.SetActive(false);
	        exitMenu.SetActive(false);
	        upgradeMenu.SetActive(false);
	        loadingArenaEndless.SetActive(false);
	        loadingArenaSurvival.SetActive(false);
	        levelSelectionEndless.SetActive(false);
	        levelSelectionSurvival.SetActive(false);
	        creditsMenu.SetActive(false);
	        loadingArenaHunt.SetActive(false);
	        levelSelectionHunt.SetActive(false);
	        weaponMenu.SetActive(false);
			
	        activeMenu.SetActive(true);
	       
	    }
	    
	    public void OptionsMenu()
		{
	        // Opening options also closes graphics and clears its flag, so these two toggles never
	        // leave both panels open.
	        if(!optionsMenuOn){
	            optionsMenu.SetActive(true);
	            optionsMenuOn = true;
	            
	            graphicsMenu.SetActive(false);
	            graphicsMenuOn = false;
	            
	        }else{
	        	optionsMenu.SetActive(false);
	            optionsMenuOn = false;
	            
	        }
	    }
	    
	    public void ExitMenu()
		{
	        // Only flips exitMenu and exitMenuOn; the Escape path shows the exit menu through
	        // EnableMenu without setting this flag.
	        if(!exitMenuOn){
	            exitMenu.SetActive(true);
	            exitMenuOn = true;
	            
	        }else{
	        	exitMenu.SetActive(false);
	            exitMenuOn = false;
	            
	        }
	    }
	    
	    public void GraphicsMenu()
		{
			
			//Title Banner
			
	        if(!graphicsMenuOn){
	        	logoTitle.SetActive(false);
				graphicsMenu.SetActive(true);
	            graphicsMenuOn = true;
	            optionsMenu.SetActive(false);
	            crossPromo.SetActive(false);
	            optionsMenuOn = false;
	        }else{
	        	logoTitle.SetActive(true);
				graphicsMenu.SetActive(false);
				crossPromo.SetActive(true);
	            graphicsMenuOn = false;
	        }
	    }
	    
	    
	    
	    public void EnableSound() {
            // Unlike Start, a missing key reads as 0 here and counts as off, so the first press
            // turns sound on. Only the button tint changes; the sound sprite is left as it is.
            if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume") == 0) {
                PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume", 1);
                AudioListener.volume = 1;
                soundColors.normalColor = soundOnColor;
                soundButton.colors = soundColors;
                soundsOn = true;
                
            } else {
                PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume", 0);
                AudioListener.volume = 0;
                soundColors.normalColor = soundOffColor;
                soundButton.colors = soundColors;
                soundsOn = false;
                
            }
        }
        
         
        public void EnableMusic() {
            // Same rule as EnableSound: missing or 0 means off, so the press enables the music
            // source and saves 1.
            if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix () + "MusicVolume") == 0) {
                PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "MusicVolume", 1);
                musicSource.enabled = true;	
                //MusicButton
                musicColors.normalColor = soundOnColor;
                musicButton.colors = musicColors;
                musicOn = true;
                
            } else {
                PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "MusicVolume", 0);
                musicSource.enabled = false;	
                //MusicButton
                musicColors.normalColor = soundOffColor;
                musicButton.colors = musicColors;
                musicOn = false;
                
            }
        }
        
        public void EnableBackground() {
			backgroundMenu.SetActive(true);
		}
				
		public void DisableBackground() {
			backgroundMenu.SetActive(false);
		}
	    
	    
	    public void ShowroomMenu()
		{
					
	        // Opening the showroom asks Showroom to spawn the selected car; closing only hides it.
	        if(!showroomMenuOn){
	            showroom.SetActive(true);
	            showroomMenuOn = true;
	            		
				Showroom.Instance.SpawnCar();
	            
	        }else{
	        	showroom.SetActive(false);
	            showroomMenuOn = false;
	            
	        } 
	        
	    }
	    
	    public void WeaponMenu()
		{
					
	        if(!weaponMenuOn){
	            weaponRoom.SetActive(true);
	            weaponMenuOn = true;
	            
	        }else{
	        	weaponRoom.SetActive(false);
	            weaponMenuOn = false;
	            
	        } 
	        
	    }
	    
	    public void UpgradeMenu()
		{
					
	        if(!upgradeMenuOn){
	            upgraderoom.SetActive(true);
	            upgradeMenuOn = true;
	            		
				// The upgrade room reuses the showroom car spawn.
				Showroom.Instance.SpawnCar();
	            
	        }else{
	        	upgraderoom.SetActive(false);
	            upgradeMenuOn = false;
	            
	        } 
	        
	    }
	    
	    public void CustomizeMenu()
		{
					
	        if(!customizeMenuOn){
	            customizeRoom.SetActive(true);
	            customizeMenuOn = true;
	            
	        }else{
	        	customizeRoom.SetActive(false);
	            customizeMenuOn = false;
	            
	        } 
	        
	    }
	    
	    public void TuningMenu()
		{
					
	        if(!tuningMenuOn){
	            tuningRoom.SetActive(true);
	            tuningMenuOn = true;
	            
	            // Tuning stops the showroom rotation when opened; closing does not restore it.
	            Showroom.Instance.RemoveShowroomRotation();
	            
	        }else{
	        	tuningRoom.SetActive(false);
	            tuningMenuOn = false;
	            
	        } 
	        
	    }
	    
	    public void TankMenu()
		{
					
	        if(!tankMenuOn){
	            tankRoom.SetActive(true);
	            tankMenuOn = true;
	            
	            // The tank room spawns through SpawnTank instead of SpawnCar.
	            Showroom.Instance.SpawnTank();
	            
	        }else{
	        	tankRoom.SetActive(false);
	            tankMenuOn = false;
	        }
	    }
	    
	    public void SelectCar(int carIndex){
	    	// Saves the index for later scenes and keeps a copy in activeCarIndex.
	    	PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "CarIndex", carIndex);
	    	activeCarIndex = carIndex;
	    }
	    
	    public void SelectScene(string selectedLevelIndex){
			// Saves the choice under both keys and schedules an ad, but loads no scene.
			PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix () + "SceneIndex", selectedLevelIndex);
			SetLevelStringName(selectedLevelIndex);
			
			StartCoroutine(showAdDelayed());
			
		}
		
		IEnumerator showAdDelayed(){
			yield return new WaitForSeconds(0.5f);
			// The interstitial is skipped while the AdManager object is inactive in the hierarchy.
			if(ALRORIOSingleton<AdManager>.I.gameObject.activeInHierarchy)
				ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
		}
		
		public void SetLevelStringName(string name) {
			PlayerPrefs.SetString (VehicleList.Instance.getPrefsPrefix () + "SelectedLevelGameObjectName", name);

		}
		
		/// <summary>
		/// Always loads the fixed speed scene; the saved scene index does not choose the scene.
		/// </summary>
		public void StartScene (){

			StartCoroutine(startSceneDelayed("GameSceneSP_Speed"));
		}

		IEnumerator startSceneDelayed(string selectedLevelName){

		  // Waits on scaled time; Start set timeScale to 1, so this is one real second unless the
		  // scale changed since.
		  yield return new WaitForSeconds(1.0f);
		  Application.LoadLevel(selectedLevelName);
		}
		
		public void DisplayingGUI(){
			
			if(coinsLabel.text != playerCoins.ToString())
				coinsLabel.text = "$" + playerCoins.ToString();
			
		}
		
		public void LowGraphics() {
			// The arguments are indices into the project's list of quality levels.
			QualitySettings.SetQualityLevel(1);
		}
		
		public void MedGraphics() {
			QualitySettings.SetQualityLevel(2);
		}
		
		public void HighGraphics() {
			QualitySettings.SetQualityLevel(3);
		}
		
		/// <summary>
		/// Adds 1500 to playerCoins and saves the new total.
		/// </summary>
		public void EarnVirtualItem(bool successful) {
	
			 // A false result changes nothing.
			 if(successful){

				
				playerCoins += 1500;
				PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerCoins", playerCoins);
				
				
				 
			 } else {
				
			 }
		}
		
		public void Exit(){
			Application.Quit();	
		}
		
		public void OpenURL(string mgURL){
			Application.OpenURL(mgURL);	
		}
		
		public void MenuNextLevel(){
			
			// Picks the level after the unlocked count: 4 unlocked gives Level 5. Only
			// SelectedLevelGameObjectName is written here, not SceneIndex.
			int currentLevelIndex = ALRORIOSingleton<MenuLevelManager>.I.unlockedLevelCount + 1;

        	string selectedLevelIndex = "Level " + currentLevelIndex;
			
			SetLevelStringName(selectedLevelIndex);
			
			StartCoroutine(showAdDelayed());
			StartCoroutine(startSceneDelayed("GameScene"));


		}
		
		public void LoadFreeDrive(){
			// Free drive uses one string for SceneIndex, the saved level name and the scene to
			// load.
			PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix () + "SceneIndex", "FreeDrive");
			
			SetLevelStringName("FreeDrive");
			
			StartCoroutine(showAdDelayed());
			StartCoroutine(startSceneDelayed("FreeDrive"));
		}
		
		public void SetSelectedLevel(int levelIndex) {
			// levelIndex must lie within mpLevels or the indexing throws; the chosen level's name
			// fills both header labels.
			selectedLevel = ALRORIOSingleton<MPLevelManager>.I.mpLevels[levelIndex];
			selectedLevelTitle.text = "LEVEL: "+selectedLevel.gameObject.name;
			playerStatsHeader.text = "PLAYER STATS: "+selectedLevel.gameObject.name;
			ALRORIOSingleton<MPLevelManager>.I.selectedLevelIndex = levelIndex;
		}
		
		public void AddBunchOfCash(int cash) {
			// Overwrites the saved total with cash instead of adding to it and leaves playerCoins
			// unchanged, so the label keeps the old amount until Start reads the key again.
			PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix () + "PlayerCoins", cash);
		}
		
		public void SetSelectedLevelType(GameObject g) {
			selectedModeLevels = g;
		}
		
		/// <summary>
		/// If selectedModeLevels is still null, EnableMenu throws after it has already hidden the
		/// panels.
		/// </summary>
		public void LoadSelectedLevelType(){
			EnableMenu(selectedModeLevels);
		}

}
