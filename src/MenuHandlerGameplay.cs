/*
 * Runs the in-game menus, pausing and scene changes through one component that Instance finds
 * lazily. Start restores saved sound and music choices under VehicleList's key prefix and takes
 * the time scale from GameManager. Pausing lowers Time.timeScale and disables every AudioSource
 * except one carrying Soundtracks, and resuming undoes both. Restarting, leaving or moving to the
 * next level hides the banner or schedules an interstitial, then loads a scene after a short
 * delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuHandlerGameplay : MonoBehaviour {
	
		/// <summary>
		/// Filled by Instance on first access and stays null until a MenuHandlerGameplay exists in
		/// the scene.
		/// </summary>
		private static MenuHandlerGameplay _Instance;
	    public  Slider totalEnergyBar;
	    public  Slider totalHPBar;
	    public Text totalPointsLabel;
	    public  Animator overSpeedBar;
	    public Text coinsNumberLabel;
	    public Text ringsNumberLabel;
	    public GameObject gameplayCanvas;
		public GameObject gameoverCanvas;
		public GameObject gamewinCanvas;
	    public GameObject loadingCanvas;
		public GameObject exitMenu;
		public Slider reloadLabel;
		public Analytics analytics;
		
		//SFX
		public AudioClip batterySFX;
		public AudioClip coinsSFX;
		public AudioClip lowBatterySFX;
		public AudioClip crashSFX;
		public AudioClip blastSFX;
		
		//Pause menu
		public GameObject optionsMenu;
		
		//Sounds UI
		public Image soundSprite;
		public Sprite soundsONSprite;
		public Sprite soundsOFFSprite;
		
		public bool optionsMenuOn;
		public bool exitMenuOn;
		public bool soundsOn;
		
		public GameObject lostPointsLabel;
		
		public GameObject[] disabledOnWeb;
		
		
		public AudioSource musicSource;
		
		//Timer pausing system
		public bool gamePaused;

	
		public static MenuHandlerGameplay Instance {
	        get {
	            if(_Instance == null) {
	                _Instance = FindObjectOfType<MenuHandlerGameplay>();
	            }
	            return _Instance;
	        }
	    }
	    
	    void Start () {
	        Soundtracks soundTrackManager = FindObjectOfType<Soundtracks>();
	        // This source carries Soundtracks, which is why FreezeGame, UnFreezeGame and
	        // OptionsMenu leave it enabled; with no Soundtracks object in the scene this line
	        // throws NullReferenceException.
	        musicSource = soundTrackManager.gameObject.GetComponent<AudioSource>();
	        
	        
	        
	        // Without an object named GameManagers the global time scale is not read and normal
	        // speed is used.
	        if(GameObject.Find("GameManagers") != null)
			Time.timeScale = ALRORIOSingleton<GameManager>.I.globalTimeScale;
			else
			Time.timeScale = 1;
			
			// A missing key leaves AudioListener.volume as it is and only marks sound as on.
			if (!PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix () + "PlayerVolume")) {
								soundsOn = true;
			} else {
				if (PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix () + "PlayerVolume") == 0) {
					AudioListener.volume = 0;
					soundsOn = false;
				} else {
					AudioListener.volume = 1;
					soundsOn = true;
				}
			}
			
			if (!PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix () + "MusicVolume")) {
				musicSource.enabled = true;	
			} else {
				if (PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix () + "MusicVolume") == 0) {
					musicSource.enabled = false;	
				} else {
					musicSource.enabled = true;	
				}
			}
	        
	    }
	    
	     public void EnableMenu(GameObject activeMenu)
		{
			
			// A null argument closes only the options menu and leaves the gameplay canvas as it
			// was.
			if(activeMenu == null){
				optionsMenu.SetActive(false);

			}else{
				// Any other call hides options, loading, exit and gameplay first, so the given
				// menu is shown with none of those four beside it.
				optionsMenu.SetActive(false);
				loadingCanvas.SetActive(false);
				exitMenu.SetActive(false);
				gameplayCanvas.SetActive(false);

				activeMenu.SetActive(true);
			}
	    }
	    
	    IEnumerator showAdDelayed(){
			yield return new WaitForSeconds(0.5f);
			ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
		}
	    
	    public void showAdFromPauseMainMenu() {
			ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
		}
		
		void showAdPause() {
			ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
		}
	    
	    void Update () {

	    	//Quit Game
	    	if(Input.GetKeyDown(KeyCode.Escape)){

	    		// Escape counts only while GameManager reports a game in progress.
	    		if(ALRORIOSingleton<GameManager>.I.inGame){
	    			StartCoroutine(ShowQuitDelayed());
	    		}
	    		
			}
	    }
	    
	    IEnumerator ShowExitDelayed(){
			
			yield return new WaitForSeconds(0.2f);
			EnableMenu(exitMenu);
		}
		
		IEnumerator ShowQuitDelayed(){
			
			// WaitForSeconds runs on scaled time, so while FreezeGame holds timeScale at 0.0001
			// this one-second wait stretches to about 10000 real seconds.
			yield return new WaitForSeconds(1f);
			ALRORIOSingleton<GameManager>.I.EndGame("Fail");

		}
	    
	    public void DisableMenu(GameObject activeMenu)
		{
	        activeMenu.SetActive(false);
	    }
	    
	    public void PauseGame () {
			if (gamePaused) {// If true then gameTime enable
				// Resuming restores time and audio before the gameplay canvas returns; pausing
				// shows the banner, freezes, then opens options.
				gamePaused = false;
				ALRORIOSingleton<TimeManager>.I.isGamePaused = false;
				
				UnFreezeGame();
				EnableMenu(gameplayCanvas);
				ALRORIOSingleton<AdManager>.I.HideBanner();
				
				Debug.Log("Game was paused, resuming...");
				
			} else {// If false then gameTime disable
				gamePaused = true; 
				ALRORIOSingleton<AdManager>.I.DisplayBanner();
				
				FreezeGame();
				EnableMenu(optionsMenu);
				ALRORIOSingleton<TimeManager>.I.isGamePaused = true;
				
				Debug.Log("Game was running, pausing...");

			}
		}

		
		public void FreezeGame(){
		
			AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
			// Because the scale is 0.0001 rather than 0, scaled timers still advance, by 0.0001 s
			// per real second.
			Time.timeScale = 0.0001f;
			
			foreach( var audio in audioSources )
			{
			  // Sources on a Soundtracks object keep playing, so music continues while the game is
			  // frozen.
			  if(audio.GetComponent<Soundtracks>() == null){
					audio.enabled = false;
				}
			}

			
		}
		
		
		public void UnFreezeGame(){
			AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
			// Restores GameManager's global scale without the GameManagers check that Start and
			// OptionsMenu use to fall back to 1.
			Time.timeScale = ALRORIOSingleton<GameManager>.I.globalTimeScale;
			
			
			foreach( var audio in audioSources )
			{
			  if(audio.GetComponent<Soundtracks>() == null){
					audio.enabled = true;
				}
			}
			// Clears the options flag so the next OptionsMenu call opens the menu again.
			optionsMenuOn=false;
		}
	
			
		public void OptionsMenu()
		{
			
			AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
			// Opening runs at normal speed (timeScale 1) while muting every non-music source;
			// closing restores the global scale, or 1, and re-enables them.
			if(!optionsMenuOn){
	            EnableMenu(optionsMenu);
	            Time.timeScale = 1;
	            optionsMenuOn = true;
	            
	            foreach( var audio in audioSources )
				{
					if(audio.GetComponent<Soundtracks>() == null){
						audio.enabled = false;
					}
				}
	        }else{
	        	EnableMenu(null);
	        	if(GameObject.Find("GameManagers") != null)
					Time.timeScale = ALRORIOSingleton<GameManager>.I.globalTimeScale;
				else
					Time.timeScale = 1;
	        	
	        	optionsMenu.SetActive(false);
	            optionsMenuOn = false;
	            
	            foreach( var audio in audioSources )
				{
					
					if(audio.GetComponent<Soundtracks>() == null){
						audio.enabled = true;
					}
				}
	            
	        }
		}
		
		/// <summary>
		/// Flips the saved sound flag; a missing or nonzero saved value counts as on and becomes 0.
		/// </summary>
		public void EnableSound() {
            if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume") && PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume") == 0) {
                PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume", 1);
                AudioListener.volume = 1;
                soundSprite.sprite = soundsONSprite;
                soundsOn=true;
                
            } else {
                PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix () + "PlayerVolume", 0);
                AudioListener.volume = 0;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn=false;
                
            }
        }
        
        public void ResetCar() {

            // Moves the object FindGameObjectWithTag returns for Player to the spawner's pose;
            // throws if either the spawner or a Player-tagged object is absent.
            SceneVehicleSpawner spawner = FindObjectOfType<SceneVehicleSpawner>();
            GameObject.FindGameObjectWithTag("Player").transform.position = spawner.transform.position;
            GameObject.FindGameObjectWithTag("Player").transform.rotation = spawner.transform.rotation;
		}
		
		public void RestartScene(){
			// The banner is hidden at once; the interstitial and reload follow inside
			// RestartSceneNoAd.
			ALRORIOSingleton<AdManager>.I.HideBanner();
			StartCoroutine(RestartSceneNoAd());
		}
		/// <summary>
		/// Interstitial is shown 0.2 s after the call and the scene reloads 0.4 s later, giving the
		/// ad time to open; real seconds, so a paused game leaves as quickly.
		/// </summary>
		private IEnumerator RestartSceneNoAd(){

			yield return new WaitForSecondsRealtime(0.2f);
			ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
			yield return new WaitForSecondsRealtime(0.4f);
			Application.LoadLevel(Application.loadedLevelName);
		}
		
		public void MainMenu(){
			// Same timing as RestartScene, but the target is the scene named MainMenu.
			ALRORIOSingleton<AdManager>.I.HideBanner();
			StartCoroutine(MainMenuNoAd());
		}
		
		private IEnumerator MainMenuNoAd(){
			
			yield return new WaitForSecondsRealtime(0.2f);
			ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
			yield return new WaitForSecondsRealtime(0.4f);
			Application.LoadLevel("MainMenu");
		}
		
		
		public void OpenURL(string mgURL){
			Application.OpenURL(mgURL);	
		}
		
		public void Exit(){
			Application.Quit();	
		}
		
		
		
		public void NextLevel(){
			
			// Example: a current level of Level 7 gives 7, so the level saved and loaded next is
			// Level 8.
			int currentLevelIndex = ParseLevelData();
        	
        	currentLevelIndex += 1; //index after the current one
        	string selectedLevelIndex = "Level " + currentLevelIndex;
			
			Debug.Log(selectedLevelIndex);
        	
			// SceneIndex and SelectedLevelGameObjectName both receive the same Level N string.
			PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix () + "SceneIndex", selectedLevelIndex);
			

			// The ad comes after 0.5 s and the scene after 1 s of scaled time, so a frozen time
			// scale delays both.
			StartCoroutine(showAdDelayed());
			SetLevelStringName(selectedLevelIndex);
			StartCoroutine(startSceneDelayed("GameScene"));
		}
		
		public void SetLevelStringName(string name) {
			PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix () + "SelectedLevelGameObjectName", name);
		}
		
		IEnumerator startHomeDelayed(){
		  yield return new WaitForSeconds(1.0f);
		  // Loads the scene at build index 0 after one scaled second.
		  Application.LoadLevel(0);
		}

		IEnumerator startSceneDelayed(string selectedLevelName){

		  yield return new WaitForSeconds(1.0f);
		  Application.LoadLevel(selectedLevelName);
		}
		
		
		public int ParseLevelData(){

			string completeLevelName = ALRORIOSingleton<SimulatorManager>.I.currentLevelName; //Level 999
			// Only the token after the first space is read: Level 12 splits into Level and 12 and
			// returns 12. A name without a space throws IndexOutOfRangeException, and a
			// non-numeric token throws FormatException.
			string[] levelNumber = completeLevelName.Split(' ');
			
			return int.Parse(levelNumber[1]);

        	
        }
		
		void DisableForWeb(){
			foreach(GameObject g in disabledOnWeb){
				g.SetActive(false);	
			}
		}


    
}
