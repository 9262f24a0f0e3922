/*
 * Spins the object about z at 60 degrees per second in a randomly chosen direction while its bush
 * animators start at random offsets of up to 1 s. OnEnable restores only the saved position, so
 * rotation carries over between enables.
 */
using UnityEngine;
using System.Collections;

public class JellyfishRound : MonoBehaviour
{
	public Transform[] bushAnim = new Transform[6];
	private bool leftSide;
	public static float width = 9f;
	
	private Transform tr;
	private Vector3 pos;
	private bool savedPos;
	
	void Start()
	{
	}
	
	void Awake()
	{
		tr = transform;
	}
	
	void OnEnable()
	{
		if(savedPos)
		{
			tr.localPosition = pos;
		}
		else
		{
			pos = tr.localPosition;
			savedPos = true;
		}
		for(int d = 0; d < bushAnim.Length; d++)
		{
			StartCoroutine(StartAnim(d));
		}
		if(Random.Range(0, 2) == 0)
		{
			leftSide = true;
		}
		else
		{
			leftSide = false;
		}
		
		StartCoroutine(Circle());
	}
	
	IEnumerator StartAnim(int num)
	{
		yield return new WaitForSeconds(Random.Range(0f, 1f));
		bushAnim[num].GetComponent<Animator>().SetTrigger("Start");
	}
	
	IEnumerator Circle()
	{
		if(leftSide)
		{
			while(true)
			{
				// Scaling by deltaTime keeps the rate at 60 degrees per second however many times
				// the loop runs per second.
				tr.Rotate(-Vector3.forward * Time.deltaTime * 60);
				yield return new WaitForSeconds(0.01f);
			}
		}
		else
		{
			while(true)
			{
				tr.Rotate(Vector3.forward * Time.deltaTime * 60);
				yield return new WaitForSeconds(0.01f);
			}
		}
	}
}
