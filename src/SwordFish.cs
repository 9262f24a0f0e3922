/*
 * Sends two swordfish across the screen one after the other while four path pieces scroll
 * sideways. OnEnable saves or restores local positions, picks a random side, puts both fish at
 * that border and starts three endless coroutines. Move sends fish 0 across and raises ready
 * partway through. Move2 waits for that flag before sending fish 1 along the same route. Each leg
 * sets a counter slot to 1, which MoveTo clears on arrival: slots 0–1 are the fish and 2–5 the
 * path pieces.
 */
using UnityEngine;
using System.Collections;

public class SwordFish : MonoBehaviour {
	static public float width = 5f;
	private bool leftSide;
	private bool ready;
	
	public Transform[] swordFish = new Transform[2];
	public Transform[] path = new Transform[4];
	
	/// <summary>
	/// OnEnable uses these as world x for the fish, while MoveTo uses them as local x targets.
	/// </summary>
	public float rightBorder = 9.5f;
	public float leftBorder = -7.5f;
	
	private bool savedPos;
	private Vector3[] swordFishPos = new Vector3[2];
	private Vector3[] pathPos = new Vector3[4];
	
	private int[] counter = new int[6];
	private Transform tr;
	
	void Awake () {
		tr = transform;
	}
	
	void Start () {
		
	}
	void OnEnable () {
		if (!savedPos) {
			for (int i = 0; i < swordFish.Length; i++) {
				swordFishPos[i] = swordFish[i].localPosition;
			}
			for (int i = 0; i < path.Length; i++) {
				pathPos[i] = path[i].localPosition;
			}
			savedPos = true;
		} else {
			for (int i = 0; i < swordFish.Length; i++) {
				swordFish[i].localPosition = swordFishPos[i];
			}
			for (int i = 0; i < path.Length; i++) {
				path[i].localPosition = pathPos[i];
			}
			ready = false;
		}
		
		// An x scale of −1 mirrors both fish when they start on the right, the side they swim away
		// from.
		if (Random.Range(0,2) == 0) {
			leftSide = true;
			swordFish[0].position = new Vector3(leftBorder,swordFish[0].position.y,tr.position.z);
			swordFish[1].position = new Vector3(leftBorder,swordFish[1].position.y,tr.position.z);
			path[2].position = new Vector3(-9,path[2].position.y,path[2].position.z);
			path[3].position = new Vector3(-9,path[3].position.y,path[3].position.z);
			swordFish[0].localScale = new Vector3(1,1,1);
			swordFish[1].localScale = new Vector3(1,1,1);
		} else {
			leftSide = false;
			swordFish[0].position = new Vector3(rightBorder,swordFish[0].position.y,tr.position.z);
			swordFish[1].position = new Vector3(rightBorder,swordFish[1].position.y,tr.position.z);
			path[2].position = new Vector3(9,path[2].position.y,path[2].position.z);
			path[3].position = new Vector3(9,path[3].position.y,path[3].position.z);
			swordFish[0].localScale = new Vector3(-1,1,1);
			swordFish[1].localScale = new Vector3(-1,1,1);
		}
		StartCoroutine(Move());
		StartCoroutine(Move2());
		StartCoroutine(MovePath());
	}
	
