/*
 * Makes five starfish bob up and down while they spin. OnEnable clears each spinner's rotation,
 * saves the starting local positions on the first enable and restores them on later ones, then
 * starts a spin coroutine and a bobbing coroutine for each index. Move sets the counter slot for
 * its index to 1 before each leg and waits for MoveTo to bring it back to zero, so the legs of one
 * fish run one after another.
 */
using UnityEngine;
using System.Collections;

public class StarsVert : MonoBehaviour {
		static public float width = 7f;

		private bool savedPos;

	/// <summary>
	/// Indexed together with starFishPos and counter. Every loop runs to starFish.Length, so the
	/// other arrays need at least that many entries.
	/// </summary>
	public Transform[] starFish = new Transform[5];
	public Transform[] starFishRot = new Transform[5];
	private Vector3[] starFishPos = new Vector3[5];
	
	private int[] counter = new int[5];
	
	void Start () {
		
	}
	void OnEnable () {
		for (int i = 0; i < starFish.Length; i++) {
			starFishRot[i].localRotation = Quaternion.Euler(0f,0f,0f);
		}
		if (!savedPos) {
			for (int i = 0; i < starFish.Length; i++) {
				starFishPos[i] = starFish[i].localPosition;
			}
			savedPos = true;
		} else {
			for (int i = 0; i < starFish.Length; i++) {
				starFish[i].localPosition = starFishPos[i];
			}
		}
		for (int i = 0; i < starFish.Length; i++) {
			StartCoroutine(StarFishRotate(i));
			StartCoroutine(Move(i));
		}
		
		
	}
	
	/// <summary>
	/// Even indices first rise 2 units and odd ones sink 2. After that they swing 4 units the other
	/// way and back, with 1.5 s pauses. From y = 0, an even fish goes to 2, then −2, then 2, so it
	/// bobs between its start ±2.
	/// </summary>
	IEnumerator Move(int num) {
		counter[num] = 1;
		bool moveUp;
		if (num%2 == 0) {
			moveUp = true;
		} else {
			moveUp = false;
		}
		starFishRot[num].GetComponent<Animator>().SetTrigger("Start");
		if (moveUp) {
			StartCoroutine(MoveTo(starFish[num], starFish[num].localPosition.y + 2f, 4, num, false));
		} else {
			StartCoroutine(MoveTo(starFish[num], starFish[num].localPosition.y - 2f, 4, num, false));
		}
		while (counter[num] > 0) {
			yield return null;
		}
		// This random 0–1 s pause staggers the fish after their first leg.
		yield return new WaitForSeconds(Random.Range(0f,1f));
		
		while (true) {
		if (moveUp) {
			counter[num] = 1;
			StartCoroutine(MoveTo(starFish[num], starFish[num].localPosition.y - 4f, 4, num, false));
			while (counter[num] > 0) {
				yield return null;
			}
			yield return new WaitForSeconds(1.5f);
			counter[num] = 1;
			StartCoroutine(MoveTo(starFish[num], starFish[num].localPosition.y + 4f, 4, num, false));
			while (counter[num] > 0) {
				yield return null;
			}
		} else {
			counter[num] = 1;
			StartCoroutine(MoveTo(starFish[num], starFish[num].localPosition.y + 4f, 4, num, false));
			while (counter[num] > 0) {
				yield return null;
			}
			yield return new WaitForSeconds(1.5f);
			counter[num] = 1;
			StartCoroutine(MoveTo(starFish[num], starFish[num].localPosition.y - 4f, 4, num, false));
			while (counter[num] > 0) {
				yield return null;
			}
		}
		yield return new WaitForSeconds(1.5f);
		}
	}

	/// <summary>
	/// Waits a random 0–0.5 s and picks a random direction. It then turns the spinner about z by
	/// 2·deltaTime·60 degrees per step, about 2° per frame at 60 fps, with no end.
	/// </summary>
	IEnumerator StarFishRotate(int num) {
		yield return new WaitForSeconds(Random.Range(0,0.5f));
		bool leftSide;
		if (Random.Range(0,2) == 0) {
			leftSide = true;
		} else {
			leftSide = false;
		}
		while (true) {
			if (leftSide) {
				starFishRot[num].Rotate(Vector3.forward*2*Time.deltaTime*60f);
				yield return new WaitForSeconds(0.01f);
			} else {
				starFishRot[num].Rotate(-Vector3.forward*2*Time.deltaTime*60f);
				yield return new WaitForSeconds(0.01f);
			}
		}
	}
	
	/// <summary>
	/// Steps along the object's up vector by deltaTime·speed until localPosition.y passes
	/// positionY. There is no final snap, so the last step can go past the target. Speed 0 skips
	/// movement entirely. changeSpeed would cut speed by 2.15% per step.
	/// </summary>
	IEnumerator MoveTo (Transform moveObject, float positionY, float speed, int counterNum, bool changeSpeed) {
		if (speed == 0) {
		} else {
			if (positionY - moveObject.localPosition.y > 0) {
				while (moveObject.localPosition.y < positionY) {
					moveObject.localPosition = moveObject.up*Time.deltaTime*speed + moveObject.localPosition;
					if (changeSpeed) {
						speed *= 0.9785f;
					}
					yield return new WaitForSeconds(0.01f);
				}
			} else {
				while (moveObject.localPosition.y > positionY) {
					moveObject.localPosition = -moveObject.up*Time.deltaTime*speed + moveObject.localPosition;
					if (changeSpeed) {
						speed *= 0.9785f;
					}
					yield return new WaitForSeconds(0.01f);
				}
			}
		}
		
		// This decrement is the only thing that releases the waiting Move loop.
		if (counter[counterNum] > 0) {
			counter[counterNum]--;
		}
	}
}
