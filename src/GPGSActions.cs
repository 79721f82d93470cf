using UnityEngine;
using System;
using System.Text;

/**
 * Main Google Play Game Services handler class (singleton). 
 * Hooks for real-time multiplayer, authentication, and leaderboard management.
 */
public class GPGSActions : ALRORIOSingleton<GPGSActions>
{

	public string lead_ID;		/**<Leaderboard identifier;*/
	public string _lastReceivedMessage = string.Empty;	/**<Last recieved transform bsed communication. */

	public bool _isGameInProgress,_isGameOver;		/**<Game in progress and game over states. */
	private bool callOverOnce;						/**<Game over called once to start. */
	public float _lastMessageTime;					/**<Time that last message is recieved. */
	public bool isSingle;							/**<MP handling scene management state. */

	#region RTMP and lifecycle management

	/**
	 * Authorization of player at application start.
	 */
	public void AuthUser() {
	}

	/**
	 * Leadeboard show method.
	 */
	public void ShowLeaderboard(string leaderboardID)
	{
	}

	/**
	 * Loads the scores for a given leaderboard.
	 */
	public void LoadScoresForLeaderboard (string lead_ID)
	{
	}

	/**
	 * Publish a score.
	 */
	public void SubmitLeaderboardScore(int score)
	{
	}

	/**
	 * Submit a score for a given leaderboard(ID) sent from string parameter.
	 * @param lid Leaderboard ID.
	 * @param score Current score to be submitted based on activity.
	 * @return Void.
	 */
	public void SubmitScoreForLeaderboard ( string lid, int score ) {
	}

	/**
	 * Display all your leaderboards.
	 */
	public void ShowLeaderboards()
	{
	}

	/**
	 * Get a leaderboard metadata object.
	 */
	public void GetLeaderBoardMeta()
	{
	}

	/**
	 * Start a quick-game match.
	 */
	public void StartQuickMatch()
	{
	}

	/**
	 * Get the current participant's ID.
	 */
	public string GetCurrentParticipantId()
	{
		// This returns an empty string, never a participant ID.
		return string.Empty;
	}

	/**
	 * Start share to share URL in browser. Share of additional parameter.
	 * @param url Target URL.
	 * @return Void.
	 */
	public void ShowShare(string url)
	{
		Application.OpenURL(url);
	}

	/**
     * Convert a time message to a byte array using UTF8 encoding.
     */
	public void SendMessageUnreliable()
	{
		byte[] message = Encoding.UTF8.GetBytes("Current time: " + DateTime.Now);
	}

	/**
	 * Encode transform of player based on all parameters of vehicle states; local position, rotation, velocity, steering input, gas input, brake input, forward, and last checkpoint collided with.
	 * @param floats and variable / object of methods of data collection
	 * @return Void.
	 */
	public void SendTransformUnreliable(string code, float ppX, float ppY, float ppZ, float prX, float prY, float prZ, float pvX, float pvY, float pvZ, float swI, float gI, float bI, bool forward, int lcp)
	{
		// The message is 15 comma-separated fields: code, twelve floats at two decimals, forward
		// as "True" or "False", then lcp. Example: code "T" and ppX 1.234 start "T,1.23".
		byte[] message = Encoding.UTF8.GetBytes(code + "," + ppX.ToString("F2") + "," + ppY.ToString("F2") + "," + ppZ.ToString("F2") + "," + prX.ToString("F2") + "," + prY.ToString("F2") + "," +  prZ.ToString("F2") + "," + pvX.ToString("F2") + "," + pvY.ToString("F2") + "," + pvZ.ToString("F2") + "," + swI.ToString("F2") + "," + gI.ToString("F2") + "," + bI.ToString("F2") + "," + forward.ToString() + "," + lcp.ToString());
	}

	/**
	 * Encode player input based on all parameters of vehicle; steering input, gas input, and brake input.
	 * @param floats and variable / object of methods of input data collection
	 * @return Void.
	 */
	public void SendInputUnreliable(float steer, float throttle, float brake)
	{
		// The format is "I,steer,throttle,brake", with floats in default ToString and not rounded
		// to two decimals.
		byte[] message = Encoding.UTF8.GetBytes("I" + "," + steer + "," + throttle + "," +  brake);
	}

	/**
	 * Encode player position status.
	 * @param status Position status.
	 * @return Void.
	 */
	public void SendPositionUnreliable(bool status)
	{
		// bool.ToString gives "True" or "False", for example "P,True".
		byte[] message = Encoding.UTF8.GetBytes("P" + "," + status);
	}

	/**
	 * Encode quit message for networked peer disconnection.
	 * @return Void.
	 */
	public void SendQuitUnreliable ()
	{
		// The receive side compares the whole decoded text with "PlayerQuit", so both strings must
		// match exactly.
		byte[] message = Encoding.UTF8.GetBytes ("PlayerQuit");
	}

