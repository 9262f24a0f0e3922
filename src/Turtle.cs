/*
 * Runs four turtles that swim diagonally across and reappear at their starting edge, while four
 * path pieces drift sideways in pairs. Turtles 0–1 start at world x −border and loop through
 * MoveRight. Turtles 2–3 start at +border and loop through MoveLeft. Each turtle gets its own
 * start delay. MovePath drives the path pieces. Every leg uses a counter handshake: the caller
 * sets a slot to 1, MoveTo or MoveTo2 decrements it at the end, and the caller waits for zero.
 * Slots 0–3 are turtles and 4–7 are path pieces.
 */
using UnityEngine;
using System.Collections;

public class Turtle : MonoBehaviour {
		static public float width = 7f;

	public Transform[] turtle = new Transform[4];
	public float border = 4;
	public float moveSize = 2;
	public int moves = 6;
	public SpriteRenderer[] sprite = new SpriteRenderer[4];
	
	private float delay;
	
	public Transform[] path = new Transform[4];
	
	private int[] counter = new int[8];
	
	private float[] turtleY = new float[4];
	private bool savedPos;
	private Vector3[] turtlePos = new Vector3[4];
	private Vector3[] pathPos = new Vector3[4];
	
	void Start () {
		
	}
	void OnEnable () {
		
		if (!savedPos) {
			for (int i = 0; i < turtle.Length; i++) {
				turtlePos[i] = turtle[i].localPosition;
				pathPos[i] = path[i].localPosition;
			}
			savedPos = true;
		} else {
			for (int i = 0; i < turtle.Length; i++) {
				turtle[i].localPosition = turtlePos[i];
				path[i].localPosition = pathPos[i];
			}
		}
		
		// Turtles are re-placed from zero here, so for them only the world placement below counts.
		// The path pieces keep their restored positions.
		for (int i = 0; i < turtle.Length; i++) {
			turtle[i].localPosition = new Vector3(0,0,0);
		}
		
		turtle[0].position = new Vector3(-border, turtle[0].position.y + 4, turtle[0].position.z);
		turtle[1].position = new Vector3(-border, turtle[1].position.y + 4, turtle[1].position.z);
		turtle[2].position = new Vector3(border, turtle[2].position.y + 4, turtle[2].position.z);
		turtle[3].position = new Vector3(border, turtle[3].position.y + 4, turtle[3].position.z);
		
		// Recorded after placement so each restart of a swim can return to the same local y.
		turtleY[0] = turtle[0].localPosition.y;
		turtleY[1] = turtle[1].localPosition.y;
		turtleY[2] = turtle[2].localPosition.y;
		turtleY[3] = turtle[3].localPosition.y;
		
		
		// Both orderings give the turtles distinct delays of 0–3 s. In the first, turtle 0 starts
		// at once, then turtle 2 after 1 s, turtle 1 after 2 s and turtle 3 after 3 s.
		if (Random.Range(0,2) == 0) {
			StartCoroutine(MoveRight(0,0));
			StartCoroutine(MoveRight(1,2));
			StartCoroutine(MoveLeft(2,1));
			StartCoroutine(MoveLeft(3,3));
		} else {
			StartCoroutine(MoveRight(0,1));
			StartCoroutine(MoveRight(1,3));
			StartCoroutine(MoveLeft(2,0));
			StartCoroutine(MoveLeft(3,2));
		}
		StartCoroutine(MovePath());
	}
	
	/// <summary>
	/// Faces right, tilts −30° and swims 12 local units of x at speed 6. Because it moves along the
	/// tilted right vector, its y changes during the crossing. After a 1 s pause it is reset to
	/// local x −border at its recorded y. A new MoveRight with no delay then takes over, and this
	/// one ends.
	/// </summary>
	IEnumerator MoveRight (int num, float delay) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		StartCoroutine(StartAnim(num));
		delay = 0;
		
		turtle[num].localScale = new Vector3(1,1,1);
		turtle[num].localRotation = Quaternion.Euler(0,0,-30);
		
		counter[num] = 1;
		StartCoroutine(MoveTo(turtle[num],turtle[num].localPosition.x + 12f, 6f, num));
		while (counter[num] > 0) {
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		turtle[num].localPosition = new Vector3(-border,turtleY[num],turtle[num].localPosition.z);
		
		StartCoroutine(MoveRight(num,0));
	}
	
	/// <summary>
	/// Mirror of MoveRight, with mirrored scale, a +30° tilt, −12 units of travel and a reset to
	/// local x +border.
	/// </summary>
	IEnumerator MoveLeft (int num, float delay) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		StartCoroutine(StartAnim(num));
		delay = 0;
		
		turtle[num].localScale = new Vector3(-1,1,1);
		turtle[num].localRotation = Quaternion.Euler(0,0,30);
		counter[num] = 1;
		StartCoroutine(MoveTo(turtle[num],turtle[num].localPosition.x - 12f, 6f, num));
		while (counter[num] > 0) {
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		turtle[num].localPosition = new Vector3(border,turtleY[num],turtle[num].localPosition.z);
		StartCoroutine(MoveLeft(num, 0));
	}
	
