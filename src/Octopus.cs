/*
 * Places an octopus at world x -1.5 or 1.5 at random, mirroring it on the left side, and after a
 * random initial delay loops its animator through Start, 1 s, Stop, 0.6 s. MoveLeft and MoveRight
 * run that same loop.
 */
using UnityEngine;
using System.Collections;

public class Octopus : MonoBehaviour
{
	public Transform path;
	private int[] counter = new int[2];
	private bool leftSide;
	public static float width = 7f;
	private float delay;
	
	private Transform tr;
	
	/// <summary>
	/// Unity calls Start once per component, so side and delay are chosen only once.
	/// </summary>
	void Start()
	{
		tr = transform;
		
		// With a maxStartTrapDelay of 2 the first animation begins within 3 s.
		delay = Random.Range(0f, GameController.GC.maxStartTrapDelay+1);
		
		if(Random.Range(0, 2) == 0)
		{
			leftSide = true;
		}
		else
		{
			leftSide = false;
		}
		
		if(leftSide)
		{
			tr.position = new Vector3(-1.5f, tr.position.y, tr.position.z);
			// Scale x of -1 mirrors the octopus on the left; the right side keeps its authored
			// scale.
			tr.localScale = new Vector3(-1f, 1f, 1f);
			StartCoroutine(MoveRight());
		}
		else
		{
			tr.position = new Vector3(1.5f, tr.position.y, tr.position.z);
			StartCoroutine(MoveLeft());
		}
	}
	
	IEnumerator MoveLeft()
	{
		while(true)
		{
			yield return new WaitForSeconds(delay);
			// Zeroed after the first wait, so later cycles repeat every 1.6 s.
			delay = 0f;
			
			tr.GetComponent<Animator>().SetTrigger("Start");
			yield return new WaitForSeconds(1f);
			tr.GetComponent<Animator>().SetTrigger("Stop");
			yield return new WaitForSeconds(0.6f);
		}
	}
	
	IEnumerator MoveRight()
	{
		while(true)
		{
			yield return new WaitForSeconds(delay);
			delay = 0f;
			
			tr.GetComponent<Animator>().SetTrigger("Start");
			yield return new WaitForSeconds(1f);
			tr.GetComponent<Animator>().SetTrigger("Stop");
			yield return new WaitForSeconds(0.6f);
		}
	}
	
	/// <summary>
	/// Moves along the right axis until x passes positionX, snaps to it and counts down slot
	/// counterNum; speed 0 snaps at once.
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
