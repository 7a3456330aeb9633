/*
 * Drives a dropped pickup to its end. It plays landing sounds and lands on the ground by leaving
 * and destroying its carrier parent. It can be attached to and follow another transform, and it is
 * thrown into a hole on touching a CoinHole trigger. Reaching the hole awards score and coins,
 * while leaving the screen sideways ends it with no award. Either way the next pickup is scheduled
 * through PickupManager before this one is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Gift : MonoBehaviour {
	public bool isAttach = false;
	public Animator anim;
	bool landed = false;
	Transform mParent;
	bool isThrow = false;
	Vector3 mHole = new Vector3(0, -6.5f, 0);
	// Use this for initialization
	void Start () {
		StartCoroutine (DropOnGround ());
	}
	
	/// <summary>
	/// The sound cues come 1.2 s and 2.0 s after spawning, timed by delay rather than by an actual
	/// ground hit.
	/// </summary>
	IEnumerator DropOnGround()
	{
		yield return new WaitForSeconds(1.2f);
		SoundManager.Instance.PlaySoundByType(GameSoundType.CoinDown);
		yield return new WaitForSeconds(0.8f);
		SoundManager.Instance.PlaySoundByType(GameSoundType.CoinDown);
	}
	public void Attach(Transform parent)
	{
		// When attached before landing, it first does the same landing steps as
		// OnCollisionEnter2D, so it leaves its carrier.
		if(!landed)
		{
			anim.SetTrigger("Land");
			Transform t = this.transform.parent;
			transform.parent = null;
			if(t.gameObject)
				Destroy(t.gameObject);
			gameObject.AddComponent<Rigidbody2D>();
			landed = true;
		}
		isAttach = true;
		// With no collider and zero gravity and mass, the body no longer falls or pushes, and
		// Update copies the parent's position each frame.
		Destroy(GetComponent<CircleCollider2D>());
		GetComponent<Rigidbody2D>().gravityScale = 0;
		GetComponent<Rigidbody2D>().mass = 0;
		mParent = parent;
		transform.SetParent(parent);
		transform.Find("shadow").gameObject.SetActive(false);
		SoundManager.Instance.PlaySoundByType(GameSoundType.GetCoin);
	}
	// Update is called once per frame
	void Update () {
		// During the hole tween neither following nor the off-screen check applies, so iTween
		// alone moves it.
		if (isThrow)
			return;
		if(isAttach)
		{
			transform.position = mParent.position;
		}
		if(transform.position.x >= GameManager.ScreenRight
		   || transform.position.x <= GameManager.ScreenLeft)
		{
			PickupManager.Instance.SpawnCoin(0.3f);
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag.Equals ("CoinHole")) {
			mHole = other.gameObject.transform.position;
			isThrow = true;
			ThrowInHole ();
			GetComponent<Renderer>().sortingLayerName = "Foreground";
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.gameObject.tag.Equals("ground") && !landed)
		{
			anim.SetTrigger("Land");
			Transform t = this.transform.parent;
			transform.parent = null;
			if(t.gameObject)
				Destroy(t.gameObject);
			if(gameObject.GetComponent<Rigidbody2D>() == null)
				gameObject.AddComponent<Rigidbody2D>();
			landed = true;
		}
	}

	public void ThrowInHole()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutCubic);
		ht.Add("time", 0.15f);
		ht.Add("loopType", "none");
		ht.Add("x", mHole.x);
		ht.Add("y", mHole.y + 2.5f );
		ht.Add("z", mHole.z);
		// iTween calls ThrowInHoleDown by name when this 0.15 s rise to 2.5 above the hole ends;
		// the 0.25 s drop that follows ends 0.5 above it.
		ht.Add("oncomplete", "ThrowInHoleDown");
		iTween.MoveTo(this.gameObject, ht);
	}
	
	public void ThrowInHoleDown()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInCubic);
		ht.Add("time", 0.25f);
		ht.Add("loopType", "none");
		ht.Add("x", mHole.x);
		ht.Add("y", mHole.y + 0.5f );
		ht.Add("z", mHole.z);
		ht.Add("oncomplete", "ThrowInHoleEnd");
		iTween.MoveTo(this.gameObject, ht);
	}
	
	public void ThrowInHoleEnd()
	{
		// Each coin in the hole gives 1 point and 3 coins, and the next pickup follows 0.3 s
		// later.
		PickupManager.Instance.SpawnCoin(0.3f);
		GameManager.Instance.AddScore (1);
		GameManager.Instance.UpdateCoin (3);
		SoundManager.Instance.PlaySoundByType (GameSoundType.CoinInHole);
		Destroy (gameObject);
	}
}
