/*
 * Drops pickups from above the screen after a delay, picking the side and the kind at random.
 */
using UnityEngine;

public class PickupManager : MonoBehaviour {

	public static PickupManager Instance;
	public GameObject pickupGift;
	public GameObject pickupCandy;
	public GameObject[] pickups;
	public float dropRangeLeft;
	public float dropRangeRight;
	public float pickupDeliveryTime = 5f;

	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	public void Init () {
		// Drop points sit 4 units inside each screen edge, so Init must run after GameManager has
		// measured the edges.
		dropRangeLeft = GameManager.ScreenLeft + 4;
		dropRangeRight = GameManager.ScreenRight - 4;
	}

	public void SpawnCoin(float delay)
	{
		Invoke ("DeliverPickup",delay);
	}

	public void DeliverPickup(){
		float valleft = dropRangeLeft;
		if (Random.Range (0, 2) < 1) {
			valleft = dropRangeRight;
		}
		Vector3 DropPos = new Vector3 (valleft, 15, 1); 
		int idx = Random.Range (0, pickups.Length);
		// One drop in 10 is the gift; otherwise the Christmas theme always drops candy and other
		// themes drop a random entry of pickups.
		if (Random.Range (0, 10) < 1) {
			Instantiate (pickupGift, DropPos, Quaternion.identity);
		} else {
			if (GameManager.Instance.mGameTheme == GameTheme.ThemeChristmas)
				Instantiate (pickupCandy, DropPos, Quaternion.identity);
			else
				Instantiate (pickups [idx], DropPos, Quaternion.identity);
		}
	
	}
}
