	/*
	 * Makes a bush sway side to side around its start position and starts its child animations at
	 * staggered times. OnEnable restores the saved position, offsets the bush by half a swing and
	 * starts MoveL or MoveR, which then call each other in turn with a 1.2 second pause between
	 * swings. The shared counter lets each swing wait until MoveTo reaches its target.
	 */
	using UnityEngine;
using System.Collections;

public class Bush : MonoBehaviour {
	
	public static float width = 5.5f;
	
	public Transform bush;
	
	public Transform[] bushAnim = new Transform[10];
	
	public float moveBy;
	
	public float time;
	
	private Vector3 bushPos;
	
	private int counter = 0;
	
	bool savedPos = false;
	
	/// <summary>
	/// Pre-wait before the first swing only; MoveL and MoveR zero it after use, and OnEnable resets
	/// it.
	/// </summary>
	private float delay = 0.2f;

	void Start () {
		
	}
	
	void OnEnable()
	{
		delay = 0.2f;
		
		if (savedPos)
		{
			bush.localPosition = bushPos;
		}
		else
		{
			bushPos = bush.localPosition;
			savedPos = true;
		}
		
		for (int i = 0; i < bushAnim.Length; i++)
		{	
			StartCoroutine(StartAnim(i));
			
		}
		
		// Worked case: with start x 0 and moveBy 4, the first branch snaps to x 2 after MoveTo's
		// 0.01 second wait, then the swings run from 2 to -2 and back to 2; the 0.2 second delay
		// lets that snap land first.
		if (Random.Range(0,2) == 0)
		{
			StartCoroutine(MoveTo(bush,bush.localPosition.x + moveBy/2,0));
			StartCoroutine(MoveL());
		}
		else
		{
			StartCoroutine(MoveTo(bush,bush.localPosition.x - moveBy/2,0));
			StartCoroutine(MoveR());
		}
	}
	
	IEnumerator StartAnim(int num)
	{
		// Random start delays of up to 1 second keep the child animations out of step.
		yield return new WaitForSeconds(Random.Range(0f, 1f));
		
		bushAnim[num].GetComponent<Animator>().SetTrigger("Start");
	}
	
	IEnumerator MoveL()
	{
		yield return new WaitForSeconds(delay);
		delay = 0;
		counter = 1;
		StartCoroutine(MoveTo(bush,bush.localPosition.x - moveBy, time));
		
		while (counter > 0)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.2f);
		StartCoroutine(MoveR());
	}
	
	IEnumerator MoveR()
	{
		yield return new WaitForSeconds(delay);
		delay = 0;
		counter = 1;
		StartCoroutine(MoveTo(bush,bush.localPosition.x + moveBy, time));
		
		while (counter > 0)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.2f);
		StartCoroutine(MoveL());
	}	
	
	IEnumerator MoveBy(Transform moveObject, float positionX, float time)
	{
		float refresh = time / 0.01f;
		float posToRef = positionX / refresh;
		
		if (time == 0)
		{
			moveObject.localPosition = moveObject.right * positionX + moveObject.localPosition;
			yield return null;
		}
		else
		{
			for(int i = 0; i < refresh; i++)
			{
				moveObject.localPosition = moveObject.right * posToRef + moveObject.localPosition;
				
				yield return new WaitForSeconds(0.01f);
			}
		}
		
		if (counter > 0)
		{
			counter--;
		}
	}
	
	/// <summary>
	/// Speed 0 jumps straight to the target; otherwise each step moves by speed times 2 times the
	/// frame time, and the final snap onto positionX stops overshoot from adding up.
	/// </summary>
	IEnumerator MoveTo(Transform moveObject, float positionX, float speed)
	{
		
		yield return new WaitForSeconds(0.01f);
		
		if (speed == 0)
		{
			moveObject.localPosition = new Vector3(positionX,moveObject.localPosition.y,moveObject.localPosition.z);
		}
		else
		{
			if (positionX - moveObject.localPosition.x > 0)
			{
				while (moveObject.localPosition.x < positionX)
				{
					moveObject.localPosition = moveObject.right * Time.deltaTime*speed*2 + moveObject.localPosition;
					
					yield return new WaitForSeconds(0.01f);
				}
				moveObject.localPosition = new Vector3(positionX,moveObject.localPosition.y,moveObject.localPosition.z);
			}
			else
			{
				while (moveObject.localPosition.x > positionX)
				{
					moveObject.localPosition = -moveObject.right * Time.deltaTime*speed*2 + moveObject.localPosition;
					
					yield return new WaitForSeconds(0.01f);
				}
				moveObject.localPosition = new Vector3(positionX,moveObject.localPosition.y,moveObject.localPosition.z);
			}
			
		}
		
		if (counter > 0)
		{
			counter--;
		}
	}
	

}
