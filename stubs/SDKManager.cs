// Stand-in for the ad and billing services (no SDK is named in the code): an interstitial is only counted, and a
// purchase answers unpaid and grants nothing, unless a test's own call sets paid.
using UnityEngine;

public class SDKManager : MonoBehaviour {
	public static SDKManager Instance;
	public int interstitials;
	public bool paid;

	void Awake() {
		Instance = this;
	}
	public void InitSDK() { }
	public void ShowInterstitial() {
		interstitials++;
	}
	// As the store's success callback would, a paid purchase hands its id to the game.
	public void Purchase(string id, bool consumable) {
		if (paid)
			GameManager.Instance.PurchaseVIPOK(id);
	}
}