	IEnumerator StartAnim(int num) {
		turtle[num].GetComponent<Animator>().SetTrigger("Start");
		yield return null;
	}
	
	/// <summary>
	/// Pieces 0 and 1 travel +7 local x and pieces 2 and 3 travel −7, all at speed 4. Once all four
	/// slots clear, any piece 0–1 at world x ≥ 7, or piece 2–3 at ≤ −7, is moved back one at a time
	/// through MoveTo with speed 0.
	/// </summary>
	IEnumerator MovePath() {
		while (true) {		
			counter[4] = 1;		
			counter[5] = 1;		
			counter[6] = 1;		
			counter[7] = 1;		
			StartCoroutine(MoveTo2(path[0],path[0].localPosition.x + 7f, 4f, 4));
			StartCoroutine(MoveTo2(path[1],path[1].localPosition.x + 7f, 4f, 5));
			StartCoroutine(MoveTo2(path[2],path[2].localPosition.x - 7f, 4f, 6));
			StartCoroutine(MoveTo2(path[3],path[3].localPosition.x - 7f, 4f, 7));

			while ((counter[4] > 0) || (counter[5] > 0) || (counter[6] > 0) || (counter[7] > 0)) {
				yield return null;
			}

			for (int i = 0; i < path.Length; i++) {
				if (i < 2) {
					if (path[i].position.x >= 7f) {
						counter[i + 4] = 1;
						// For slots 4–7 MoveTo ignores this x and uses its own fixed position.
						StartCoroutine(MoveTo(path[i],path[i].localPosition.x - 6.928203f, 0, i + 4));
						while (counter[i + 4] > 0) {
							yield return null;
						}
						continue;
					}
				}
				if (i > 1) {
					if (path[i].position.x <= -7f) {
						counter[i + 4] = 1;
						StartCoroutine(MoveTo(path[i],path[i].localPosition.x + 6.928203f, 0, i + 4));
						while (counter[i + 4] > 0) {
							yield return null;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// With speed 0, slots 4–5 and 6–7 each jump to their own fixed local position, and other slots
	/// only set x. Path pieces reach this only with speed 0, so only turtles hit the Stop trigger,
	/// which needs an Animator.
	/// </summary>
	IEnumerator MoveTo (Transform moveObject, float positionX, float speed, int counterNum) {
		int speedChange = 0;
		bool grow = false;
		if (speed == 0) {
			if ((counterNum == 4) || (counterNum == 5)) {
				moveObject.localPosition = new Vector3(-6.928203f, 3.999999f, 0f);
			} else if ((counterNum == 6) || (counterNum == 7)) {
				moveObject.localPosition = new Vector3(6.928204f, 3.999999f, 0f);
			} else {
				moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
			}
		} else {
			// Speed follows a triangle wave: it drops by 0.09 per step for 50 steps, then rises
			// for 50, and repeats. Starting at 6, it falls to 6 − 50·0.09 = 1.5 and climbs back to
			// 6. Only x is checked for arrival and snapped.
			if (positionX - moveObject.localPosition.x > 0) {
				while (moveObject.localPosition.x < positionX) {
					moveObject.localPosition = moveObject.right*Time.deltaTime*speed + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
					if ((speedChange == 50) && (grow)) {
						speedChange = 0;
						grow = false;
					} else if ((speedChange == 50) && (!grow)) {
						speedChange = 0;
						grow = true;
					}
					if ((speedChange < 50) && (!grow)) {
						speedChange++;
						speed -= 0.09f;
					} else if ((speedChange < 50) && (grow)) {
						speedChange++;
						speed += 0.09f;
					}
				}
				moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
			} else {
				while (moveObject.localPosition.x > positionX) {
					moveObject.localPosition = -moveObject.right*Time.deltaTime*speed + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
					if ((speedChange == 50) && (grow)) {
						speedChange = 0;
						grow = false;
					} else if ((speedChange == 50) && (!grow)) {
						speedChange = 0;
						grow = true;
					}
					if ((speedChange < 50) && (!grow)) {
						speedChange++;
						speed -= 0.09f;
					} else if ((speedChange < 50) && (grow)) {
						speedChange++;
						speed += 0.09f;
					}
				}
				moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
			}
			moveObject.GetComponent<Animator>().SetTrigger("Stop");
		}
		
		
		
		if (counter[counterNum] > 0) {
			counter[counterNum]--;
		}
	}
	
	/// <summary>
	/// Same stepping as MoveTo but at constant speed, with no Animator trigger and no
	/// fixed-position cases.
	/// </summary>
	IEnumerator MoveTo2 (Transform moveObject, float positionX, float speed, int counterNum) {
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
		
		if (counter[counterNum] > 0) {
			counter[counterNum]--;
		}
	}
}
