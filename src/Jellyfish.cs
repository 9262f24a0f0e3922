/*
 * Drives two groups of four jellyfish that rise in short strokes along their tilted up axis, then
 * jump 17 units back along it and glide up to their start to repeat. OnEnable restores the layout
 * saved on the first enable, picks a random side, tilts every fish and starts one Move and one
 * Move2 per fish. Each stroke runs through MoveTo, which counts down a slot of counter; the
 * waiting coroutine sets that slot to 1 first and polls it back to 0. When all four fish of a
 * group finish seven iterations, AddFinished or AddFinished2 sends the group through ResetPos,
 * which restarts the swimming.
 */
using UnityEngine;
using System.Collections;

public class Jellyfish : MonoBehaviour
{
	public Transform[] jellyfish = new Transform[4];
	public Transform[] jellyfish2 = new Transform[4];
	public Transform[] path = new Transform[4];
	private int finished;
	private int finished2;
	private bool leftSide;
	private float[] jellyfishDelay = new float[4];
	/// <summary>
	/// Indexed 0–3 for jellyfish and 4–7 for jellyfish2, the same numbering used by counter and
	/// MoveTo's counterNum.
	/// </summary>
	private float[] jellyfishStartY = new float[8];
	private float[] jellyfishStartX = new float[8];
	private float delay;
	private float secondDelay = 1.3f;
	/// <summary>
	/// Shared by all four Move coroutines: while true an iteration only waits, and the first fish
	/// to reach its third iteration clears it for all of them.
	/// </summary>
	private bool start = true;
	private int[] counter = new int[8];
	public static float width = 15.7f;
	
	private GameObject newDot;
	public Vector3[] jellyfishPos = new Vector3[4];
	public Vector3[] jellyfish2Pos = new Vector3[4];
	public Vector3[] pathPos = new Vector3[4];
	private Transform tr;
	private bool savedPos;
	private Vector3 pos;
	
	void Start()
	{
	}
	
	void Awake()
	{
		tr = transform;
		
	}
	
	void OnEnable()
	{
		delay = Random.Range(0f, 0.1f);
		start = true;
		finished = 0;
		finished2 = 0;
		secondDelay = 1.3f;
		// Later enables put everything back to the saved layout and zero rotation, so the tilt
		// below does not add onto the previous one.
		if(savedPos)
		{
			tr.localPosition = pos;
			for(int x = 0; x < jellyfish.Length; x++)
			{
				jellyfish[x].localPosition = jellyfishPos[x];
				jellyfish[x].localRotation = Quaternion.Euler(0, 0, 0);
			}
			
			for(int x = 0; x < jellyfish2.Length; x++)
			{
				jellyfish2[x].localPosition = jellyfish2Pos[x];
				jellyfish2[x].localRotation = Quaternion.Euler(0, 0, 0);
			}
			
			for(int x = 0; x < path.Length; x++)
			{
				path[x].localPosition = pathPos[x];
				path[x].localRotation = Quaternion.Euler(0, 0, 0);
			}
		}
		else
		{
			pos = tr.localPosition;
			for(int x = 0; x < jellyfish.Length; x++)
			{
				jellyfishPos[x] = jellyfish[x].localPosition;
			}
			
			for(int x = 0; x < jellyfish2.Length; x++)
			{
				jellyfish2Pos[x] = jellyfish2[x].localPosition;
			}
			
			for(int x = 0; x < path.Length; x++)
			{
				pathPos[x] = path[x].localPosition;
			}
			savedPos = true;
		}
		
		if(Random.Range(0, 2) == 0)
		{
			leftSide = true;
			tr.position = new Vector3(-7.5f, tr.position.y, tr.position.z);
		}
		else
		{
			leftSide = false;
			tr.position = new Vector3(7.5f, tr.position.y, tr.position.z);
		}
		
		// Also indexes jellyfish2 and slot d+4, so jellyfish2 needs at least as many entries as
		// jellyfish, and neither more than four.
		for(int d = 0; d < jellyfish.Length; d++)
		{
			if(leftSide)
			{
				jellyfish[d].Rotate(-Vector3.forward * 61.2f);
				jellyfish2[d].Rotate(-Vector3.forward * 61.2f);
			}
			else
			{
				jellyfish[d].Rotate(Vector3.forward * 61.2f);
				jellyfish2[d].Rotate(Vector3.forward * 61.2f);
			}
			// Captured after the tilt and before any movement; ResetPos and MoveTo's speed-0
			// branch return each fish to these coordinates.
			jellyfishStartX[d] = jellyfish[d].localPosition.x;
			jellyfishStartY[d] = jellyfish[d].localPosition.y;
			jellyfishStartX[d+4] = jellyfish2[d].localPosition.x;
			jellyfishStartY[d+4] = jellyfish2[d].localPosition.y;
			jellyfishDelay[d] = Random.Range(0f, 0.4f);
			StartCoroutine(Move(d));
			StartCoroutine(Move2(d));
			
		}
	}
	
