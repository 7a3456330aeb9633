/*
 * Animates one foot's lift, tilt and landing within a step time read from LegManager at spawn.
 * legMoveUp starts a rise and a tilt chain in parallel, and iTween calls each next stage by name
 * on completion. The landing adds dust, a footstep sound and a scale pulse.
 */
using UnityEngine;
using System.Collections;

public class SingleLegUpAndDown : MonoBehaviour {

	public GameObject particleFootDust;

	float stepSecond;
	void Awake () {
		stepSecond = LegManager.Instance.legStepSecond;
	}

	// Update is called once per frame
	void Update () {
	}

	public void legMoveUp () {
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		// The rise takes 2/3 of a step and the drop in legMoveDown takes 1/3, so a full lift ends
		// as the horizontal step does; with 0.6 s that is 0.4 s up and 0.2 s down.
		ht.Add("time", stepSecond / 3f * 2f);
		ht.Add("loopType", "none");
		ht.Add("y", 10);
		ht.Add("oncomplete", "legMoveDown");
		iTween.MoveBy(this.gameObject, ht);
		
		RotateUpdate0 ();
		
	}


	public void RotateUpdate0 () {
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		// The tilt to -10°, then to +10°, then back to 0 takes 1/6 + 1/2 + 1/3 of a step, which is
		// also one full step.
		ht.Add("time", stepSecond / 6f);
		ht.Add("loopType", "none");
		ht.Add("rotation", new Vector3(0f,0f,-10f));
		ht.Add("islocal",true);
		ht.Add("oncomplete", "RotateUpdate1");
		iTween.RotateTo(this.gameObject, ht);
	}
	public void RotateUpdate1 () {
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", stepSecond / 2f);
		ht.Add("loopType", "none");
		ht.Add("rotation", new Vector3(0f,0f,10f));
		ht.Add("islocal",true);
		ht.Add("oncomplete", "RotateUpdate2");
		iTween.RotateTo(this.gameObject, ht);
	}
	
	
	public void RotateUpdate2 () {
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", stepSecond / 3f);
		ht.Add("loopType", "none");
		ht.Add("rotation", new Vector3(0f,0f,0f));
		ht.Add("islocal",true);
		iTween.RotateTo(this.gameObject, ht);
	}
	public void legMoveDown () 
	{
		

		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", stepSecond / 3f);
		ht.Add("loopType", "none");
		ht.Add("y", -10);
		ht.Add("oncomplete", "moveUpEnd");
		iTween.MoveBy(this.gameObject, ht);
	}

	void moveUpEnd () {
		if(particleFootDust)
		{
			GameObject dust = Instantiate(particleFootDust,transform);
			dust.transform.localPosition = new Vector3(0.3f,-4,0);
		}
		// Footsteps are only heard while the foot is within 25 units of the center.
		if(Mathf.Abs(transform.position.x) < 25)
		{
			SoundManager.Instance.PlaySoundByType (GameSoundType.FootStep);
		}
		if(transform.Find("Leg").GetComponent<TweenScale>() != null)
		{
			transform.Find("Leg").GetComponent<TweenScale>().Reset();
			transform.Find("Leg").GetComponent<TweenScale>().enabled = true;	
		}
	}
}