	IEnumerator Move() {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			if (leftSide) {
				counter[0] = 1;
				StartCoroutine(MoveTo(swordFish[0], rightBorder, 8, 0));
				// Fish 1 is released about 1.29 s into fish 0's leg (1.25 s on the other side),
				// not when fish 0 arrives.
				yield return new WaitForSeconds(1.29f);
				ready = true;
				
				while (counter[0] > 0) {
					yield return null;
				}
				counter[0] = 1;
				// Speed 0 makes MoveTo jump the fish straight back to its start border, so the
				// next loop repeats the crossing.
				StartCoroutine(MoveTo(swordFish[0], leftBorder, 0, 0));
				while (counter[0] > 0) {
					yield return null;
				}
			} else {
				counter[0] = 1;
				StartCoroutine(MoveTo(swordFish[0], leftBorder, 8, 0));
				yield return new WaitForSeconds(1.25f);
				ready = true;
				
				while (counter[0] > 0) {
					yield return null;
				}
				counter[0] = 1;
				StartCoroutine(MoveTo(swordFish[0], rightBorder, 0, 0));
				while (counter[0] > 0) {
					yield return null;
				}
			}
		}
	}
	
	IEnumerator Move2() {
		while (true) {
			// ready is cleared here. If Move raises it again while fish 1 is still swimming, the
			// flag stays set, and fish 1 starts a new crossing as soon as it returns.
			if (ready) {
				ready = false;
				if (leftSide) {
					counter[1] = 1;
					StartCoroutine(MoveTo(swordFish[1], rightBorder, 8, 1));
					while (counter[1] > 0) {
						yield return null;
					}
					
					counter[1] = 1;
					StartCoroutine(MoveTo(swordFish[1], leftBorder, 0, 1));
					while (counter[1] > 0) {
						yield return null;
					}
				} else {
					counter[1] = 1;
					StartCoroutine(MoveTo(swordFish[1], leftBorder, 8, 1));
					while (counter[1] > 0) {
						yield return null;
					}
					
					counter[1] = 1;
					StartCoroutine(MoveTo(swordFish[1], rightBorder, 0, 1));
					while (counter[1] > 0) {
						yield return null;
					}
				}
							
			} else {
				yield return new WaitForEndOfFrame();
			}
		}
	}
	
	/// <summary>
	/// Each round moves every path piece 9 local units at speed 7 and waits for slots 2–5. It then
	/// puts any piece that reached the far edge (x 9 or −9) back at the opposite edge, so the
	/// pieces cycle.
	/// </summary>
	IEnumerator MovePath() {
		while (true) {
			if (leftSide) {
				counter[2] = 1;
				counter[3] = 1;
				counter[4] = 1;
				counter[5] = 1;
				
				StartCoroutine(MoveTo(path[0],path[0].localPosition.x + 9f, 7f, 2));
				StartCoroutine(MoveTo(path[1],path[1].localPosition.x + 9f, 7f, 3));
				StartCoroutine(MoveTo(path[2],path[2].localPosition.x + 9f, 7f, 4));
				StartCoroutine(MoveTo(path[3],path[3].localPosition.x + 9f, 7f, 5));
				while ((counter[2] > 0) || (counter[3] > 0) || (counter[4] > 0) || (counter[5] > 0)) {
					yield return null;
				}
				for (int i = 0; i < path.Length; i++) {
					if (path[i].position.x >= 9) {
						path[i].position = new Vector3(-9, path[i].position.y, path[i].position.z);
					}
				}
			} else {
				counter[2] = 1;
				counter[3] = 1;
				counter[4] = 1;
				counter[5] = 1;
				
				StartCoroutine(MoveTo(path[0],path[0].localPosition.x - 9f, 7f, 2));
				StartCoroutine(MoveTo(path[1],path[1].localPosition.x - 9f, 7f, 3));
				StartCoroutine(MoveTo(path[2],path[2].localPosition.x - 9f, 7f, 4));
				StartCoroutine(MoveTo(path[3],path[3].localPosition.x - 9f, 7f, 5));
				while ((counter[2] > 0) || (counter[3] > 0) || (counter[4] > 0) || (counter[5] > 0)) {
					yield return null;
				}
				for (int i = 0; i < path.Length; i++) {
					if (path[i].localPosition.x <= -9) {
						path[i].position = new Vector3(9, path[i].position.y, path[i].position.z);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Speed 0 is an instant jump. Otherwise the object steps along its right vector by
	/// deltaTime·speed until local x passes positionX, then x is snapped exactly. At 60 fps and
	/// speed 8, a step is about 0.13 units, so the 17-unit crossing from −7.5 to 9.5 takes about
	/// 128 steps. If the target equals the current x, the second branch runs but its loop does not.
	/// </summary>
	IEnumerator MoveTo (Transform moveObject, float positionX, float speed, int counterNum) {
		if (speed == 0) {
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		} else {
			if (positionX - moveObject.localPosition.x > 0) {
				while (moveObject.localPosition.x < positionX) {
					moveObject.localPosition = moveObject.right*Time.deltaTime*speed + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
				}
				moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
			} else {
				while (moveObject.localPosition.x > positionX) {
					moveObject.localPosition = -moveObject.right*Time.deltaTime*speed + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
				}
				moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
			}
		}
		
		// The guard keeps the slot from going below zero if it was already cleared.
		if (counter[counterNum] > 0) {
			counter[counterNum]--;
		}
	}
}
