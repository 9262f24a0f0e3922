/*
 * Animates nine stars that each swing back and forth along x, spinning on every outward leg.
 * OnEnable restores or records the first-enable positions and picks a random direction in side. It
 * then starts one Move per star, and each Move loops forever, using its own counter slot to wait
 * on each MoveTo leg.
 */
using UnityEngine;
using System.Collections;

public class Star : MonoBehaviour {

	public static float width = 8f;
	
	public float moveBy;
	public float time;
	
	public Transform[] star = new Transform[9];
	private Vector3[] starPos = new Vector3[9];
	private bool savedPos = false;
	
	/// <summary>
	/// 1 sends stars right first, -1 left first.
	/// </summary>
	private int side = 1;
	
	private int[] counter = new int[9];
	
	void Start () {

	}
	
	void OnEnable () {
		if(savedPos){
			for(int i = 0; i < star.Length; i++){
				star[i].localPosition = starPos[i];
			}
		}
		else{
			for(int i = 0; i < star.Length; i++){
				starPos[i] = star[i].localPosition;
			}
			savedPos = true;
		}
		if(Random.Range(0,2) == 0){
			side = -1;
		}
		else{
			side = 1;
		}
		
		for(int i = 0; i < star.Length; i++){
			StartCoroutine(Move(i));
		}
	}
	
	IEnumerator Move(int starNum){
		
		// Each star keeps this swing length, from 0.5 to moveBy, for every leg.
		float moveByX = Random.Range(0.5f,moveBy);
		// The jitter is applied after the restore, so it does not build up across enables.
		star[starNum].localPosition = new Vector3(star[starNum].localPosition.x + Random.Range(0f,0.75f),star[starNum].localPosition.y + Random.Range(0f,0.75f),star[starNum].localPosition.z);
		// A random wait of up to 1 s staggers the stars.
		yield return new WaitForSeconds(Random.Range(0f,1f));
		star[starNum].GetComponent<Animator>().SetTrigger("Start");
		counter[starNum] = 1;
		StartCoroutine(MoveTo(star[starNum],star[starNum].localPosition.x + moveByX*side,0.1f,starNum));
		while(counter[starNum] > 0){
			// Spins 40 degrees per second about z, only during outward legs; return legs do not
			// rotate.
			star[starNum].Rotate(-Vector3.forward * Time.deltaTime * 40f);
			yield return new WaitForSeconds(0.01f);
		}
		while(true){
			counter[starNum] = 1;
			StartCoroutine(MoveTo(star[starNum],star[starNum].localPosition.x + moveByX*side*-1,0.1f,starNum));
			while(counter[starNum] > 0){
				yield return null;
			}
			counter[starNum] = 1;
			
			StartCoroutine(MoveTo(star[starNum],star[starNum].localPosition.x + moveByX*side,0.1f,starNum));
			while(counter[starNum] > 0){
				star[starNum].Rotate(-Vector3.forward * Time.deltaTime * 40f);
				yield return new WaitForSeconds(0.01f);
			}
		}
	}
	/// <summary>
	/// At speed 0.1 travel is 0.2 units per second, so a 1-unit swing takes about 5 seconds.
	/// </summary>
	IEnumerator MoveTo(Transform moveObject, float positionX, float speed,int counterNum){
		
		yield return new WaitForSeconds(0.01f);
		
		// The loop ends on distance covered rather than x. It moves along x, whatever way the
		// spin has turned the star. There is no final snap, so it can overshoot by one step.
		float moved = 0;
		if(speed == 0){
			moveObject.localPosition = new Vector3 (positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else{
			float toMove;
			if(positionX - moveObject.localPosition.x > 0){//to right
				toMove = positionX - moveObject.localPosition.x;
				while(moved < toMove){
					moveObject.localPosition = Vector3.right * Time.deltaTime * speed*2 + moveObject.localPosition;
					moved += Time.deltaTime * speed * 2;
					yield return new WaitForSeconds(0.01f);
				}
			}
			else {//to left
				toMove = moveObject.localPosition.x - positionX;
				while(moved < toMove){
					moveObject.localPosition = -Vector3.right * Time.deltaTime * speed*2 + moveObject.localPosition;
					moved += Time.deltaTime * speed * 2;
					yield return new WaitForSeconds(0.01f);
				}
			}
		}
		if(counter[counterNum] > 0){
			counter[counterNum] -= 1;
		}
	}
}
