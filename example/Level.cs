// The host's part, as the scene file and the physics engine would hold it: level 0 with its objects and prefabs
// (blank art), and the contacts that the physics engine would report.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds level 0 for the host: Build is handed over in Application.levels and run by LoadLevel,
/// which clears the old scene first, so each object made here outside a Prefab lambda joins the new
/// scene.
/// </summary>
public static class Level {
	public static void Build() {
		// In the stub, Camera.main is the first Camera found and AudioSource.Play reads the
		// AudioListener from it, so the listener must sit on this same object.
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>().orthographicSize = 10.7f;
		cam.AddComponent<AudioListener>();
		cam.AddComponent<CamShake>();
		cam.AddComponent<CaptureCam>();

		// SDKManager shares the GameManager's object and sets SDKManager.Instance in its own
		// Awake.
		GameManager game = Add<GameManager>("GameManager");
		game.gameObject.AddComponent<SDKManager>();
		// Prefab runs the lambda once outside the scene and keeps it, and each Instantiate runs it
		// again for a copy that joins the scene, so the lambda must build the whole object;
		// BlackFade reads the SpriteRenderer with GetComponent, so both must share one object.
		game.mBlackFade = GameObject.Prefab(() => {
			GameObject cover = Add<SpriteRenderer>("BlackFade").gameObject;
			cover.AddComponent<BlackFade>();
			return cover;
		});
		game.menuPanel = Panel<MenuPanel>("MenuPanel");
		game.gamePanel = Panel<GamePanel>("GamePanel");
		game.gamePanel.scoreLabel = Add<UILabel>("Score", game.gamePanel.transform);
		game.endPanel = Panel<EndPanel>("EndPanel");
		game.endPanel.scoreLabel = Add<UILabel>("Score", game.endPanel.transform);
		game.endPanel.highScoreLabel = Add<UILabel>("HighScore", game.endPanel.transform);
		game.characterPanel = Panel<CharacterPanel>("CharacterPanel");
		game.coinLabel = Add<UILabel>("Coin");
		game.mPlayerPrefabs = new List<GameManager.PlayerData> {
			new GameManager.PlayerData { unlocked = true, prefab = GameObject.Prefab(Player).GetComponent<PlayerControl>() }
		};

		LegManager legs = Add<LegManager>("LegManager");
		legs.spawnLeftPoint = new GameObject("SpawnLeft").transform;
		legs.spawnLeftPoint.position = new Vector3(-30, -1);
		legs.spawnRightPoint = new GameObject("SpawnRight").transform;
		legs.spawnRightPoint.position = new Vector3(30, -1);
		// Turned 180° about y, so this transform's local x axis points to world −x: rotating (1,
		// 0, 0) gives (−1, 0, 0).
		legs.spawnRightPoint.rotation = Quaternion.Euler(0, 180, 0);
		// This one dust prefab is handed to every leg of both body prefabs.
		GameObject dust = GameObject.Prefab(() => new GameObject("FootDust"));
		legs.legs = new[] { GameObject.Prefab(() => Body("Body", dust)) };
		legs.beachLegs = new[] { GameObject.Prefab(() => Body("BeachBody", dust)) };

		PickupManager pickups = Add<PickupManager>("PickupManager");
		pickups.pickupGift = GameObject.Prefab(() => Pickup("Gift"));
		pickups.pickupCandy = GameObject.Prefab(() => Pickup("Candy"));
		pickups.pickups = new[] { GameObject.Prefab(() => Pickup("Coin")), GameObject.Prefab(() => Pickup("Fruit")) };

		BackGround background = Add<BackGround>("BackGround");
		// One child per GameTheme name, in enum order, so themes[i] belongs to (GameTheme)i; the
		// five themes give five children.
		background.themes = Enum.GetNames(typeof(GameTheme)).Select(n => Add<SpriteRenderer>(n, background.transform).gameObject).ToArray();
		MusicManager music = Add<MusicManager>("Music");
		music.gameObject.AddComponent<AudioSource>();
		music.musicCommon = Clip("musicCommon");
		music.musicChristmas = Clip("musicChristmas");
		music.musicDesert = Clip("musicDesert");
		music.musicBeach = Clip("musicBeach");
		SoundManager sound = Add<SoundManager>("Sound");
		sound.gameObject.AddComponent<AudioSource>();
		// SoundManager plays clips[(int)type], so the clips follow GameSoundType's order; each
		// clip is named after its value, and the tests compare against those names.
		sound.clips = Enum.GetNames(typeof(GameSoundType)).Select(Clip).ToArray();

		Add<BoxCollider2D>("Ground").gameObject.tag = "ground";
		// Program and the tests find the coin hole by name, both as a place to walk to and as the
		// object a pickup touches.
		GameObject hole = Add<BoxCollider2D>("CoinHole").gameObject;
		hole.tag = "CoinHole";
		hole.transform.position = new Vector3(0, -6.5f);
	}

