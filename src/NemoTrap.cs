/*
 * Loops two fish and four path pieces horizontally in one randomly chosen direction while eight
 * coral animators start at random offsets. OnEnable restores positions saved on the first enable,
 * places both fish at local x ±4.5 facing their travel direction, moves path[2] and path[3] to
 * world x ±9, and starts MoveRight or MoveLeft for each fish plus MovePath. Every move goes
 * through MoveTo, which snaps to its target and counts down one slot of counter.
 */
using UnityEngine;
using System.Collections;

public class NemoTrap : MonoBehaviour
{
	public Transform[] nemo = new Transform[2];
	public Transform[] path = new Transform[4];
	public Transform[] coral = new Transform[8];
	/// <summary>
	/// Slots 0–1 belong to the fish and 2–5 to the path pieces; a caller sets a slot to 1 before
	/// MoveTo and polls until it returns to 0.
	/// </summary>
	private int[] counter = new int[6];
	private bool leftSide;
	public static float width = 5f;
	
	public Vector3[] nemoPos = new Vector3[2];
	public Vector3[] pathPos = new Vector3[4];
	private bool savedPos;
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		if(savedPos)
		{
			for(int x = 0; x < nemo.Length; x++)
			{
				nemo[x].localPosition = nemoPos[x];
			}
			
			for(int x = 0; x < path.Length; x++)
			{
				path[x].localPosition = pathPos[x];
			}
		}
		else
		{
			for(int x = 0; x < nemo.Length; x++)
			{
				nemoPos[x] = nemo[x].localPosition;
			}
			
			for(int x = 0; x < path.Length; x++)
			{
				pathPos[x] = path[x].localPosition;
			}
			savedPos = true;
		}
		
		for(int d = 0; d < coral.Length; d++)
		{
			StartCoroutine(StartAnim(d));
		}
		
		for(int d = 0; d < nemo.Length; d++)
		{
			StartCoroutine(StartAnimNemo(d));
		}
		
