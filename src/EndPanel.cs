/*
 * Show first stores a beaten high score in GameManager and PlayerPrefs, then writes the score and
 * high score into the labels and activates the panel.
 */
using UnityEngine;

public class EndPanel : MonoBehaviour {

	public UILabel scoreLabel;
	public UILabel highScoreLabel;

	public void Show () {
		if (GameManager.Score > GameManager.HighScore) {
			GameManager.HighScore = GameManager.Score;
			PlayerPrefs.SetInt ("HighScore", GameManager.HighScore);
			PlayerPrefs.Save ();
		}
		scoreLabel.text = GameManager.Score + string.Empty;
		highScoreLabel.text = GameManager.HighScore + string.Empty;
		gameObject.SetActive (true);
	}
}