	/// <summary>
	/// Public so that a test can build a renamed player as a second character prefab.
	/// </summary>
	public static GameObject Player() {
		PlayerControl player = Add<PlayerControl>("Player");
		player.gameObject.AddComponent<BoxCollider2D>();
		player.shadow = Add<Shadow>("shadow", player.transform);
		return player.gameObject;
	}

	static GameObject Body(string name, GameObject dust) {
		BodyMove body = Add<BodyMove>(name);
		body.leftLeg = Leg(body.transform, true, dust);
		body.rightLeg = Leg(body.transform, false, dust);
		return body.gameObject;
	}

	// A leg: the step (SingleLegMove), the foot that lifts (SingleLegUpAndDown), its "Leg" sprite and collider.
	static SingleLegMove Leg(Transform body, bool isLeft, GameObject dust) {
		SingleLegMove leg = Add<SingleLegMove>(isLeft ? "LeftLeg" : "RightLeg", body);
		// Add leaves a new child at the world origin, so the ±1.5 offset is set here as a local
		// position after parenting.
		leg.transform.localPosition = new Vector3(isLeft ? -1.5f : 1.5f, 0);
		leg.isLeft = isLeft;
		leg.stepLength = 6;
		leg.footShadow = Add<Shadow>("shadow", leg.transform);
		leg.upAndDownAnim = Add<SingleLegUpAndDown>("Foot", leg.transform);
		leg.upAndDownAnim.particleFootDust = dust;
		// The squash starts disabled, so the frame loop runs no Update for it until something
		// enables it.
		TweenScale squash = Add<TweenScale>("Leg", leg.upAndDownAnim.transform);
		squash.from = new Vector3(1.1f, 0.9f, 1);
		squash.to = new Vector3(1, 1, 1);
		squash.enabled = false;
		leg.legObj = squash.gameObject;
		// The Foot tag is what makes PlayerControl end the round on contact, and the collider is
		// what Level.Touch passes to the handler.
		leg.legObj.tag = "Foot";
		leg.legObj.AddComponent<SpriteRenderer>();
		leg.legObj.AddComponent<BoxCollider2D>();
		return leg;
	}

	// A carrier bringing the pickup down.
	static GameObject Pickup(string kind) {
		// The carrier is the prefab's root, and the Gift sits on a child named by kind; that is
		// the name the tests read.
		GameObject carrier = new GameObject(kind + "Carrier");
		Gift pickup = Add<Gift>(kind, carrier.transform);
		pickup.anim = pickup.gameObject.AddComponent<Animator>();
		pickup.gameObject.AddComponent<CircleCollider2D>();
		pickup.gameObject.AddComponent<SpriteRenderer>();
		new GameObject("shadow").transform.SetParent(pickup.transform);
		return carrier;
	}

	/// <summary>
	/// SetParent keeps the world position, so the new object sits at the world origin rather than
	/// at its parent's: under a parent at (2, 0) it gets local (−2, 0).
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new() {
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent);
		return obj.AddComponent<T>();
	}
	/// <summary>
	/// The panel's object starts inactive, so its components get no Awake, Start or Update until
	/// shown, and children such as its labels are hidden with it.
	/// </summary>
	static T Panel<T>(string name) where T : Component, new() {
		T panel = Add<T>(name);
		panel.gameObject.SetActive(false);
		return panel;
	}
	/// <summary>
	/// A clip carries only its name, which is what AudioSource.Play prints.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip { name = name };

	// Contacts, as the physics engine reports them.
	public static void Land(Gift pickup) =>
		pickup.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("Ground") });
	/// <summary>
	/// SendMessage tries every component of the receiver's object and skips those without the
	/// method; other needs a Collider2D, because Call passes a null argument as no arguments at
	/// all.
	/// </summary>
	public static void Touch(Component receiver, GameObject other) =>
		receiver.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
}
