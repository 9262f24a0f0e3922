	/*
	 * Animates five fish so that two at a time puff up and deflate on random timing. OnEnable
	 * picks two fish through ChooseNext, and each picked fish runs Growing, which chains four
	 * ScaleTo steps and then hands its slot to another fish, keeping two in play. The growed
	 * flags, the big count and the counter array are shared between these coroutines.
	 */
	using UnityEngine;
using System.Collections;

public class BlowFishTrap : MonoBehaviour {
	
	public static float width = 7f;
	
	public Transform[] blowFish = new Transform[5];
	
	/// <summary>
	/// Holds 1 while the fish at that index is in a grow cycle and 0 otherwise; ChooseNext skips
	/// flagged fish.
	/// </summary>
	private int[] growed = new int[5];
	
	/// <summary>
	/// Per-fish wait flag: Growing sets it to 1 before each ScaleTo and polls until ScaleTo lowers
	/// it to 0.
	/// </summary>
	private int[] counter = new int[5];
	
	private Vector3[] startScale = new Vector3[5];
	
	private int big = 0;
	private int nextFish;
	
	bool savedPos = false;
	
	void Start () {
		
	}
	
	void OnEnable()
	{
		// The first enable records the scales from the scene; later enables restore them and clear
		// the flags so a fresh pair starts.
		if (savedPos)
		{
			for (int i = 0; i < blowFish.Length; i++)
			{
				blowFish[i].localScale = startScale[i];
				growed[i] = 0;
			}
			big = 0;
		}
		else
		{
			for (int i = 0; i < blowFish.Length; i++)
			{
				startScale[i] = blowFish[i].localScale;
			}
			savedPos = true;
		}
		
		// Each ChooseNext call adds one to big, so this starts two cycles.
		while (big < 2)
		{
			ChooseNext();
		}
	}
	
	void ChooseNext()
	{
		// The integer Range excludes its upper bound, giving 0 to 4; it re-rolls until it lands on
		// a fish that is not growing.
		nextFish = Random.Range(0, 5);
		
		while (growed[nextFish] == 1)
		{
			nextFish = Random.Range(0, 5);
		}
		
		if (growed[nextFish] != 1)
		{
			big += 1;
			growed[nextFish] = 1;
			StartCoroutine(Growing(nextFish));
		}
	}
	
	IEnumerator Growing(int fish)
    {
		// Cycle: a start delay of up to 1 second, swell to 1.2, shrink to 1, puff to 2, hold 0.5
		// to 1.5 seconds, shrink to 1, then free the slot.
		yield return new WaitForSeconds(Random.Range(0f,1f));
		
		if (fish <= 2)
		{
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],1.2f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
			
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],1f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
			
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],2f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds(Random.Range(0f,1f) + 0.5f);
			
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],1f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
		
			big -= 1;
			growed[fish] = 0;
			ChooseNext();
		}
		else
		{
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],1.2f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
			
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],1f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
			
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],2f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds(Random.Range(0f,1f) + 0.5f);
			
			counter[fish] = 1;
			StartCoroutine(ScaleTo(blowFish[fish],1f, 0.5f,fish));
			while (counter[fish] > 0)
			{
				yield return null;
			}
		
			big -= 1;
			growed[fish] = 0;
			ChooseNext();
		}
	}

	/// <summary>
	/// Steps the scale by speed times frame time, then snaps exactly to the target; at speed 0.5
	/// with one step per frame, going from 1 to 1.2 takes about 0.4 seconds.
	/// </summary>
	IEnumerator ScaleTo(Transform scaleObject, float scale, float speed, int counterNum)
	{
		bool turned;
		
		// A negative x scale marks a mirrored fish; that branch tracks y and keeps x negative so
		// the fish stays flipped.
		if (scaleObject.localScale.x < 0)
		{
			turned = true;
		}
		else
		{
			turned = false;
		}
		
		if (!turned)
		{
			if (scale - scaleObject.localScale.x > 0)
			{
				while (scaleObject.localScale.x < scale)
				{
					scaleObject.localScale += new Vector3(speed*Time.deltaTime,speed*Time.deltaTime,0);
					yield return new WaitForSeconds(0.01f);
				}
				
				scaleObject.localScale = new Vector3(scale,scale,scaleObject.localScale.z);
			}
			
			else if (scale - scaleObject.localScale.x < 0)
			{
				while (scaleObject.localScale.x > scale)
				{
					scaleObject.localScale -= new Vector3(speed*Time.deltaTime,speed*Time.deltaTime,0);
					yield return new WaitForSeconds(0.01f);
				}
				
				scaleObject.localScale = new Vector3(scale,scale,scaleObject.localScale.z);
			}
			
			// Lowered even when the scale already equals the target, so the waiting Growing goes
			// on.
			if (counter[counterNum] > 0)
			{
				counter[counterNum]--;
			}
		}
		else
		{
			if (scale - scaleObject.localScale.y > 0)
			{
				while (scaleObject.localScale.y < scale)
				{
					scaleObject.localScale += new Vector3(-speed*Time.deltaTime,speed*Time.deltaTime,0);
					yield return new WaitForSeconds(0.01f);
				}
				
				scaleObject.localScale = new Vector3(-scale,scale,scaleObject.localScale.z);
			}
			
			else if (scale - scaleObject.localScale.y < 0)
			{
				while (scaleObject.localScale.y > scale)
				{
					scaleObject.localScale -= new Vector3(-speed*Time.deltaTime,speed*Time.deltaTime,0);
					yield return new WaitForSeconds(0.01f);
				}
				
				scaleObject.localScale = new Vector3(-scale,scale,scaleObject.localScale.z);
			}
			
			if (counter[counterNum] > 0)
			{
				counter[counterNum]--;
			}
				
		}
	}
}
