	/*
	 * Lets the player drag an object up and down with the pointer. A flick carries the object on
	 * after release, and it springs back into the range 0 to 41.2 on y. OnMouseDown starts
	 * CheckDifference, which samples y while the pointer is held. OnMouseUp ends the sampling,
	 * after which CheckDifference glides the object and may start MoveTop or MoveBot.
	 */
	using UnityEngine;
using System.Collections;

public class Swipe : MonoBehaviour {
	
	public GameObject achievementsPopup;
	
	public float autoSwipeSpeed = 1f;
	
	private bool move;
	private bool checkDif;
	
	private Vector3 touchVec;
	
	private Transform tr;
	
	private float firstY;
	private float secondY;
	private float differenceY;

	void Start () {
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameController.GC.canMove = true;
			achievementsPopup.SetActive(false);
		}
		
		if (move)
		{
			touchVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touchVec.z = tr.position.z;
			touchVec.x = tr.position.x;
			
			// Only y follows the pointer; differenceY keeps the grab point under the finger
			// instead of jumping the object's origin there.
			touchVec.y = touchVec.y - differenceY;
			tr.position = touchVec;
		}
	}
	
	IEnumerator MoveTop()
	{
		while (tr.position.y < 0)
		{
			tr.position += Vector3.up * autoSwipeSpeed * Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}	
		
		tr.position = new Vector3(tr.position.x, 0, tr.position.z);
		yield return null;
	}
	
	IEnumerator MoveBot()
	{
		while (tr.position.y > 41.2f)
		{
			tr.position += -Vector3.up * autoSwipeSpeed * Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}	
		
		tr.position = new Vector3(tr.position.x, 41.2f, tr.position.z);
		yield return null;
	}
	
	IEnumerator CheckDifference()
	{
		float pos1 = 0;
		float pos2 = 0;
		float dif = 0;
		float slow = 0;
		
		pos1 = tr.position.y;
		
		// Samples every 0.05 seconds and keeps the last two; after release, their difference is
		// the flick speed.
		while (checkDif)
		{
			pos2 = pos1;
			
			pos1 = tr.position.y;
			
			yield return new WaitForSeconds(0.05f);
		}
		
		dif = pos2 - pos1;
		
		bool up;
		
		if (dif > 0)
		{
			up = true;
		}
		else
		{
			up = false;
			
			dif = -dif;
		}
		
		if (pos1 > 0 && pos1 < 41.2f)
		{
			// Each glide step scales with dif, which drops by the frame time every step, so a dif
			// of 0.5 glides for about half a second; the glide ends early past -3 or 44.2.
			while(dif > 0.001f)
			{
				if (up && tr.position.y > -3f)
				{
					tr.position += -Vector3.up * autoSwipeSpeed * Time.deltaTime*dif;
				}
				else if (!up && tr.position.y < 44.2f)
				{
					tr.position += Vector3.up * autoSwipeSpeed * Time.deltaTime*dif;
				}
				else
				{
					dif = 0;
				}
				
				dif -= Time.deltaTime;
				if (dif < 0)
				{
					dif = 0;
				}
				yield return new WaitForSeconds(0.01f);
			}
			
			if (tr.position.y < 0)
			{
				StartCoroutine("MoveTop");
			}
			else if (tr.position.y > 41.2f)
			{
				StartCoroutine("MoveBot");
			}
		}
		
		
		yield return null;
	}
	
	void OnMouseDown()
	{
		move = true;
		checkDif = true;
		// Coroutines are started by name so that these calls can cancel a glide or spring-back in
		// progress.
		StopCoroutine("CheckDifference");
		StopCoroutine("MoveTop");
		StopCoroutine("MoveBot");
		
		touchVec = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		differenceY = touchVec.y - tr.position.y;
		
		StartCoroutine("CheckDifference");
	}
	
	void OnMouseUp()
	{
		move = false;
		checkDif = false;
		
		if (tr.position.y < 0)
		{
			StartCoroutine("MoveTop");
		}
		else if (tr.position.y > 41.2f)
		{
			StartCoroutine("MoveBot");
		}
	}
}
