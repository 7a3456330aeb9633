/*
 * Shows or hides the in-round panel, and writes a given score into its label.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour {

	public UILabel scoreLabel;

	public void Show () {
		gameObject.SetActive (true);
	}

	public void Hide () {
		gameObject.SetActive (false);
	}

	public void UpdateScoreLabel (int score) {
		scoreLabel.text = score + string.Empty;
	}
}
