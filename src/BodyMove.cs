/*
 * Walks a two-legged body by chaining each leg's finished step into the other leg's step, and
 * destroys the body once a leg passes 75 local units to either side.
 */
using UnityEngine;

public class BodyMove : MonoBehaviour {

	// Use this for initialization
	public SingleLegMove leftLeg;
	public SingleLegMove rightLeg;
	public bool isLeft = true;

	void Start () {
		leftLeg.otherLegMove += new SingleLegMove.LegMove(rightLeg.legMove);
		rightLeg.otherLegMove += new SingleLegMove.LegMove(leftLeg.legMove);
		leftLeg.Init(isLeft);
		rightLeg.Init(isLeft);
		// Only the left leg is started here; the chain keeps the legs alternating.
		leftLeg.legMove();
	}
	
	// Update is called once per frame
	void Update () {
		if(leftLeg.transform.localPosition.x >= 75 
			|| rightLeg.transform.localPosition.x <= - 75)
			Destroy (gameObject);
	}

}