	IEnumerator Move(int fish)
	{
		bool startChanged = false;
		// The wait is computed when the coroutine starts; delay is zeroed below, so only runs
		// started by OnEnable get the extra 0–0.1 s.
		yield return new WaitForSeconds(jellyfishDelay[fish]+delay);
		for(int d = 0; d < 7; d++)
		{
			if(start)
			{
				if(!startChanged)
				{
					startChanged = true;
					// At most once per coroutine and only while start is true, so runs restarted
					// by ResetPos skip this 8-unit jump.
					jellyfish[fish].localPosition = jellyfish[fish].up * 8f + jellyfish[fish].localPosition;
				}
				yield return new WaitForSeconds(0.2f);
				delay = 0f;
			}
			else
			{
				counter[fish] = 1;
				StartCoroutine(MoveTo(jellyfish[fish], jellyfish[fish].localPosition.y + 1.2f, 3.4f, fish, true));
				jellyfish[fish].GetComponent<Animator>().SetTrigger("Start");
				while(counter[fish] > 0)
				{
					yield return null;
				}
				yield return new WaitForSeconds(0.5f);
				jellyfish[fish].GetComponent<Animator>().SetTrigger("Stop");
				delay = 0f;
			}
			// Example: a fish with no delay spends iterations 0–2 in the start phase and swims
			// four strokes; a fish starting later may find start already false and swim more.
			if(d == 2)
			{
				start = false;
			}
		}
		AddFinished();
	}
	
	IEnumerator Move2(int fish)
	{
		// The four Move2 calls from OnEnable all read 1.3 in the same frame before any zeroes it,
		// so the second group trails by 1.3 s only on that first run.
		yield return new WaitForSeconds(jellyfishDelay[fish]+delay+secondDelay);
		secondDelay = 0f;
		for(int d = 0; d < 7; d++)
		{
			counter[fish+4] = 1;
			StartCoroutine(MoveTo(jellyfish2[fish], jellyfish2[fish].localPosition.y + 1.2f, 3.4f, fish+4, true));
			jellyfish2[fish].GetComponent<Animator>().SetTrigger("Start");
			while(counter[fish+4] > 0)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			jellyfish2[fish].GetComponent<Animator>().SetTrigger("Stop");
		}
		AddFinished2();
	}
	
	public void AddFinished()
	{
		finished++;
		if(finished == 4)
		{
			counter[0] = 1;
			counter[1] = 1;
			counter[2] = 1;
			counter[3] = 1;
			for(int i = 0; i < jellyfish.Length; i++)
			{
				// Speed 0 makes MoveTo finish without yielding, so counter is already back to 0
				// when ResetPos begins.
				StartCoroutine(MoveTo(jellyfish[i], 17f, 0f, i, false));
				StartCoroutine(ResetPos(i));
			}
			finished = 0;
		}
	}
	
	public void AddFinished2()
	{
		finished2++;
		if(finished2 == 4)
		{
			counter[4] = 1;
			counter[5] = 1;
			counter[6] = 1;
			counter[7] = 1;
			for(int i = 0; i < jellyfish2.Length; i++)
			{
				StartCoroutine(MoveTo(jellyfish2[i], 17f, 0f, i+4, false));
				StartCoroutine(ResetPos(i+4));
			}
			finished2 = 0;
		}
	}
	
	/// <summary>
	/// Glides the fish from 17 units below back up to its start y at speed 12 without slowdown,
	/// then restarts its Move or Move2; num below 4 selects jellyfish, otherwise jellyfish2[num-4].
	/// </summary>
	IEnumerator ResetPos(int num)
	{
		while(counter[num] > 0)
		{
			yield return null;
		}
		counter[num] = 1;
		if(num < 4)
		{
			StartCoroutine(MoveTo(jellyfish[num], jellyfishStartY[num], 12f, num, false));
			while(counter[num] > 0)
			{
				yield return null;
			}
			StartCoroutine(Move(num));
		}
		else
		{
			StartCoroutine(MoveTo(jellyfish2[num-4], jellyfishStartY[num], 12f, num, false));
			while(counter[num] > 0)
			{
				yield return null;
			}
			StartCoroutine(Move2(num-4));
		}
	}
	
	IEnumerator MoveTo(Transform moveObject, float positionY, float speed, int counterNum, bool changeSpeed)
	{
		// In this branch positionY is ignored and counterNum picks the start coordinates; z is set
		// to 0.
		if(speed == 0f)
		{
			moveObject.localPosition = new Vector3(jellyfishStartX[counterNum], jellyfishStartY[counterNum], 0f);
			moveObject.localPosition = -moveObject.up * 17f + moveObject.localPosition;
		}
		else if(positionY - moveObject.localPosition.y > 0)
		{
			// Stops once y reaches the target without snapping to it, so y can pass it by up to
			// one step.
			while(moveObject.localPosition.y < positionY)
			{
				moveObject.localPosition = moveObject.up * Time.deltaTime * speed + moveObject.localPosition;
				// Speed shrinks 2.15% per 1/60 s, which caps travel near speed / 1.3 at any frame
				// rate. At speed 3.4 that is about 2.6 units along up, and the rise in y must fit
				// within it.
				if(changeSpeed)
					speed *= Mathf.Pow(0.9785f, Time.deltaTime * 60f);
				yield return new WaitForSeconds(0.01f);
			}
		}
		else
		{
			while(moveObject.localPosition.y > positionY)
			{
				moveObject.localPosition = -moveObject.up * Time.deltaTime * speed + moveObject.localPosition;
				if(changeSpeed)
					speed *= Mathf.Pow(0.9785f, Time.deltaTime * 60f);
				yield return new WaitForSeconds(0.01f);
			}
		}
		if(counter[counterNum] > 0)
			counter[counterNum]--;
	}
}
