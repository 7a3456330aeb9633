/*
 * Central singleton that runs a game session. On start it measures the screen's world edges, loads
 * saved characters, coins, high score and settings from PlayerPrefs, spawns the selected character
 * and shows the menu. A key press in the ready state starts leg and pickup spawning, and game over
 * shows the end panel, with an interstitial every third game. Score and coins go through static
 * properties that also refresh their labels. It also times free spins with a wait that grows with
 * the number of spins taken, using a clock that falls back to system UTC.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	// Singleton
	public static GameManager Instance;
	/// <summary>
	/// Inspector entry pairing a character id with its prefab and its default unlock state;
	/// LoadData turns the list into lookup tables keyed by id.
	/// </summary>
	[System.Serializable]
	public class PlayerData{
		public string id = "001";
		public bool unlocked;
		public PlayerControl prefab;
		public string price = string.Empty;
	}
	/// <summary>
	/// Default world x edges until Initialize measures them from the camera; Gift and PickupManager
	/// use them as the play area bounds.
	/// </summary>
	public static float ScreenLeft = -19f;
	public static float ScreenRight = 19f;
	public static string mCurrentCharId = "001";
	public static int mGachaGold = 100;
	public GameState mGameState;
	public GameTheme mGameTheme;
	public static bool SoundOff = false;
	public static bool BatterySave = false;
	public PlayerControl mPlayer;
	public GameObject mBlackFade;
	public MenuPanel menuPanel;
	public GamePanel gamePanel;
	public EndPanel endPanel;
	public PausePanel pausePanel;
	public CharacterPanel characterPanel;
	public PrizePanel prizePanel;
	public GiftPanel giftPanel;
	public SettingPanel settingPanel;
	public EveryPlayPanel everyPlayPanel;
	public UILabel coinLabel;
	public bool debug = false;
	public List<PlayerData> mPlayerPrefabs;
	Dictionary<string,PlayerControl> characterPrefabs = new Dictionary<string, PlayerControl>();
	/// <summary>
	/// Unlock state per id: the inspector's bool at first, then the string read back from
	/// PlayerPrefs, so every check compares ToString() with "True".
	/// </summary>
	[HideInInspector]
	public Hashtable characterData = new Hashtable();
	/// <summary>
	/// Sentinel meaning the saved date has not been read yet; GetTimeToNextSpin loads it on first
	/// use, and an empty string afterwards means no spin date was ever saved.
	/// </summary>
	private string lastFreeSpinDate = "NULLDATE";

	private int highScore = 0;
	/// <summary>
	/// These static accessors forward to the singleton, so they only work after Awake has set
	/// Instance.
	/// </summary>
	public static int HighScore {
		get{ return Instance.highScore;}
		set { Instance.highScore = value;}
	}
	private int score = 0;
	public static int Score{
		// Setting the score also pushes it to the game panel's label.
		set{ Instance.score = value; Instance.gamePanel.UpdateScoreLabel(value);}
		get{ return Instance.score;}
	}
	private int coin = 0;
	public static int Coin{
		set{ 
			Instance.coin = value;
			Instance.coinLabel.text = Coin + string.Empty;}
		get{ return Instance.coin;}
	}
	/// <summary>
	/// Static, so the count of finished games survives GameReset's scene reload and keeps the
	/// every-third-game interstitial counting across runs.
	/// </summary>
	private static int _gameCount;

	public static int GameCount{
		get{ return _gameCount;}
		private set{ _gameCount = value;}
	}
	// Use this for initialization
	void Awake(){
		Instance = this;
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		// The fade overlay is only created when no object named BlackFade exists yet, so one copy
		// is kept.
		if(mBlackFade != null && GameObject.Find("BlackFade") == null)
		{
			GameObject obj = Instantiate(mBlackFade);
			obj.name = "BlackFade";
		}
	}
	void Start () {
		Initialize ();
	}
	float monsterSpawnDistance = 10;
	private void Initialize()
	{
		// Edges are measured before LoadData and InitGame because PickupManager.Init reads them to
		// set its drop range.
		ScreenLeft = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		ScreenRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0)).x;
		LoadData ();
		InitGame ();
	}
	//初始化遊戲
	private void InitGame()
	{
		mGameState = GameState.GameReady;
		PickupManager.Instance.Init ();
		BackGround.Instance.Init();
		SDKManager.Instance.InitSDK ();
		InitPlayer ();

		menuPanel.Show();
		if (GameObject.Find ("BlackFade") != null)
			GameObject.Find ("BlackFade").GetComponent<BlackFade> ().Fade ();
	}
	public void InitPlayer()
	{
		if (mPlayer != null)
			Destroy (mPlayer.gameObject);
		// mCurrentCharId must be one of the ids from mPlayerPrefabs, since the dictionary indexer
		// throws on an unknown key; any previous player object is destroyed first so only one
		// exists.
		mPlayer = Instantiate (characterPrefabs [mCurrentCharId]);
		mPlayer.transform.parent = transform;
		mPlayer.transform.position = new Vector3 (0, -4.8f, 0);
		mPlayer.InitShadow ();
	}
	//鍵盤，滑鼠控制事件
	void Update () {
		// Key presses are ignored while the pointer is over a UI widget or the character panel is
		// open, so using the UI does not also start a run.
		if (UICamera.hoveredObject != null || Instance.characterPanel.gameObject.activeSelf)
			return;
		if(Input.anyKeyDown && mGameState == GameState.GameReady){
			StartGame();
		}
	}

	public PlayerControl GetPlayerCtrl()
	{
		return mPlayer;
	}
	//產生怪物

	public void SetMonster(GameObject mon)
	{
		// The spawn point is a random direction scaled to monsterSpawnDistance in the XZ plane
		// around the player: a direction of (0.6, 0.8) gives an offset of (6, 0, 8).
		Vector2 spawn_offset = UnityEngine.Random.insideUnitCircle.normalized * monsterSpawnDistance;
		Vector3 start_pos = mPlayer.transform.position + new Vector3 (spawn_offset.x, 0, spawn_offset.y);
		GameObject enemy = Instantiate(mon, start_pos, Quaternion.identity);
		enemy.transform.LookAt (mPlayer.transform);

	}

	public void AddScore(int v)
	{
		Score += v;
	}
	public void UpdateCoin(int v)
	{
		Coin += v;
		// Coins are written to PlayerPrefs at once, unlike the score.
		PlayerPrefs.SetInt ("Coin", Coin);
		PlayerPrefs.Save ();
	}

	//開始遊戲
	public void StartGame()
	{
		mGameState = GameState.GameRun;
		SoundManager.Instance.PlaySoundByType (GameSoundType.TapTapStart);
		menuPanel.Hide();
		gamePanel.Show();
		LegManager.Instance.StartSpawn ();
		// The first pickup drops 0.8 s after start; from then on each gift that ends schedules the
		// next one through SpawnCoin.
		PickupManager.Instance.SpawnCoin (0.8f);
		Score = 0;
	}

	public void GameReset()
	{
		// Reloads scene 0, so scene objects start over while static fields such as GameCount keep
		// their values.
		Application.LoadLevel (0);
	}
	public void PreGameOver()
	{
		// GameOver is invoked by name 0.3 s later.
		Invoke ("GameOver", 0.3f);
	}
	//遊戲結束
	public void GameOver(){
		mGameState = GameState.GameFail;
		GameCount++;
		// The interstitial appears after games 3, 6, 9 and so on.
		if (GameCount % 3 == 0) {
			SDKManager.Instance.ShowInterstitial();
		}
		gamePanel.Hide ();
		endPanel.Show ();
	}

	//讀取玩家數據
	public void LoadData()
	{
		characterData.Clear ();
		characterPrefabs.Clear ();
		// Dictionary.Add and Hashtable.Add throw on a duplicate key, so each PlayerData id must be
		// unique.
		foreach (PlayerData p in mPlayerPrefabs) {
			characterPrefabs.Add (p.id, p.prefab);
			characterData.Add (p.id, p.unlocked);
		}
		// The saved format is id,state pairs joined by ';', for example "001,True;002,False";
		// saved entries override the inspector defaults, add ids not in the list, and are stored
		// as strings.
		string r = PlayerPrefs.GetString ("Characters");
		if(!r.Equals(string.Empty))
		{
			string[] ret = r.Split(';');
			foreach(string s in ret)
			{
				string[] val = s.Split(',');
				characterData[val[0]] = val[1];
			}
		} 
		mCurrentCharId = PlayerPrefs.GetString("CurrentCharId","001");
		Coin = PlayerPrefs.GetInt ("Coin", 0);
		HighScore = PlayerPrefs.GetInt ("HighScore", 0);
		SoundOff = PlayerPrefs.GetInt ("SoundOff",0) > 0;
		BatterySave = PlayerPrefs.GetInt ("BatterySave",0) > 0;

		// Turning sound off both disables the main camera's listener and sets the global volume to
		// 0.
		if (!SoundOff) {
			Camera.main.GetComponent<AudioListener> ().enabled = true;
			AudioListener.volume = 1;
		} else {
			Camera.main.GetComponent<AudioListener> ().enabled = false;
			AudioListener.volume = 0;
		}
		// The merged state is written straight back, so ids present only in the inspector list get
		// saved too.
		SaveData ();

	}
	public void SaveData()
	{
		PlayerPrefs.SetString("CurrentCharId",mCurrentCharId);
		PlayerPrefs.SetInt ("Coin", Coin);
		string s = string.Empty;
		foreach (DictionaryEntry d in characterData) {
			// Builds the same id,state; format LoadData parses; the trailing ';' is cut off next.
			s += d.Key.ToString () + "," + d.Value.ToString () + ";";
		}
		s = s.Substring (0,s.Length - 1);
		PlayerPrefs.SetString ("Characters", s); 
		PlayerPrefs.Save ();
	}

	//設定玩家已解除人物
	public void UnLockCharacterById(string id)
	{
		if (characterData != null) {
			// Stores the string "True", the form LoadData reads back and the checks compare
			// against.
			characterData[id] = "True";
		}
		SaveData ();
	}

	//是否人物已解除
	public bool IsUnLockById(string id)
	{
		// A bool true from the inspector also prints as "True", so both kinds of stored value
		// match.
		if (characterData != null && characterData[id].ToString().Equals("True")) {
			return true;
		}
		return false;
	}

	public int GetUnlockCharacterNum()
	{
		int unlockedCharacter = 0;
		foreach (DictionaryEntry d in characterData) {
			if(d.Value.ToString().Equals("True"))
				unlockedCharacter += 1;
		}
		return unlockedCharacter;
	}

	/// <summary>
	/// Returns the time until the next free spin; zero or less means one is ready. The wait after
	/// the last spin depends on TotalSpinsCount: 3, 6, 30, 60, 180 and then 360 minutes. For
	/// example, a count of 3 with the last spin 10 minutes ago gives 30 - 10 = 20 minutes.
	/// </summary>
	public TimeSpan GetTimeToNextSpin ()
	{
		string total = PlayerPrefs.GetString ("TotalSpinsCount", "0");
		if (lastFreeSpinDate == "NULLDATE") {
			lastFreeSpinDate = PlayerPrefs.GetString ("LastFreeSpinDate", string.Empty);	
		}

		if (lastFreeSpinDate == string.Empty) {
			int total_int = int.Parse (total);
			
			if (total_int <= 1) {
				return TimeSpan.FromMinutes (0);
			} else {
				// With no saved date past the first spin, the clock starts now, which also counts
				// as a spin.
				SetLastFreeSpinDateAsNow ();
				return TimeSpan.FromMinutes (359);	
			}
			
			
		} else {
			
			DateTime prevSpinDate;
			
			try {
				// Dates are stored as UTC file-time ticks in a string; text that does not parse
				// restarts the clock the same way.
				prevSpinDate = DateTime.FromFileTimeUtc (Convert.ToInt64 (lastFreeSpinDate));
			} catch (FormatException) {
				
				SetLastFreeSpinDateAsNow ();
				return TimeSpan.FromMinutes (359);
			}
			
			DateTime nowDate = getNowTime();
			
			TimeSpan diff = ClampTimeSpan (nowDate.Subtract (prevSpinDate));
			int total_int = int.Parse (total);
			if (total_int <= 1) {
				return TimeSpan.FromMinutes (3) - diff;
			} else if(total_int == 2){
				return TimeSpan.FromMinutes (6) - diff;
			} else if(total_int == 3){
				return TimeSpan.FromMinutes (30) - diff;
			} else if(total_int == 4){
				return TimeSpan.FromMinutes (60) - diff;
			} else if(total_int == 5){
				return TimeSpan.FromMinutes (180) - diff;
			} else {
				return TimeSpan.FromMinutes (360) - diff;
			}
		}
	}
	
	/// <summary>
	/// Elapsed time below -1 s means the clock went back. The last spin date is then reset to now
	/// and zero elapsed is returned, so the caller gives the full wait of the current tier, for
	/// example 6 minutes at count 2. Unlike SetLastFreeSpinDateAsNow, this does not count a spin.
	/// </summary>
	private TimeSpan ClampTimeSpan (TimeSpan t)
	{
		
		if (t.TotalSeconds >= -1) {
			return t;
		}
		
		//平台前端時間有修改
		
		DateTime now = getNowTime();
		string dtFile = now.ToFileTimeUtc ().ToString ();
		
		PlayerPrefs.SetString ("LastFreeSpinDate", dtFile);
		PlayerPrefs.Save ();
		lastFreeSpinDate = dtFile;
		
		return TimeSpan.FromMinutes (0);
	}
	
	public void SetLastFreeSpinDateAsNow ()
	{
		
		// Each recorded spin raises TotalSpinsCount, moving GetTimeToNextSpin to its next, longer
		// wait tier.
		int total_spin_count = int.Parse (PlayerPrefs.GetString ("TotalSpinsCount", "0"));
		total_spin_count++;
		PlayerPrefs.SetString ("TotalSpinsCount", total_spin_count + string.Empty);
		
		
		DateTime now = getNowTime();
		string dtFile = now.ToFileTimeUtc ().ToString ();
		
		PlayerPrefs.SetString ("LastFreeSpinDate", dtFile);
		PlayerPrefs.Save ();
		lastFreeSpinDate = dtFile;
	}
	/// <summary>
	/// Prefers UnbiasedTime converted to UTC and falls back to DateTime.UtcNow if that call throws,
	/// so callers always get a UTC time.
	/// </summary>
	public DateTime getNowTime ()
	{
		try {
			DateTime dt = UnbiasedTime.Instance.Now ();
			return dt.ToUniversalTime ();
		} catch {
		}
		return DateTime.UtcNow;
	}

	public void CaptureScreen(UITexture photo)
	{
		CaptureCam.Instance.Capture ();
		StartCoroutine (WriteCapture(photo));
	}
	IEnumerator WriteCapture(UITexture photo)
	{
		// Waits 1.6 s after starting the capture before writing Share.png into the given texture.
		yield return new WaitForSeconds (1.6f);
		CaptureCam.Instance.WriteCapture ("Share.png", photo);
	}
	public void SharePhoto()
	{
		string destination = System.IO.Path.Combine(Application.persistentDataPath, "Share.png");
	}

	public void PurchaseVIP()
	{
		SDKManager.Instance.Purchase ("com.meltavik.squashybug.ghskyvip", true);
	}

	public void PurchaseVIPOK(string iapId)
	{
		// Only the last three characters of the product id are checked; an id ending in "vip" sets
		// the saved VIP flag.
		string test = iapId.Substring (iapId.Length - 3, 3);
		if (test.Equals ("vip")) {
			PlayerPrefs.SetInt("meltavik_vip",1);
			PlayerPrefs.Save ();
		}
	}

}