		if(Random.Range(0, 2) == 0)
		{
			leftSide = true;
			
			nemo[0].localPosition = new Vector3(-4.5f, 1f, nemo[0].localPosition.z);
			// Unflipped on this side; the other side uses -1 so the fish mirrors to its travel
			// direction.
			nemo[0].localScale = new Vector3(1f, 1f, 1f);
			
			nemo[1].localPosition = new Vector3(-4.5f, -1f, nemo[1].localPosition.z);
			nemo[1].localScale = new Vector3(1f, 1f, 1f);
			
			// Each MovePath step shifts every piece 9 units right and wraps any piece at world x 9
			// or more back to -9.
			path[2].position = new Vector3(-9f, path[2].position.y, path[2].position.z);
			path[3].position = new Vector3(-9f, path[3].position.y, path[3].position.z);
			
			StartCoroutine(MoveRight(0));
			StartCoroutine(MoveRight(1));
		}
		else
		{
			leftSide = false;
			
			nemo[0].localPosition = new Vector3(4.5f, 1f, nemo[0].localPosition.z);
			nemo[0].localScale = new Vector3(-1f, 1f, 1f);
			
			nemo[1].localPosition = new Vector3(4.5f, -1f, nemo[1].localPosition.z);
			nemo[1].localScale = new Vector3(-1f, 1f, 1f);
			
			path[2].position = new Vector3(9f, path[2].position.y, path[2].position.z);
			path[3].position = new Vector3(9f, path[3].position.y, path[3].position.z);
			
			StartCoroutine(MoveLeft(0));
			StartCoroutine(MoveLeft(1));
		}
		StartCoroutine(MovePath());
	}
	
	IEnumerator StartAnim(int num)
	{
		yield return new WaitForSeconds(Random.Range(0f, 0.5f));
		coral[num].GetComponent<Animator>().SetTrigger("Start");
	}
	
	IEnumerator StartAnimNemo(int num)
	{
		yield return new WaitForSeconds(Random.Range(0f, 0.5f));
		nemo[num].GetComponent<Animator>().SetTrigger("Start");
	}
	
	IEnumerator MoveRight(int num)
	{
		while(true)
		{
			// Each pass waits 0–1 s, swims 9 units right at speed 3, then jumps back to world x
			// -4.5 and pauses 0.1 s.
			yield return new WaitForSeconds(Random.Range(0f, 1f));
			counter[num] = 1;
			StartCoroutine(MoveTo(nemo[num], nemo[num].localPosition.x + 9f, 3f, num));
			while(counter[num] > 0)
			{
				yield return null;
			}
			nemo[num].position = new Vector3(-4.5f, nemo[num].position.y, nemo[num].position.z);
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	IEnumerator MoveLeft(int num)
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(0f, 1f));
			counter[num] = 1;
			StartCoroutine(MoveTo(nemo[num], nemo[num].localPosition.x - 9f, 3f, num));
			while(counter[num] > 0)
			{
				yield return null;
			}
			nemo[num].position = new Vector3(4.5f, nemo[num].position.y, nemo[num].position.z);
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator MovePath()
	{
		while(true)
		{
			if(leftSide)
			{
				counter[2] = 1;
				counter[3] = 1;
				counter[4] = 1;
				counter[5] = 1;
				StartCoroutine(MoveTo(path[0], path[0].localPosition.x + 9f, 2f, 2));
				StartCoroutine(MoveTo(path[1], path[1].localPosition.x + 9f, 2f, 3));
				StartCoroutine(MoveTo(path[2], path[2].localPosition.x + 9f, 2f, 4));
				StartCoroutine(MoveTo(path[3], path[3].localPosition.x + 9f, 2f, 5));
				// All four pieces must finish their step before any wraps, so they advance in
				// lockstep.
				while(counter[2] > 0 || counter[3] > 0 || counter[4] > 0 || counter[5] > 0)
				{
					yield return null;
				}
				for(int d = 0; d < path.Length; d++)
				{
					if(path[d].position.x >= 9f)
					{
						path[d].position = new Vector3(-9f, path[d].position.y, path[d].position.z);
					}
				}
			}
			else
			{
				counter[2] = 1;
				counter[3] = 1;
				counter[4] = 1;
				counter[5] = 1;
				StartCoroutine(MoveTo(path[0], path[0].localPosition.x - 9f, 2f, 2));
				StartCoroutine(MoveTo(path[1], path[1].localPosition.x - 9f, 2f, 3));
				StartCoroutine(MoveTo(path[2], path[2].localPosition.x - 9f, 2f, 4));
				StartCoroutine(MoveTo(path[3], path[3].localPosition.x - 9f, 2f, 5));
				while(counter[2] > 0 || counter[3] > 0 || counter[4] > 0 || counter[5] > 0)
				{
					yield return null;
				}
				for(int d = 0; d < path.Length; d++)
				{
					// Pieces at local x -9 or below wrap to world x 9.
					if(path[d].localPosition.x <= -9f)
					{
						path[d].position = new Vector3(9f, path[d].position.y, path[d].position.z);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves along the right axis by speed × deltaTime per step until x passes positionX, then
	/// snaps x to it so repeated 9-unit steps do not drift; speed 0 snaps at once. At speed 2 a
	/// 9-unit step takes about 4.5 s.
	/// </summary>
	IEnumerator MoveTo(Transform moveObject, float positionX, float speed, int counterNum)
	{
		if(speed == 0f)
		{
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else if(positionX - moveObject.localPosition.x > 0f)
		{
			while(moveObject.localPosition.x < positionX)
			{
				moveObject.localPosition = moveObject.right * Time.deltaTime * speed + moveObject.localPosition;
				yield return new WaitForSeconds(0.01f);
			}
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else
		{
			while(moveObject.localPosition.x > positionX)
			{
				moveObject.localPosition = -moveObject.right * Time.deltaTime * speed + moveObject.localPosition;
				yield return new WaitForSeconds(0.01f);
			}
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		// Decrements only a positive slot, so it never goes below 0.
		if(counter[counterNum] > 0)
			counter[counterNum]--;
	}
}
