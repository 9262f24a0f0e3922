/*
 * Moves six seahorses in eased hops: the first three travel right and the last three left, five
 * 2-unit hops at a time, after which each is placed at local x ∓14.5 and glides 10 units inward.
 * OnEnable restores positions saved on the first enable, shifts seahorseL and seahorseR by 1 unit
 * vertically in opposite, randomly chosen directions, and starts MoveSeahorse for each. MoveTo
 * performs every move and clears that seahorse's counter slot, which the caller polls.
 */
using UnityEngine;
using System.Collections;

public class Seahorse : MonoBehaviour
{
	/// <summary>
	/// Entries 0–2 move right and 3–5 left; counter and seahorseLocal share this indexing.
	/// </summary>
	public Transform[] seahorse = new Transform[6];
	public Transform seahorseL;
	public Transform seahorseR;
	private Vector3 seahorseLStart;
	private Vector3 seahorseRStart;
	private int[] counter = new int[6];
	public static float width = 15f;
	
	private Vector3[] seahorseLocal = new Vector3[6];
	private bool savedPos;
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		if(savedPos)
		{
		
			for(int x = 0; x < seahorse.Length; x++)
			{
				seahorse[x].localPosition = seahorseLocal[x];
			}
			seahorseL.localPosition = seahorseLStart;
			seahorseR.localPosition = seahorseRStart;
		}
		else
		{
			for(int x = 0; x < seahorse.Length; x++)
			{
				seahorseLocal[x] = seahorse[x].localPosition;
			}
			seahorseLStart = seahorseL.localPosition;
			seahorseRStart = seahorseR.localPosition;
			savedPos = true;
		}
	
		
		// Applied after the restore, so the ±1 offset starts from the saved position each time and
		// does not accumulate.
		if(Random.Range(0, 2) == 0)
		{
			seahorseL.localPosition = new Vector3(seahorseL.localPosition.x, seahorseL.localPosition.y+1f, seahorseL.localPosition.z);
			seahorseR.localPosition = new Vector3(seahorseR.localPosition.x, seahorseR.localPosition.y-1f, seahorseR.localPosition.z);
		}
		else
		{
			seahorseL.localPosition = new Vector3(seahorseL.localPosition.x, seahorseL.localPosition.y-1f, seahorseL.localPosition.z);
			seahorseR.localPosition = new Vector3(seahorseR.localPosition.x, seahorseR.localPosition.y+1f, seahorseR.localPosition.z);
		}
		
		for(int d = 0; d < seahorse.Length; d++)
		{
			StartCoroutine(MoveSeahorse(d));
		}
	}
	
	IEnumerator MoveSeahorse(int num)
	{
		// Staggers the six seahorses by 0.1–4 s.
		yield return new WaitForSeconds(Random.Range(0.1f, 4f));
		while(true)
		{
			if(num < 3)
			{
				for(int d = 0; d < 5; d++)
				{
					counter[num] = 1;
					// Each hop is measured from the current x, and MoveTo's final snap keeps five
					// hops at exactly 10 units.
					StartCoroutine(MoveTo(seahorse[num], seahorse[num].localPosition.x + 2f, 1f, num, true));
					while(counter[num] > 0)
					{
						yield return null;
					}
				}
			}
			else
			{
				for(int d = 0; d < 5; d++)
				{
					counter[num] = 1;
					StartCoroutine(MoveTo(seahorse[num], seahorse[num].localPosition.x - 2f, 1f, num, true));
					while(counter[num] > 0)
					{
						yield return null;
					}
				}
			}
			if(num < 3)
			{
				// Example: a right-moving seahorse jumps to -14.5, glides to -4.5 at speed 4, then
				// its five hops carry it to 5.5.
				seahorse[num].localPosition = new Vector3(-14.5f, seahorse[num].localPosition.y, seahorse[num].localPosition.z);
				counter[num] = 1;
				StartCoroutine(MoveTo(seahorse[num], seahorse[num].localPosition.x + 10f, 4f, num, true));
			}
			else
			{
				seahorse[num].localPosition = new Vector3(14.5f, seahorse[num].localPosition.y, seahorse[num].localPosition.z);
				counter[num] = 1;
				StartCoroutine(MoveTo(seahorse[num], seahorse[num].localPosition.x - 10f, 4f, num, true));		
			}
			
			while(counter[num] > 0)
			{
				yield return null;
			}
		}
	}
	
	IEnumerator MoveTo(Transform moveObject, float positionX, float speed, int counterNum, bool changeSpeed)
	{
		// Eases in and out: speed grows 2% per 1/60 s before the midpoint and shrinks 3% after, and
		// each step moves speed × 2 × deltaTime. At 60 fps a 2-unit hop at speed 1 reaches its
		// midpoint after about 24 steps, with speed near 1.6.
		float startPos = moveObject.localPosition.x;
		if(speed == 0f)
		{
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else if(positionX - moveObject.localPosition.x > 0f)
		{
			while(moveObject.localPosition.x < positionX)
			{
				if(moveObject.localPosition.x < startPos + (positionX-startPos)/2)
				{
					moveObject.localPosition = moveObject.right * Time.deltaTime * speed*2 + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
					// Speed changes after the wait, so it takes effect from the next step.
					if(changeSpeed)
						speed *= Mathf.Pow(1.02f, Time.deltaTime * 60f);
				}
				else
				{
					moveObject.localPosition = moveObject.right * Time.deltaTime * speed*2 + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
					if(changeSpeed)
						speed *= Mathf.Pow(0.97f, Time.deltaTime * 60f);
				}
			}
			// Snaps exactly to positionX, removing the overshoot of the last step.
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else
		{
			while(moveObject.localPosition.x > positionX)
			{
				if(moveObject.localPosition.x > startPos + (positionX-startPos)/2)
				{
					moveObject.localPosition = -moveObject.right * Time.deltaTime * speed*2 + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
					if(changeSpeed)
						speed *= Mathf.Pow(1.02f, Time.deltaTime * 60f);
				}
				else
				{
					moveObject.localPosition = -moveObject.right * Time.deltaTime * speed*2 + moveObject.localPosition;
					yield return new WaitForSeconds(0.01f);
					if(changeSpeed)
						speed *= Mathf.Pow(0.97f, Time.deltaTime * 60f);
				}
			}
			moveObject.localPosition = new Vector3(positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		// Decrements only a positive slot, so it never goes below 0.
		if(counter[counterNum] > 0)
			counter[counterNum]--;
	}
}
