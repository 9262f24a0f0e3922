/*
 * Moves two fish groups back and forth across the screen, each carrying two path objects. OnEnable
 * resets parenting and scale and restores or records the first-enable layout. It then picks a
 * random side and parents path[0] and path[1] under fishGropu1, and path[2] and path[3] under
 * fishGropu2. MoveRight and MoveLeft then alternate forever. Each one can slide the paths out,
 * then moves both groups to the far edge at separate random speeds. It then detaches the paths and
 * slides them back with setPathsR or setPathsL, flips the groups and reattaches the paths. Every
 * move runs through MoveTo and reports completion through counter.
 */
using UnityEngine;
using System.Collections;

public class SmallFish1 : MonoBehaviour {
	
	public static float width = 6;
	private bool leftSide;
	/// <summary>
	/// Four entries are required: the parenting code and counter slots 2 to 5 index path[0] to
	/// path[3] directly.
	/// </summary>
	public Transform[] path = new Transform[4];
	public Transform fishGropu1;
	public Transform fishGropu2;
	public Transform parent;

	private float speed1;
	private float speed2;
	
	/// <summary>
	/// True only for the first crossing after each enable, when the paths first slide out by 7
	/// units.
	/// </summary>
	private bool start = true;
	private Vector3[] pathPos = new Vector3[4];
	private bool savedPos = false;
	private Vector3 fishGropu1Pos;
	private Vector3 fishGropu2Pos;
	
	/// <summary>
	/// Slots 0 and 1 track the two groups and slots 2 to 5 track path[0] to path[3]; each is set to
	/// 1 before its MoveTo starts.
	/// </summary>
	private int[] counter = new int[6];
	
	void Start () {

	}
	
	void OnEnable () {
		start = true;
		// Paths are returned to parent first, so saved and restored local positions are always
		// relative to the same transform.
		for(int i = 0; i < path.Length; i++){
			path[i].parent = parent;
			path[i].localScale = new Vector3(1,1,1);
		}
		fishGropu1.localScale = new Vector3(1,1,1);
		fishGropu2.localScale = new Vector3(1,1,1);
		if(savedPos){
			fishGropu1.localPosition = fishGropu1Pos;
			fishGropu2.localPosition = fishGropu2Pos;
			for(int i = 0; i < path.Length; i++){
				path[i].localPosition = pathPos[i];
			}
		}
		else{
			fishGropu1Pos  = fishGropu1.localPosition;
			fishGropu2Pos  = fishGropu2.localPosition;
			for(int i = 0; i < path.Length; i++){
				pathPos[i] = path[i].localPosition;
			}
			savedPos = true;
		}
		if(Random.Range(0,2) == 0){
			leftSide = true;
		}
		else{
			leftSide = false;
		}
		
		if(leftSide){
			fishGropu1.position = new Vector3 (-7.5f,fishGropu1.position.y,fishGropu1.position.z);
			fishGropu2.position = new Vector3 (-7.5f,fishGropu2.position.y,fishGropu2.position.z);
			
			path[0].position = new Vector3 (-8.5f,path[0].position.y,path[0].position.z);
			path[1].position = new Vector3 (-11.5f,path[1].position.y,path[1].position.z);
			path[2].position = new Vector3 (-8.5f,path[2].position.y,path[2].position.z);
			path[3].position = new Vector3 (-11.5f,path[3].position.y,path[3].position.z);
			
			path[0].parent = fishGropu1;
			path[1].parent = fishGropu1;
			path[2].parent = fishGropu2;
			path[3].parent = fishGropu2;
			
			StartCoroutine (MoveRight());
		}
		else{
			fishGropu1.position = new Vector3 (7.5f,fishGropu1.position.y,fishGropu1.position.z);
			fishGropu2.position = new Vector3 (7.5f,fishGropu2.position.y,fishGropu2.position.z);
			for(int i = 0; i < path.Length; i++){
				path[i].position = new Vector3 (8.5f,path[i].position.y,path[i].position.z);
			}
			// Flipping the groups also mirrors the group-local offsets of the paths once they
			// become children.
			fishGropu1.localScale = new Vector3 (-1f,1,1);
			fishGropu2.localScale = new Vector3 (-1f,1,1);
			
			path[0].parent = fishGropu1;
			path[1].parent = fishGropu1;
			path[2].parent = fishGropu2;
			path[3].parent = fishGropu2;
			
			StartCoroutine (MoveLeft());
		}
	}
	
