// The jobs of ../shared/JOBS.md, each run from its start in the scene that the example builds.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using static UnityEngine.Application;
using Xunit;
using static Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts from Load, so no saved data or scene objects carry over between tests.
/// </summary>
public class JobTests {
	// A fresh install (an empty data folder, with the given prefs), then level 0 loaded.
	static GameManager Load(Action prefs = null, Action<GameManager> scene = null) {
		// PlayerPrefs reloads whenever the data path changes, so a new temporary folder gives an
		// empty store, and prefs written next land there before the level reads them.
		persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		prefs?.Invoke();
		// The scene callback runs after Build but before any frame, so fields it sets, such as the
		// theme, are in place when Awake and Start run.
		levels = new Action[] { () => { Level.Build(); scene?.Invoke(All<GameManager>()[0]); } };
		LoadLevel(0);
		// 0.1 s is 6 frames, enough for every Awake and Start in the new scene to run.
		Run(0.1f);
		return GameManager.Instance;
	}
	static void Press() {
		// Frame clears anyKeyDown at its end, so the key counts for the first of the 6 frames
		// only.
		Input.anyKeyDown = true;
		Run(0.1f);
	}
	static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
	/// <summary>
	/// The clip last given to the sound source, which is the last sound played.
	/// </summary>
	static string Sound => SoundManager.Instance.GetComponent<AudioSource>().clip.name;
	// A foot comes down on the player, touching it twice.
	static void StepOnPlayer() {
		// The [0] index fails if no body has spawned, so 3.5 s of frames run first; the second
		// touch meets PlayerControl's stepped guard and must change nothing.
		Run(3.5f);
		for (int i = 0; i < 2; i++)
			Level.Touch(GameManager.Instance.GetPlayerCtrl(), All<BodyMove>()[0].leftLeg.legObj);
	}

	[Fact]
	public void StartReadsSavedDataAndShowsMenu() {
		GameManager game = Load(() => { PlayerPrefs.SetInt("Coin", 7); PlayerPrefs.SetInt("SoundOff", 1); });
		Equal(GameState.GameReady, game.mGameState);
		True(game.menuPanel.gameObject.activeSelf);
		Equal(new Vector3(0, -4.8f), game.GetPlayerCtrl().transform.position);
		Equal("7", game.coinLabel.text);
		False(Camera.main.GetComponent<AudioListener>().enabled);
		// With precision 0 both sides are rounded to whole numbers, so any edge from −19.5 to
		// −18.5 passes.
		Equal(-19, GameManager.ScreenLeft, 0);
		Run(1);
		// By then the fade (0.5 s) has deactivated its object, and Find skips inactive objects.
		Null(GameObject.Find("BlackFade"));
	}

	[Fact]
	public void KeyStartsRoundUnlessOverWidgetOrCharacterPanel() {
		GameManager game = Load();
		// A hovered widget and then an open character panel must each stop the key from starting a
		// round; only the third press does.
		UICamera.hoveredObject = game.coinLabel.gameObject;
		Press();
		UICamera.hoveredObject = null;
		game.characterPanel.gameObject.SetActive(true);
		Press();
		Equal(GameState.GameReady, game.mGameState);
		game.characterPanel.gameObject.SetActive(false);
		Press();
		Equal(GameState.GameRun, game.mGameState);
		Equal("TapTapStart", Sound);
		False(game.menuPanel.gameObject.activeSelf);
		Equal("0", game.gamePanel.scoreLabel.text);
		Empty(All<Gift>());
		// No pickup exists at the start of the round, and exactly one within 0.8 s.
		Run(0.8f);
		Single(All<Gift>());
	}

	[Fact]
	public void LegsWalkInFromBothSidesAndLeave() {
		Load();
		Press();
		Run(LegManager.Instance.spawnDelay - 0.2f);
		Empty(All<BodyMove>());
		// Runs until bodies from both sides exist, told apart by isLeft.
		while (All<BodyMove>().Select(b => b.isLeft).Distinct().Count() < 2)
			Run(0.5f);
		Transform left = All<BodyMove>().First(b => b.isLeft).leftLeg.transform, right = All<BodyMove>().First(b => !b.isLeft).leftLeg.transform;
		float leftX = left.position.x, rightX = right.position.x, legX = right.localPosition.x;
		Run(2);
		// The left body's leg moves toward larger x and the right body's toward smaller x, while
		// the right leg's local x still grows, since its parent is turned about y.
		True(left.position.x > leftX && right.position.x < rightX && right.localPosition.x > legX);
		NotNull(right.Find("Foot").Find("FootDust"));
		True(left.Find("shadow").localScale.x > 0 && right.Find("shadow").localScale.x < 0);
		// The implicit bool turns false once the leg is destroyed, so legX keeps its last local x
		// before leaving.
		while (right) {
			legX = right.localPosition.x;
			Run(1 / 60f);
		}
		InRange(legX, 74, 76);
		Run(8);
		True(LegManager.Instance.spawnTime < 5);
		// A fresh load with the second beach theme must spawn the beach body.
		Load(null, g => g.mGameTheme = GameTheme.ThemeBeach2);
		Press();
		Run(3.5f);
		Equal("BeachBody", All<BodyMove>()[0].gameObject.name);
	}

