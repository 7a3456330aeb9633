/*
 * Spawns walking leg bodies from left and right spawn points in an endless coroutine, using the
 * beach set for both beach themes. The first two spawns come one at a time from a random side.
 * After that, each round sends one body from each side in random order, with up to 2 s between
 * them. Rounds come faster as spawnIndex grows.
 */
using UnityEngine;
using System.Collections;

public class LegManager : MonoBehaviour {

	public static LegManager Instance;

	public Transform spawnLeftPoint;
	public Transform spawnRightPoint;
	public float spawnTime = 5f;
	public float spawnDelay = 3f;

	public GameObject[] legs;
	public GameObject[] beachLegs;

	/// <summary>
	/// Each newly spawned leg reads this step time in its Awake, so changes only affect later
	/// spawns.
	/// </summary>
	[HideInInspector]
	public float legStepSecond = 0.6f;

	private int spawnIndex = 0;
	GameObject[] useLegs;
	void Awake(){
		Instance = this;
	}
	// Use this for initialization
	public void StartSpawn () {
		if (GameManager.Instance.mGameTheme == GameTheme.ThemeBeach1
			 || GameManager.Instance.mGameTheme == GameTheme.ThemeBeach2) {
			useLegs = beachLegs;
		} else {
			useLegs = legs;
		}
		StartCoroutine (Spawn());
	}
	
	IEnumerator Spawn()
	{
		yield return new WaitForSeconds (spawnDelay);
		while (true) {
			// Checked at the start of each round: spawnIndex after rounds runs 1, 2, 4, 6, 8 and
			// so on, so it hits 4, 8 and 12, and a spawnTime of 5 drops to 4.2, 3.4 and 2.6, then
			// stops because 2.6 is not above 2.8. The step time only shrinks while above 1.05, so
			// a value of 0.6 stays as is.
			if(spawnIndex != 0 && spawnIndex % 4 == 0 &&spawnTime > 2.8f)
			{
				spawnTime -= 0.8f;
				if(legStepSecond > 1.05f)
					legStepSecond -= 0.15f;
			}
			
			if(spawnIndex < 2)
				{
					if(Random.Range(0,2) < 1)
					{
						// Random.Range(0,6) on ints yields 0 to 5, so the x offset runs from -3 to
						// 2 units. isLeft set right after Instantiate is still seen by
						// BodyMove.Start, which runs later.
						BodyMove body = Instantiate(useLegs[Random.Range(0,useLegs.Length)],
						                              spawnLeftPoint.position + new Vector3(Random.Range(0,6) - 3,0,0),
		           								  spawnLeftPoint.rotation).GetComponent<BodyMove>();
						body.isLeft = true;
					}
					else
					{
						BodyMove body = Instantiate(useLegs[Random.Range(0,useLegs.Length)],
						                             spawnRightPoint.position + new Vector3(Random.Range(0,6) - 3,0,0),
						                            spawnRightPoint.rotation).GetComponent<BodyMove>();
						body.isLeft = false;
					}
					spawnIndex += 1;
				}
			else{
				// There is a 2 in 5 chance that the left side comes first.
				if(Random.Range(0,5) < 2)
				{
					BodyMove l = Instantiate(useLegs[Random.Range(0,useLegs.Length)],
					                          spawnLeftPoint.position + new Vector3(Random.Range(0,6) - 3,0,0),
				                              spawnLeftPoint.rotation).GetComponent<BodyMove>();
					l.isLeft = true;
					spawnIndex ++;
					yield return new WaitForSeconds(Random.Range(0f,2f));
					BodyMove r = Instantiate(useLegs[Random.Range(0,useLegs.Length)],
					                                 spawnRightPoint.position + new Vector3(Random.Range(0,6) - 3,0,0),
					                                 spawnRightPoint.rotation).GetComponent<BodyMove>();
					r.isLeft = false;
					spawnIndex += 1;
				}
				else
				{
					BodyMove r = Instantiate(useLegs[Random.Range(0,useLegs.Length)],
					                          spawnRightPoint.position + new Vector3(Random.Range(0,6) - 3,0,0),
					                          spawnRightPoint.rotation).GetComponent<BodyMove>();
					r.isLeft = false;
					spawnIndex ++;
					yield return new WaitForSeconds(Random.Range(0f,2f));
					BodyMove l = Instantiate(useLegs[Random.Range(0,useLegs.Length)],
					                                  spawnLeftPoint.position + new Vector3(Random.Range(0,6) - 3,0,0),
				                                      spawnLeftPoint.rotation).GetComponent<BodyMove>();
					l.isLeft = true;
					spawnIndex += 1;
				}
			}
			yield return new WaitForSeconds (spawnTime);
		}
	}
}
