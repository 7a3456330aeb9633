/*
 * Shows or hides the menu panel by activating its object.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour {

	public void Show () {
		gameObject.SetActive (true);
	}

	public void Hide () {
		gameObject.SetActive (false);
	}
}
