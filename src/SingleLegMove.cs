/*
 * Moves one leg forward by stepLength per step with iTween while its up-and-down part lifts it,
 * then hands the next step to the other leg.
 */
using UnityEngine;
using System.Collections;

public class SingleLegMove : MonoBehaviour {

	public float stepLength = 0;
	public SingleLegUpAndDown upAndDownAnim = null;
	public delegate void LegMove();
	public LegMove otherLegMove;
	public GameObject legObj;
	public bool isLeft = true;
	public Shadow footShadow;
	float stepSecond;
	// Use this for initialization
	void Awake () {
		stepSecond = LegManager.Instance.legStepSecond;
	}

	public void Init(bool dirLeft)
	{
		// When dirLeft is true the left leg gets order 14 and the right 16; otherwise 12 and 10,
		// so each walking direction has a fixed front and back leg.
		if(dirLeft)
		{
			if(isLeft)
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 14;
			else
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 16;
		}
		else
		{
			if(isLeft)
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 12;
			else
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 10;
		}
		footShadow.Init (dirLeft);
	}

	public void legMove () {
		upAndDownAnim.legMoveUp ();
		
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", stepSecond);
		ht.Add("loopType", "none");
		ht.Add("x", stepLength);
		ht.Add("oncomplete", "legMoveEnd");
		iTween.MoveBy(this.gameObject, ht);
	}

	void legMoveEnd() {
		otherLegMove ();
		CamShake.cs.Shake (0.05f);
	}
}