	/**
	 * Encode peer carIndex info on initialization.
	 */
	public void SendCarIdReliable(int carIndex)
	{
		// Example: car 3 encodes as "C,3".
		byte[] message = Encoding.UTF8.GetBytes("C" + "," + carIndex);
	}

	/**
	 * Clean up current GPG session back to quick play screen.
	 */
	public void LeaveRoom()
	{
	}

	void Start ()
	{
	}

	#endregion

	#region Authentication Methods
	
	/**
	 * Authentication checker for success.
	 * @return Boolean true.
	 */
	public bool IsSignedIn ()
	{
		// This always returns true, with no actual sign-in check.
		return true;
	}

	#endregion

	#region Scene management
	
	/**
	 * Scene management object variable passed to method via string value in inspector / UI to be passed forward. Saves persistent variables for user to continue in scene.
	 * Multiplayer version.
	 * @param levelNum Upon calling (UI Inspector), string parameter is assigned "Level " + Level#; saved as PlayerPref variable for persistence in next scene and load scene.
	 * @return Void.
	 */
	public void QuickSceneMatch(string levelNum)
	{
		// Both keys get "Level " plus levelNum under the VehicleList prefs prefix, so "2" stores
		// "Level 2". isSingle false lets Update load GameSceneMP once a game is in progress.
		PlayerPrefs.SetString (VehicleList.Instance.getPrefsPrefix () + "SceneIndex", "Level " + levelNum);
		PlayerPrefs.SetString (VehicleList.Instance.getPrefsPrefix () + "SelectedLevelGameObjectName", "Level " + levelNum);
		isSingle = false;
	}

	/**
	 * Scene management object variable passed to method via string value in inspector / UI to be passed forward. Saves persistent variables for user to continue in scene.
	 * Singleplayer version.
	 * @param levelNum Upon calling (UI Inspector), string parameter is assigned "Level " + Level#; saved as PlayerPref variable for persistence in next scene and load scene.
	 * @return Void.
	 */
	public void QuickSceneMatchSingle(string levelNum)
	{
		PlayerPrefs.SetString (VehicleList.Instance.getPrefsPrefix () + "SceneIndex", "Level " + levelNum);
		PlayerPrefs.SetString (VehicleList.Instance.getPrefsPrefix () + "SelectedLevelGameObjectName", "Level " + levelNum);
		isSingle = true;
		// The scene is loaded by name, so "GameSceneSP" must be in the build settings.
		Application.LoadLevel("GameSceneSP");
	}

	/**
	 * Scene management quit match back to main menu.
	 * @return Void.
	 */
	public void QuitMatchMainMenu()
	{
		Application.LoadLevel("MainMenu");
	}

	/**
	 * Scene management quit match: resets the time scale and ends the game as player death.
	 */
	public void QuitMatch()
	{
		// Time scale returns to 1 before ending, so a paused game does not stay frozen.
		Time.timeScale = 1f;
		ALRORIOSingleton<GameManager>.I.EndGame("PlayerDeath");
	}

	#endregion

	/**
	 * Main skeleton for checking for game play states.
	 */
	void Update ()
	{
		// The multiplayer scene loads only after the waiting-room callback sets _isGameInProgress,
		// and only when isSingle is false.
		if (_isGameInProgress && !isSingle) {
			Application.LoadLevel ("GameSceneMP");
		}
		// callOverOnce is only ever set true here, so game-over handling runs once for this
		// instance.
		if (_isGameOver && !callOverOnce) {
			_isGameInProgress = false;
			callOverOnce = true;
		}
	}

	void OnEnable () {
	}

	void OnDisable () {
	}

	void onWaitingRoomCompletedEvent (bool didSucceed)
	{
		// A failed waiting room also clears the in-progress flag.
		_isGameInProgress = didSucceed;
	}

	void onDisconnectedOrLeftRoom ()
	{
		_isGameInProgress = false;
	}

	/**
	 * Called on received message. Stores the message and its time; a quit message ends the game.
	 */
	void onRealTimeMessageReceivedEvent (string senderParticipantId, byte[] message)
	{
		string s = Encoding.UTF8.GetString(message);
		_lastReceivedMessage = string.Format (s);
		// MP_GameManager must be on the same GameObject.
		_lastMessageTime = gameObject.GetComponent<MP_GameManager> ().timeSinceStart;
		// Only an exact "PlayerQuit" ends the game. Every other message is just stored with its
		// time.
		if (s == "PlayerQuit") {
			_isGameOver = true;
			gameObject.GetComponent<MP_GameManager>().disconnectQuit = true;
		}
	}
}
