	/*
	 * Turns a two-fish group and its path about z in a randomly chosen direction, while both fish
	 * also spin on their own. OnEnable resets the group's world x and its rotation. It then picks
	 * one of two modes: a steady spin of the group and the path together, or stop-and-go turns in
	 * which the path starts later than the group.
	 */
	using UnityEngine;
using System.Collections;

public class DoubleBlowfish : MonoBehaviour {
	
	public static float width = 7.5f;
	
	public Transform doubleBlowfish;
	
	public Transform[] blowfish = new Transform[2];
	
	public Transform path;
	
	private bool leftSide;
	
	private bool continues;

	void Start () {
		
	}
	
	void OnEnable()
	{
		doubleBlowfish.position = new Vector3(0,doubleBlowfish.position.y,doubleBlowfish.position.z);
		doubleBlowfish.localRotation = Quaternion.Euler(0,0,0);
		
		if (Random.Range(0,2) == 0)
		{
			leftSide = true;
		}
		else
		{
			leftSide = false;
		}
		
		if (Random.Range(0,2) == 0)
		{
			continues = true;
		}
		else
		{
			continues = false;
		}
		
		if (continues)
		{
			StartCoroutine(CircleContinues ());
		}
		else
		{
			StartCoroutine(Circle());
			
			StartCoroutine(CirclePath());
		}
		
		StartCoroutine(BlowfishRotate());	
	}
	
	IEnumerator CircleContinues()
	{
		while(true)
		{
			if (leftSide)
			{
				// 2 times 60 times the frame time gives 120 degrees per second.
				doubleBlowfish.Rotate(-Vector3.forward * 2f * Time.deltaTime * 60f);
				path.Rotate(-Vector3.forward * 2f * Time.deltaTime * 60f);
			}
			else
			{
				doubleBlowfish.Rotate(Vector3.forward * 2f * Time.deltaTime * 60f);
				path.Rotate(Vector3.forward * 2f * Time.deltaTime * 60f);
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	IEnumerator Circle()
	{
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			if (leftSide)
			{
				// At one step per frame and 60 frames per second, 90 steps turn the group about
				// 180 degrees, followed by a 1 second pause.
				for (int i = 0; i < 90; i++)
				{
					doubleBlowfish.Rotate(-Vector3.forward * 2f * Time.deltaTime * 60f);
					yield return new WaitForSeconds(0.01f);
				}
			}
			else
			{
				for (int i = 0; i < 90; i++)
				{
					doubleBlowfish.Rotate(Vector3.forward * 2f * Time.deltaTime * 60f);
					yield return new WaitForSeconds(0.01f);
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	IEnumerator CirclePath()
	{
		// Starts 1.5 seconds later than Circle and then runs the same burst-and-pause cycle.
		yield return new WaitForSeconds(2f);
		while(true)
		{
			if (leftSide)
			{
				for (int i = 0; i < 90; i++)
				{
					path.Rotate(-Vector3.forward * 2f * Time.deltaTime * 60f);
					yield return new WaitForSeconds(0.01f);
				}
			}
			else
			{
				for (int i = 0; i < 90; i++)
				{
					path.Rotate(Vector3.forward * 2f * Time.deltaTime * 60f);
					yield return new WaitForSeconds(0.01f);
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	IEnumerator BlowfishRotate()
	{
		while(true)
		{
			// Both fish spin the same way whatever leftSide holds.
			blowfish[0].Rotate(Vector3.forward * 2f * Time.deltaTime * 60f);
			blowfish[1].Rotate(Vector3.forward * 2f * Time.deltaTime * 60f);
			yield return new WaitForSeconds(0.01f);
		}
	}
}