	[Fact]
	public void PickupsDropAsGiftCandyOrPickupAtADropPoint() {
		foreach (var (theme, kinds) in new[] { (GameTheme.ThemeCommon, "Coin Fruit Gift"), (GameTheme.ThemeChristmas, "Candy Gift") }) {
			Load(null, g => g.mGameTheme = theme);
			// 100 deliveries make it very likely that every kind allowed in the theme appears;
			// Order sorts the names before joining.
			for (int i = 0; i < 100; i++)
				PickupManager.Instance.DeliverPickup();
			Equal(kinds, string.Join(" ", All<Gift>().Select(g => g.gameObject.name).Distinct().Order()));
			float[] dropX = { PickupManager.Instance.dropRangeLeft, PickupManager.Instance.dropRangeRight };
			// Each pickup must sit exactly on one of the two drop points.
			Assert.All(All<Gift>(), g => Contains(g.transform.position.x, dropX));
		}
		Run(1.3f);
		Equal("CoinDown", Sound);
	}

	[Fact]
	public void PlayerMovesWithInputInsideScreenEdges() {
		Transform player = Load().GetPlayerCtrl().transform;
		Input.axes["Horizontal"] = 1;
		Run(0.5f);
		Equal(0, player.position.x);
		Press();
		// The first pressed frame starts the round, and 6 frames at 1/6 unit each move the player
		// about 1.0.
		InRange(player.position.x, 0.5f, 1.5f);
		Run(5);
		Equal(GameManager.ScreenRight, player.position.x);
		Input.axes["Horizontal"] = -1;
		Run(5);
		Input.axes["Horizontal"] = 0;
		Equal(GameManager.ScreenLeft, player.position.x);
	}

	[Fact]
	public void CarriedPickupInHoleScoresAndAPickupOffScreenIsReplaced() {
		GameManager game = Load();
		Press();
		Run(1);
		PlayerControl player = game.GetPlayerCtrl();
		Gift pickup = All<Gift>()[0];
		PickupManager.Instance.DeliverPickup();
		Gift second = All<Gift>()[1];
		foreach (Gift g in new[] { pickup, second }) {
			Level.Land(g);
			// Both pickups are touched, but only the first must attach, since the player carries
			// one at a time.
			Level.Touch(player, g.gameObject);
		}
		Run(0.1f);
		False(second.isAttach);
		Equal(player.transform.position, pickup.transform.position);
		Level.Touch(pickup, GameObject.Find("CoinHole"));
		Run(1);
		// The overloaded == reports a destroyed object as null.
		True(pickup == null);
		Equal("1", game.gamePanel.scoreLabel.text);
		Equal("3", game.coinLabel.text);
		Equal(3, PlayerPrefs.GetInt("Coin"));
		Equal("CoinInHole", Sound);
		Equal(2, All<Gift>().Length);
		// Past the right edge, the second pickup must be removed and replaced, so the count stays
		// 2.
		second.transform.position = new Vector3(GameManager.ScreenRight + 1, -4);
		Run(0.5f);
		True(second == null);
		Equal(2, All<Gift>().Length);
	}

