/*
 * Moves a spike fish in zigzag hops between two borders. OnEnable restores or records its
 * first-enable position, hides the two marker sprites and starts MoveRight or MoveLeft from a
 * random side. Each direction makes moves + 1 diagonal hops that alternate up and down. Before
 * each hop it starts CreatePathR or CreatePathL to flash markers along that hop. After the last
 * hop the fish jumps to the opposite border and the other direction starts. Hops finish by
 * decrementing the single counter.
 */
using UnityEngine;
using System.Collections;

public class SpikeFish : MonoBehaviour {

	public static float width = 3.5f;
	
	public float border = 4f;
	public float moveSize = 2f;
	public int moves = 6;
	public SpriteRenderer[] sprite = new SpriteRenderer[2];
	public Transform[] path = new Transform[2];
	
	/// <summary>
	/// Used only by the first direction coroutine, which zeroes it after waiting.
	/// </summary>
	private float delay;
	
	private int counter;
	
	/// <summary>
	/// Vertical sign of the next hop, 1 up and -1 down; it flips right after each hop starts.
	/// </summary>
	private float changer;
	
	private Transform tr;
	
	private Vector3 pos;
	private bool savedPos = false;
	
	void Start () {

	}
	void Awake () {
		tr = transform;
	}
	void OnEnable () {
		if(savedPos){
			tr.localPosition = pos;
		}
		else{
			pos = tr.localPosition;
			savedPos = true;
		}
		sprite[0].color = new Color (1,1,1,0);
		sprite[1].color = new Color (1,1,1,0);
		delay = Random.Range(0,GameController.GC.maxStartTrapDelay);
		counter = 1;
		if(Random.Range(0,2) == 0){
			tr.position = new Vector3 (-border,tr.position.y,tr.position.z);
			tr.localScale = new Vector3 (1f,1,1);
			StartCoroutine(MoveRight());
		}
		else{
			tr.position = new Vector3 (border,tr.position.y,tr.position.z);
			tr.localScale = new Vector3 (-1f,1,1);
			StartCoroutine(MoveLeft());
		}
	}
	IEnumerator MoveRight(){
		yield return new WaitForSeconds(delay);
		delay = 0;
		tr.localScale = new Vector3 (1f,1,1);
		changer = 1;
		// The bound is inclusive, so moves = 6 gives 7 hops. With changer starting at 1, the
		// seventh hop goes up.
		for(int i = 0; i <= moves; i++){
			counter = 1;
			StartCoroutine(CreatePathR());
			// Both CreatePath reads of changer happen within 0.1 s, before it flips, so the
			// markers lean the same way as the coming hop.
			yield return new WaitForSeconds(0.3f);
			tr.GetComponent<Animator>().SetTrigger("Start");
			// With the defaults, the first hop targets 2 units along x and 2 up.
			StartCoroutine(MoveTo (tr,tr.localPosition.x + moveSize, tr.localPosition.y + moveSize*changer, 4));
			changer *= -1;
			while(counter > 0){
				yield return null;
			}
			tr.GetComponent<Animator>().SetTrigger("Stop");
		}
		tr.position = new Vector3 (border,tr.position.y,tr.position.z);
		StartCoroutine(MoveLeft());
	}
	IEnumerator MoveLeft(){
		yield return new WaitForSeconds(delay);
		delay = 0;
		tr.localScale = new Vector3 (-1f,1,1);
		changer = 1;
		for(int i = 0; i <= moves; i++){
			counter = 1;
			StartCoroutine(CreatePathL());
			yield return new WaitForSeconds(0.3f);
			tr.GetComponent<Animator>().SetTrigger("Start");
			StartCoroutine(MoveTo (tr,tr.localPosition.x - moveSize, tr.localPosition.y + moveSize*changer, 4));
			changer *= -1;
			while(counter > 0){
				yield return null;
			}
			tr.GetComponent<Animator>().SetTrigger("Stop");
		}
		tr.position = new Vector3 (-border,tr.position.y,tr.position.z);
		StartCoroutine(MoveRight());
	}
	