	IEnumerator MoveRight(){
		if(start){
			counter[2] = 1;
			counter[3] = 1;
			counter[4] = 1;
			counter[5] = 1;
			// The target is in group-local space here. The same +7 in MoveLeft therefore lands
			// mirrored in world space, because that group has a -1 x scale.
			StartCoroutine (MoveTo (path[0], path[0].localPosition.x + 7f ,8,2));
			StartCoroutine (MoveTo (path[1], path[1].localPosition.x + 7f ,8,3));
			StartCoroutine (MoveTo (path[2], path[2].localPosition.x + 7f ,8,4));
			StartCoroutine (MoveTo (path[3], path[3].localPosition.x + 7f ,8,5));
		}
		// When start is false, slots 2 to 5 were already drained by the previous setPaths wait, so
		// this loop passes at once.
		while(counter[2] > 0 || counter[3] > 0 || counter[4] > 0 || counter[5] > 0){
			yield return null;
		}
		
		// Each group gets a speed from 3 to 4, which MoveTo doubles to 6 to 8 units per second, so
		// the two groups arrive at different times.
		speed1 = Random.Range(1f,2f) + 2;
		speed2 = Random.Range(1f,2f) + 2;
		counter[0] = 1;
		counter[1] = 1;
		StartCoroutine (MoveTo (fishGropu1, 7.5f,speed1,0));
		StartCoroutine (MoveTo (fishGropu2, 7.5f,speed2,1));
		
		while(counter[0] > 0 || counter[1] > 0){
			yield return null;
		}
		// Detaching first makes the slide-back happen in parent's space instead of following the
		// groups.
		for(int i = 0; i < path.Length; i++){
			path[i].parent = parent;
		}
		
		setPathsR();
		
		while(counter[2] > 0 || counter[3] > 0 || counter[4] > 0 || counter[5] > 0){
			yield return null;
		}
		
		fishGropu1.localScale = new Vector3 (-1f,1,1);
		fishGropu2.localScale = new Vector3 (-1f,1,1);
		
		path[0].parent = fishGropu1;
		path[1].parent = fishGropu1;
		path[2].parent = fishGropu2;
		path[3].parent = fishGropu2;

		yield return new WaitForSeconds(0.1f);
		start = false;
		StartCoroutine (MoveLeft());
	}
	
	IEnumerator MoveLeft(){
		if(start){
			counter[2] = 1;
			counter[3] = 1;
			counter[4] = 1;
			counter[5] = 1;
			StartCoroutine (MoveTo (path[0], path[0].localPosition.x + 7f ,8,2));
			StartCoroutine (MoveTo (path[1], path[1].localPosition.x + 7f ,8,3));
			StartCoroutine (MoveTo (path[2], path[2].localPosition.x + 7f ,8,4));
			StartCoroutine (MoveTo (path[3], path[3].localPosition.x + 7f ,8,5));
		}
		while(counter[2] > 0 || counter[3] > 0 || counter[4] > 0 || counter[5] > 0){
			yield return null;
		}
		
		speed1 = Random.Range(1f,2f) + 2;
		speed2 = Random.Range(1f,2f) + 2;
		counter[0] = 1;
		counter[1] = 1;
		StartCoroutine (MoveTo (fishGropu1, -7.5f,speed1,0));
		StartCoroutine (MoveTo (fishGropu2, -7.5f,speed2,1));
		
		while(counter[0] > 0 || counter[1] > 0){
			yield return null;
		}
		for(int i = 0; i < path.Length; i++){
			path[i].parent = parent;
		}
		
		setPathsL();
		
		while(counter[2] > 0 || counter[3] > 0 || counter[4] > 0 || counter[5] > 0){
			yield return null;
		}
		
		fishGropu1.localScale = new Vector3 (1f,1,1);
		fishGropu2.localScale = new Vector3 (1f,1,1);
		
		path[0].parent = fishGropu1;
		path[1].parent = fishGropu1;
		path[2].parent = fishGropu2;
		path[3].parent = fishGropu2;
				
		yield return new WaitForSeconds(0.1f);
		start = false;
		StartCoroutine (MoveRight());
	}
	
	void setPathsL(){
		counter[2] = 1;
		counter[3] = 1;
		counter[4] = 1;
		counter[5] = 1;
		StartCoroutine (MoveTo (path[0], path[0].localPosition.x + 12f ,8,2));
		StartCoroutine (MoveTo (path[1], path[1].localPosition.x + 9f ,8,3));
		StartCoroutine (MoveTo (path[2], path[2].localPosition.x + 12f ,8,4));
		StartCoroutine (MoveTo (path[3], path[3].localPosition.x + 9f ,8,5));
	}
	/// <summary>
	/// Slides path[0] and path[2] back by 12 and path[1] and path[3] by 9 along local x, using
	/// slots 2 to 5, and the caller waits on those slots. setPathsL mirrors this with +12 and +9.
	/// </summary>
	void setPathsR(){
		counter[2] = 1;
		counter[3] = 1;
		counter[4] = 1;
		counter[5] = 1;
		StartCoroutine (MoveTo (path[0], path[0].localPosition.x - 12f ,8,2));
		StartCoroutine (MoveTo (path[1], path[1].localPosition.x - 9f ,8,3));
		StartCoroutine (MoveTo (path[2], path[2].localPosition.x - 12f ,8,4));
		StartCoroutine (MoveTo (path[3], path[3].localPosition.x - 9f ,8,5));
	}
	
	/// <summary>
	/// Steps along the object's right axis at speed*2 units per second until local x passes
	/// positionX, snaps x, then decrements counter[counterNum].
	/// </summary>
	IEnumerator MoveTo(Transform moveObject, float positionX, float speed,int counterNum){
		
		yield return new WaitForSeconds(0.01f);
		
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