	[Fact]
	public void FootEndsRoundWithEndPanelAndNewHighScore() {
		GameManager game = Load(() => PlayerPrefs.SetInt("HighScore", 1));
		Press();
		game.AddScore(2);
		int games = GameManager.GameCount;
		StepOnPlayer();
		// The round must still run 0.2 s after the contact and be failed by 0.35 s.
		Run(0.2f);
		Equal(GameState.GameRun, game.mGameState);
		Run(0.15f);
		Equal(GameState.GameFail, game.mGameState);
		Equal(games + 1, GameManager.GameCount);
		False(game.gamePanel.gameObject.activeSelf);
		True(game.endPanel.gameObject.activeSelf);
		Equal("2", game.endPanel.scoreLabel.text);
		Equal("2", game.endPanel.highScoreLabel.text);
		Equal(2, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void RetryKeepsCoinsAndHighScoreAndShowsAnAdEveryThirdGame() {
		GameManager game = Load(() => PlayerPrefs.SetInt("HighScore", 5));
		int ads = 0;
		for (int i = 0; i < 3; i++) {
			Press();
			GameManager.Instance.UpdateCoin(1);
			StepOnPlayer();
			Run(0.5f);
			// Each round's count is added before GameReset; one interstitial is expected across
			// the three games.
			ads += SDKManager.Instance.interstitials;
			GameManager.Instance.GameReset();
			Run(0.1f);
		}
		Equal(1, ads);
		// GameReset reloads the scene, so the old manager is destroyed and a new one is fetched.
		True(game == null);
		game = GameManager.Instance;
		Equal(GameState.GameReady, game.mGameState);
		True(game.menuPanel.gameObject.activeSelf);
		Equal("3", game.coinLabel.text);
		Equal(5, GameManager.HighScore);
	}

	[Fact]
	public void CharactersUnlockedReadAndCountedAgree() {
		// A second character with id 002 starts locked; once unlocked, saved and reset, it must
		// stay unlocked and be the player built.
		GameManager game = Load(null, g => g.mPlayerPrefabs.Add(new GameManager.PlayerData {
			id = "002", prefab = GameObject.Prefab(() => { GameObject p = Level.Player(); p.name = "Player002"; return p; }).GetComponent<PlayerControl>()
		}));
		True(game.IsUnLockById("001"));
		False(game.IsUnLockById("002"));
		Equal(1, game.GetUnlockCharacterNum());
		game.UnLockCharacterById("002");
		GameManager.mCurrentCharId = "002";
		game.SaveData();
		game.GameReset();
		Run(0.1f);
		game = GameManager.Instance;
		True(game.IsUnLockById("002"));
		Equal(2, game.GetUnlockCharacterNum());
		Equal("Player002", game.GetPlayerCtrl().gameObject.name);
	}

	[Fact]
	public void FreeSpinWaitGrowsWithSpinsAndRestarts() {
		GameManager game = Load();
		// The first free spin needs no wait, and each later one waits longer, through the listed
		// minutes; InRange allows for the time spent between the calls.
		Equal(TimeSpan.Zero, game.GetTimeToNextSpin());
		foreach (int minutes in new[] { 3, 6, 30, 60, 180, 360 }) {
			game.SetLastFreeSpinDateAsNow();
			InRange(game.GetTimeToNextSpin().TotalMinutes, minutes - 0.1, minutes);
		}
		// A saved count, a future date and an unreadable date each set the next wait.
		Equal(359, Load(() => PlayerPrefs.SetString("TotalSpinsCount", "2")).GetTimeToNextSpin().TotalMinutes);
		game = Load(() => PlayerPrefs.SetString("LastFreeSpinDate", DateTime.UtcNow.AddHours(1).ToFileTimeUtc() + ""));
		Equal(3, game.GetTimeToNextSpin().TotalMinutes);
		Equal(359, Load(() => PlayerPrefs.SetString("LastFreeSpinDate", "not a date")).GetTimeToNextSpin().TotalMinutes);
		Equal("1", PlayerPrefs.GetString("TotalSpinsCount"));
	}

	[Fact]
	public void CaptureScreenWritesSharePngAndShowsIt() {
		GameManager game = Load();
		UITexture photo = new GameObject("Photo").AddComponent<UITexture>();
		game.CaptureScreen(photo);
		string file = Path.Combine(persistentDataPath, "Share.png");
		Run(1.5f);
		False(File.Exists(file));
		Run(0.2f);
		byte[] png = File.ReadAllBytes(file);
		// A PNG's IHDR chunk stores width at byte 16 and height at byte 20, as big-endian 32-bit
		// values.
		Equal(Screen.width, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Equal(Screen.height, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		NotNull(photo.mainTexture);
	}

	[Fact]
	public void VipIsGrantedOnlyForAPaidVipId() {
		GameManager game = Load();
		game.PurchaseVIP();
		// Neither an unpaid purchase nor a paid callback with another id may grant VIP.
		game.PurchaseVIPOK("coins.pack");
		Equal(0, PlayerPrefs.GetInt("meltavik_vip"));
		SDKManager.Instance.paid = true;
		game.PurchaseVIP();
		Equal(1, PlayerPrefs.GetInt("meltavik_vip"));
	}

	[Fact]
	public void EachThemeShowsItsBackgroundAndMusic() {
		GameManager game = Load();
		// Both beach themes share one music clip.
		string[] music = { "musicCommon", "musicChristmas", "musicDesert", "musicBeach", "musicBeach" };
		for (int i = 0; i < music.Length; i++) {
			game.mGameTheme = (GameTheme)i;
			BackGround.Instance.Init();
			Equal(music[i], MusicManager.instance.GetComponent<AudioSource>().clip.name);
			// Exactly background i is active for theme i.
			Equal(new[] { i }, Enumerable.Range(0, 5).Where(t => BackGround.Instance.themes[t].activeSelf));
		}
	}

	[Fact]
	public void MonsterStandsTenUnitsAwayFacingThePlayer() {
		GameManager game = Load();
		game.SetMonster(GameObject.Prefab(() => new GameObject("Monster")));
		Transform monster = GameObject.Find("Monster").transform;
		// The monster must stand 10 units from the player on the ground plane, at the same height,
		// with its forward axis equal to d divided by 10.
		Vector3 d = game.GetPlayerCtrl().transform.position - monster.position, facing = monster.rotation * new Vector3(0, 0, 1);
		Equal(0, d.y, 3);
		Equal(10, MathF.Sqrt(d.x * d.x + d.z * d.z), 3);
		Equal(d.x / 10, facing.x, 3);
		Equal(d.z / 10, facing.z, 3);
	}
}
