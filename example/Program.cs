// Starts the game as the Unity player would: loads level 0, runs frames, presses a key, moves the player, and
// reports the contacts that the physics engine would, printing what a player would see after each step.
// dotnet run --project example [pickups to carry, 1 by default]
using System;
using System.Linq;
using UnityEngine;
using static UnityEngine.Application;
using Object = UnityEngine.Object;

int carries = args.Length > 0 ? int.Parse(args[0]) : 1;
levels = new Action[] { Level.Build };
LoadLevel(0);
Run(1);
Show("Loaded");
Input.anyKeyDown = true;
Run(0.5f);
Show("Key pressed");
PlayerControl player = GameManager.Instance.GetPlayerCtrl();
for (int i = 0; i < carries; i++) {
	Gift pickup = WaitFor<Gift>();
	Run(2);
	Show("A pickup (" + pickup.gameObject.name + ") drops");
	Level.Land(pickup);
	Walk(pickup.transform.position.x);
	Level.Touch(player, pickup.gameObject);
	Show("The player takes it");
	Walk(GameObject.Find("CoinHole").transform.position.x);
	Level.Touch(pickup, GameObject.Find("CoinHole"));
	Run(0.5f);
	Show("It drops into the coin hole");
}
Level.Touch(player, WaitFor<BodyMove>().leftLeg.legObj);
Show("A foot comes down on the player");
Run(0.5f);
Show("Game over");
GameManager.Instance.GameReset();
Run(1);
Show("Retry");

static T WaitFor<T>() where T : Object {
	while (Object.FindObjectsOfType<T>().Length == 0)
		Run(0.1f);
	return Object.FindObjectsOfType<T>()[0];
}

void Walk(float x) {
	for (float dx; Math.Abs(dx = x - player.transform.position.x) > 0.5f; Run(1 / 60f))
		Input.axes["Horizontal"] = Math.Sign(dx);
	Input.axes["Horizontal"] = 0;
}

static void Show(string step) {
	GameManager game = GameManager.Instance;
	string panel = new MonoBehaviour[] { game.menuPanel, game.gamePanel, game.endPanel }.First(p => p.gameObject.activeSelf).GetType().Name;
	Console.WriteLine($"{step}: {game.mGameState}, {panel} shown, score {GameManager.Score}, coins {GameManager.Coin}, high score {GameManager.HighScore}, " +
		$"player at x {game.GetPlayerCtrl().transform.position.x:0.0}, bodies {Object.FindObjectsOfType<BodyMove>().Length}, pickups {Object.FindObjectsOfType<Gift>().Length}");
}