	/// <summary>
	/// Places path[0] 1 unit and path[1] 1.5 units along the coming hop's diagonal, offset 0.001 in
	/// z, and shows both. It then fades them together by 0.02 alpha per step, 50 steps of at least
	/// 0.01 s each.
	/// </summary>
	IEnumerator CreatePathR(){
		float alpha = 1;
		path[0].position = new Vector3 (tr.position.x + 1f,tr.position.y + 1f*changer,tr.position.z + 0.001f);
		sprite[0].color = new Color (1,1,1,1);
		
		yield return new WaitForSeconds(0.1f);
		
		path[1].position = new Vector3 (tr.position.x + 1.5f,tr.position.y + 1.5f*changer,tr.position.z + 0.001f);
		sprite[1].color = new Color (1,1,1,1);
		
		while(alpha > 0){
			alpha -= 0.02f;
			sprite[0].color = new Color (1,1,1,alpha);
			sprite[1].color = new Color (1,1,1,alpha);
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	IEnumerator CreatePathL(){
		float alpha = 1;
		path[0].position = new Vector3 (tr.position.x - 1f,tr.position.y + 1f*changer,tr.position.z + 0.001f);
		sprite[0].color = new Color (1,1,1,1);
		
		yield return new WaitForSeconds(0.1f);
		
		path[1].position = new Vector3 (tr.position.x - 1.5f,tr.position.y + 1.5f*changer,tr.position.z + 0.001f);
		sprite[1].color = new Color (1,1,1,1);
		
		while(alpha > 0){
			alpha -= 0.02f;
			sprite[0].color = new Color (1,1,1,alpha);
			sprite[1].color = new Color (1,1,1,alpha);
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// Speed shrinks by 0.9755 per 1/60 s, so total travel is capped near speed/1.49 at any frame
	/// rate. At speed 4 that is about 2.7 units, and a target farther than that is never reached.
	/// </summary>
	IEnumerator MoveTo(Transform moveObject, float positionX, float positionY, float speed){
		
		
		// Speed 0 snaps only x; y is left unchanged.
		if(speed == 0){
			moveObject.localPosition = new Vector3 (positionX, moveObject.localPosition.y, moveObject.localPosition.z);
		}
		else{
			// The quadrant is picked from the start position. If either difference is exactly
			// zero, no loop runs and only counter is decremented.
			if(positionX - moveObject.localPosition.x > 0){//to right
				if(positionY - moveObject.localPosition.y > 0){//to up
					// Each axis steps until it passes its own target, so x and y can finish at
					// different times. Both advance speed × deltaTime per step rather than along a
					// normalized diagonal.
					while(moveObject.localPosition.x < positionX || moveObject.localPosition.y < positionY){
						if(moveObject.localPosition.x < positionX){
							moveObject.localPosition = moveObject.right * Time.deltaTime * speed + moveObject.localPosition;
						}
						if(moveObject.localPosition.y < positionY){
							moveObject.localPosition = moveObject.up * Time.deltaTime * speed + moveObject.localPosition;
						}
						// At 30 fps the per-frame factor is 0.9755 squared, about 0.952, so decay
						// per second matches 60 fps.
						speed *= Mathf.Pow(0.9755f, Time.deltaTime * 60f);
						yield return new WaitForSeconds(0.01f);
					}
					moveObject.localPosition = new Vector3 (positionX, positionY, moveObject.localPosition.z);
				}
				else if(positionY - moveObject.localPosition.y < 0){//to down
					while(moveObject.localPosition.x < positionX || moveObject.localPosition.y > positionY){
						if(moveObject.localPosition.x < positionX){
							moveObject.localPosition = moveObject.right * Time.deltaTime * speed + moveObject.localPosition;
						}
						if(moveObject.localPosition.y > positionY){
							moveObject.localPosition = -moveObject.up * Time.deltaTime * speed + moveObject.localPosition;
						}
						speed *= Mathf.Pow(0.9755f, Time.deltaTime * 60f);
						yield return new WaitForSeconds(0.01f);
					}
					moveObject.localPosition = new Vector3 (positionX, positionY, moveObject.localPosition.z);
				}
			}
			else if(positionX - moveObject.localPosition.x < 0){//to left
				if(positionY - moveObject.localPosition.y > 0){//to up
					while(moveObject.localPosition.x > positionX || moveObject.localPosition.y < positionY){
						if(moveObject.localPosition.x > positionX){
							moveObject.localPosition = -moveObject.right * Time.deltaTime * speed + moveObject.localPosition;
						}
						if(moveObject.localPosition.y < positionY){
							moveObject.localPosition = moveObject.up * Time.deltaTime * speed + moveObject.localPosition;
						}
						speed *= Mathf.Pow(0.9755f, Time.deltaTime * 60f);
						yield return new WaitForSeconds(0.01f);
					}
					moveObject.localPosition = new Vector3 (positionX, positionY, moveObject.localPosition.z);
				}
				else if(positionY - moveObject.localPosition.y < 0){//to down
					while(moveObject.localPosition.x > positionX || moveObject.localPosition.y > positionY){
						if(moveObject.localPosition.x > positionX){
							moveObject.localPosition = -moveObject.right * Time.deltaTime * speed + moveObject.localPosition;
						}
						if(moveObject.localPosition.y > positionY){
							moveObject.localPosition = -moveObject.up * Time.deltaTime * speed + moveObject.localPosition;
						}
						speed *= Mathf.Pow(0.9755f, Time.deltaTime * 60f);
						yield return new WaitForSeconds(0.01f);
					}
					moveObject.localPosition = new Vector3 (positionX, positionY, moveObject.localPosition.z);
				}
			}
		}
		if(counter > 0){
			counter -= 1;
		}
	}
}
