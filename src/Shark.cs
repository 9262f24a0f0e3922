/*
 * Runs a shark hazard that crosses the screen back and forth while the object is enabled. OnEnable
 * sets up a random side and starts MoveToLeftEdge or MoveToRightEdge, and each of these ends by
 * starting the other. Every leg moves the shark and its path object in parallel through MoveTo,
 * and waits on the shared counter array: slot 0 for the shark, slot 1 for the path.
 */
using UnityEngine;
using System.Collections;

public class Shark : MonoBehaviour {
	
	public static float width = 5;
	private bool leftSide;
	
	public Transform path;
	public Transform particle;
	
	/// <summary>
	/// Start delay for the first crossing only; each edge coroutine zeroes it after waiting, so
	/// later crossings begin at once.
	/// </summary>
	private float delay;
	
	private Transform tr;
	
	/// <summary>
	/// The first enable records the authored local positions; later enables put them back, so each
	/// run starts from the same layout.
	/// </summary>
	private bool savedPos = false;
	private Vector3 sharkPos;
	private Vector3 pathPos;
	
	/// <summary>
	/// Completion flags: a caller sets a slot to 1, starts MoveTo, and polls until MoveTo drops it
	/// to 0.
	/// </summary>
	private int[] counter = new int[2];
	
	void Start () {

	}
	void Awake () {
		tr = transform;
	}
	
	void OnEnable () {
		delay = 0.2f;
		if(savedPos){
			tr.localPosition = sharkPos;
			path.localPosition = pathPos;
		}
		else{
			sharkPos = tr.localPosition;
			pathPos = path.localPosition;
			savedPos = true;
		}
		// The bound comes from GameController.GC, so that instance must be set before the shark
		// enables.
		delay = Random.Range(0,GameController.GC.maxStartTrapDelay);
		
		if(Random.Range(0,2) == 0){
			leftSide = true;
		}
		else{
			leftSide = false;
		}
		
		if(leftSide){
			tr.position = new Vector3 (-6.5f,tr.position.y,tr.position.z);
			// The path takes the shark's y and z, so it sits level with the shark.
			path.position = new Vector3(-2f,tr.position.y,tr.position.z);
			tr.localScale = new Vector3 (1f, 1,1);
			particle.localScale = new Vector3(1.404142f , 1.404142f , 1.404142f);
			StartCoroutine(MoveToLeftEdge());
		}
		else{
			tr.position = new Vector3 (6.5f,tr.position.y,tr.position.z);
			path.position = new Vector3(2f,tr.position.y,tr.position.z);
			tr.localScale = new Vector3 (-1f, 1f,1f);
			particle.localScale = new Vector3(-1.404142f , 1.404142f , 1.404142f);
			StartCoroutine(MoveToRightEdge());
		}
	}
	
	IEnumerator MoveToLeftEdge(){
		yield return new WaitForSeconds(delay);
		delay = 0;
		counter[0] = 1;
		StartCoroutine(MoveTo (tr, -4.6f, 10,0));
		counter[1] = 1;
		StartCoroutine(MoveTo (path, -0.2f,7,1));
		while(counter[0] > 0){
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		counter[0] = 1;
		StartCoroutine(MoveTo (tr, 10.5f,11,0));
		particle.GetComponent<Animator>().SetTrigger("Start");
		counter[1] = 1;
		StartCoroutine(MoveTo (path, 9f,12,1));
		while(counter[1] > 0 || counter[0] > 0){
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		tr.localScale = new Vector3 (-1f,1,1);
		particle.GetComponent<Animator>().SetTrigger("Stop");
		particle.localScale = new Vector3(-1.404142f , 1.404142f , 1.404142f);
		StartCoroutine(MoveToRightEdge());
	}
	IEnumerator MoveToRightEdge(){
		yield return new WaitForSeconds(delay);
		delay = 0;
		counter[0] = 1;
		StartCoroutine(MoveTo (tr, 4.6f,10,0));
		counter[1] = 1;
		StartCoroutine(MoveTo (path, 0.2f,7,1));
		while(counter[0] > 0){
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		counter[0] = 1;
		StartCoroutine(MoveTo (tr, -10.5f,11,0));
		particle.GetComponent<Animator>().SetTrigger("Start");
		counter[1] = 1;
		StartCoroutine(MoveTo (path, -9f,12,1));
		while(counter[1] > 0 || counter[0] > 0){
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		tr.localScale = new Vector3(1f,1,1);
		particle.GetComponent<Animator>().SetTrigger("Stop");
		particle.localScale = new Vector3(1.404142f , 1.404142f , 1.404142f);
		StartCoroutine(MoveToLeftEdge());
	}
	
	/// <summary>
	/// Steps moveObject along its right axis by speed*2 per second, about every 0.01 s, until local
	/// x passes positionX. It then snaps x to positionX and decrements counter[counterNum]. At
	/// speed 10 a 60 fps step is about 0.33 units.
	/// </summary>
	IEnumerator MoveTo(Transform moveObject, float positionX, float speed,int counterNum){
		
		yield return new WaitForSeconds(0.01f);
		
		// Direction is fixed from the start position. If x already equals the target, the left
		// branch runs, its loop is skipped, and x is only snapped.
		if(positionX - moveObject.localPosition.x > 0){//to right
			while(moveObject.localPosition.x < positionX){
				moveObject.localPosition = moveObject.right * Time.deltaTime * speed*2 + moveObject.localPosition;
				yield return new WaitForSeconds(0.01f);
			}
			moveObject.localPosition = new Vector3 (positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else {//to left
			while(moveObject.localPosition.x > positionX){
				moveObject.localPosition = -moveObject.right * Time.deltaTime * speed*2 + moveObject.localPosition;
				yield return new WaitForSeconds(0.01f);
			}
			moveObject.localPosition = new Vector3 (positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		if(counter[counterNum] > 0){
			counter[counterNum] -= 1;
		}
	}
}
