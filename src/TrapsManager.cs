/*
 * Keeps a vertical column of traps filled until the sum of their heights reaches a target, and
 * reuses trap objects through one pool per trap type. LateStart puts the scene instances into
 * their pools and hides them. It then calls CreateTrap until actualWidth reaches trapsWidth and
 * starts CheckPosition. CreateTrap takes a pooled object or instantiates the prefab, stacks it
 * right above lastTrap and records it in three parallel queues: transform, width and type number.
 * CheckPosition polls the oldest trap every 0.1 seconds. Once that trap falls below y -9, it goes
 * back to its pool, its queue entries are dropped and the column is topped back up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrapsManager : MonoBehaviour {

	/// <summary>
	/// Prefabs indexed by trap type number 0 to 15; CreateTrap instantiates trap[i] when that
	/// type's pool is empty.
	/// </summary>
	public GameObject[] trap = new GameObject[16];
	/// <summary>
	/// Scene instances that LateStart puts into the pools; each of these arrays must hold at least
	/// shark.Length entries, because that loop indexes all of them with the same i.
	/// </summary>
	public GameObject[] starFishVert = new GameObject[2];
	public GameObject[] bigRotateTrap = new GameObject[2];
	public GameObject[] turtle = new GameObject[2];
	public GameObject[] seahorse = new GameObject[2];
	public GameObject[] star = new GameObject[2];
	public GameObject[] bush = new GameObject[2];
	public GameObject[] jellyfishRound = new GameObject[2];
	public GameObject[] blowFishTrap = new GameObject[2];
	public GameObject[] swordFish = new GameObject[2];
	public GameObject[] spikeFish = new GameObject[2];
	public GameObject[] doubleBlowfish = new GameObject[2];
	public GameObject[] jellyfish = new GameObject[2];
	public GameObject[] smallFish1 = new GameObject[2];
	public GameObject[] nemoTrap = new GameObject[2];
	public GameObject[] shark = new GameObject[2];
	
	/// <summary>
	/// Set in Start, so other code can reach this manager through it.
	/// </summary>
	public static TrapsManager TM;
	public Transform lastTrap;
	/// <summary>
	/// Upper bound for Random.Range(0, trapsNum), which with ints returns 0 to trapsNum-1, so this
	/// limits which trap types can appear.
	/// </summary>
	public int trapsNum;
	/// <summary>
	/// Target total height of the column; traps are added while actualWidth is below this.
	/// </summary>
	public float trapsWidth = 40;
	/// <summary>
	/// Running sum of queued trap widths: CreateTrap adds to it and CheckPosition subtracts the
	/// oldest trap's stored width.
	/// </summary>
	public float actualWidth;
	/// <summary>
	/// Y of the first trap, offset by actualWidth at that moment.
	/// </summary>
	public float startTrapY = 10;
	/// <summary>
	/// Recycled traps are reparented under this transform while inactive.
	/// </summary>
	public Transform waitingPoint;

	private int newTrapNum;
	private GameObject newTrap;
	private float newWidth;
	private float lastWidth;
	/// <summary>
	/// True until the first CreateTrap call; it selects the start-position branch there.
	/// </summary>
	private bool first = true;
	private Transform checkTrap;
	private Transform startPoint;
	/// <summary>
	/// trapsQ, widthQ and trapNumQ are parallel: CreateTrap enqueues one entry to each and
	/// CheckPosition dequeues one from each, so entry n of all three belongs to the same trap.
	/// </summary>
	private Queue<Transform> trapsQ = new Queue<Transform>();
	private Queue<float> widthQ = new Queue<float>();
	/// <summary>
	/// Per-type pools of inactive traps; type 2 has no pool.
	/// </summary>
	private Queue<GameObject> starFishVertQ = new Queue<GameObject>();
	private Queue<GameObject> bigRotateTrapQ = new Queue<GameObject>();
	private Queue<GameObject> turtleQ = new Queue<GameObject>();
	private Queue<GameObject> seahorseQ = new Queue<GameObject>();
	private Queue<GameObject> starQ = new Queue<GameObject>();
	private Queue<GameObject> bushQ = new Queue<GameObject>();
	private Queue<GameObject> jellyfishRoundQ = new Queue<GameObject>();
	private Queue<GameObject> blowFishTrapQ = new Queue<GameObject>();
	private Queue<GameObject> swordFishQ = new Queue<GameObject>();
	private Queue<GameObject> spikeFishQ = new Queue<GameObject>();
	private Queue<GameObject> doubleBlowfishQ = new Queue<GameObject>();
	private Queue<GameObject> jellyfishQ = new Queue<GameObject>();
	private Queue<GameObject> smallFish1Q = new Queue<GameObject>();
	private Queue<GameObject> nemoTrapQ = new Queue<GameObject>();
	private Queue<GameObject> sharkQ = new Queue<GameObject>();
	private Queue<int> trapNumQ = new Queue<int>();
		
	void Start () {
		TM = this;
		// Reads GameController.GC during Start, so that singleton must already be set.
		startPoint = GameController.GC.startPoint.transform;
		StartCoroutine (LateStart ());

	}

	private IEnumerator LateStart(){
		// Pool setup and the first traps run 0.1 seconds after Start.
		yield return new WaitForSeconds(0.1f);
		// Each scene instance goes into its pool and is hidden, so the first requests for a type
		// reuse these before any prefab is instantiated.
		for (int i = 0; i < shark.Length; i++){
			starFishVertQ.Enqueue(starFishVert[i]);
			starFishVert[i].SetActive(false);

			bigRotateTrapQ.Enqueue(bigRotateTrap[i]);
			bigRotateTrap[i].SetActive(false);

			turtleQ.Enqueue(turtle[i]);
			turtle[i].SetActive(false);

			seahorseQ.Enqueue(seahorse[i]);
			seahorse[i].SetActive(false);

			starQ.Enqueue(star[i]);
			star[i].SetActive(false);
			
			bushQ.Enqueue(bush[i]);
			bush[i].SetActive(false);

			jellyfishRoundQ.Enqueue(jellyfishRound[i]);
			jellyfishRound[i].SetActive(false);

			blowFishTrapQ.Enqueue(blowFishTrap[i]);
			blowFishTrap[i].SetActive(false);

			swordFishQ.Enqueue(swordFish[i]);
			swordFish[i].SetActive(false);

			spikeFishQ.Enqueue(spikeFish[i]);
			spikeFish[i].SetActive(false);

			doubleBlowfishQ.Enqueue(doubleBlowfish[i]);
			doubleBlowfish[i].SetActive(false);

			jellyfishQ.Enqueue(jellyfish[i]);
			jellyfish[i].SetActive(false);

			smallFish1Q.Enqueue(smallFish1[i]);
			smallFish1[i].SetActive(false);

			nemoTrapQ.Enqueue(nemoTrap[i]);
			nemoTrap[i].SetActive(false);
			
			sharkQ.Enqueue(shark[i]);
			shark[i].SetActive(false);
		}
		// The first trap is created outside the loop so at least one trap is queued even if
		// trapsWidth is 0 or less; CheckPosition peeks trapsQ and needs it non-empty.
		newTrapNum = Random.Range (0, trapsNum);

		CreateTrap(newTrapNum);
		
		while (actualWidth < trapsWidth) {
			newTrapNum = Random.Range (0, trapsNum);
			CreateTrap(newTrapNum);
		}

		StartCoroutine(CheckPosition());
	}

	private IEnumerator CheckPosition(){
		while (true) {
			// Only the oldest trap is tested, and at most one trap is removed per 0.1-second tick.
			if (trapsQ.Peek().position.y < -9f){
				// Subtracts the full width that CreateTrap stored for this trap.
				actualWidth -= widthQ.Peek();
				checkTrap = trapsQ.Peek();
				// The type number recorded at creation picks the pool; each branch parents the
				// trap under waitingPoint, hides it and enqueues it for reuse.
				if(trapNumQ.Peek() == 0){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					sharkQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 1){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					nemoTrapQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 3){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					smallFish1Q.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 4){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					jellyfishQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 5){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					doubleBlowfishQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 6){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					spikeFishQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 7){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					swordFishQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 8){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					blowFishTrapQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 9){ 
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					jellyfishRoundQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 10){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					bushQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 11){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					starQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 12){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					turtleQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 13){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					seahorseQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 14){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					bigRotateTrapQ.Enqueue(checkTrap.gameObject);
				}
				else if(trapNumQ.Peek() == 15){
					checkTrap.parent = waitingPoint;
					checkTrap.gameObject.SetActive(false);
					starFishVertQ.Enqueue(checkTrap.gameObject);
				}
				else{
					// Type 2, or any number without a pool, ends here, so those traps are
					// destroyed rather than reused.
					Destroy(checkTrap.gameObject);
				}
				// All three queues are dequeued together to keep their entries aligned.
				trapNumQ.Dequeue();
				trapsQ.Dequeue();
				widthQ.Dequeue();
				// Adds one trap per 0.1 seconds until the total reaches trapsWidth again; removal
				// checks wait until this refill ends.
				while (actualWidth < trapsWidth) {
					newTrapNum = Random.Range (0, trapsNum);
					CreateTrap(newTrapNum);
					yield return new WaitForSeconds(0.1f);
				}
					
			}
			yield return new WaitForSeconds(0.1f);
		}

	}
	
	/// <summary>
	/// Puts a trap of type i on top of the column and registers it in the three parallel queues;
	/// the branches cover i from 0 to 15.
	/// </summary>
	public void CreateTrap(int i){
		float x = 0;

		// Each branch reactivates a pooled instance when one exists, otherwise instantiates
		// trap[i], then takes that type's static width.
		if (i == 0){
			if (sharkQ.Count > 0){
				newTrap = sharkQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [0]) as GameObject;
			}
			newWidth = Shark.width;
		}
		else if (i == 1){
			if (nemoTrapQ.Count > 0){
				newTrap = nemoTrapQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [1]) as GameObject;
			}
			newWidth = NemoTrap.width;
		}
		else if (i == 2){
			// Type 2 is always instantiated fresh.
			newTrap = Instantiate (trap [2]) as GameObject;
			newWidth = Octopus.width;
		}
		else if (i == 3){
			if (smallFish1Q.Count > 0){
				newTrap = smallFish1Q.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [3]) as GameObject;
			}
			// Types 3 and 4 keep the object's current x; every other type is placed at x = 0.
			x = newTrap.transform.position.x;
			newWidth = SmallFish1.width;
		}
		else if (i == 4){
			if (jellyfishQ.Count > 0){
				newTrap = jellyfishQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [4]) as GameObject;
			}
			x = newTrap.transform.position.x;
			newWidth = Jellyfish.width;
		}
		else if (i == 5){
			if (doubleBlowfishQ.Count > 0){
				newTrap = doubleBlowfishQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [5]) as GameObject;
			}
			newWidth = DoubleBlowfish.width;
		}
		else if (i == 6){
			if (spikeFishQ.Count > 0){
				newTrap = spikeFishQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [6]) as GameObject;
			}
			newWidth = SpikeFish.width;
		}
		else if (i == 7){
			if (swordFishQ.Count > 0){
				newTrap = swordFishQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [7]) as GameObject;
			}
			newWidth = SwordFish.width;
		}
		else if (i == 8){
			if (blowFishTrapQ.Count > 0){
				newTrap = blowFishTrapQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [8]) as GameObject;
			}
			newWidth = BlowFishTrap.width;
		}
		else if (i == 9){
			if (jellyfishRoundQ.Count > 0){
				newTrap = jellyfishRoundQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [9]) as GameObject;
			}
			newWidth = JellyfishRound.width;
		}
		else if (i == 10){
			if (bushQ.Count > 0){
				newTrap = bushQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [10]) as GameObject;
			}
			newWidth = Bush.width;
		}
		else if (i == 11){
			if (starQ.Count > 0){
				newTrap = starQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [11]) as GameObject;
			}
			newWidth = Star.width;
		}
		else if (i == 12){
			if (turtleQ.Count > 0){
				newTrap = turtleQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [12]) as GameObject;
			}
			newWidth = Turtle.width;
		}
		else if (i == 13){
			if (seahorseQ.Count > 0){
				newTrap = seahorseQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [13]) as GameObject;
			}
			newWidth = Seahorse.width;
		}
		else if (i == 14){
			if (bigRotateTrapQ.Count > 0){
				newTrap = bigRotateTrapQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [14]) as GameObject;
			}
			newWidth = BigRotateTrap.width;
		}
		else if (i == 15){
			if (starFishVertQ.Count > 0){
				newTrap = starFishVertQ.Dequeue();
				newTrap.SetActive(true);
			}
			else{
				newTrap = Instantiate (trap [15]) as GameObject;
			}
			newWidth = StarsVert.width;
		}
		trapNumQ.Enqueue (i);
		Transform tempTransform = newTrap.transform;
		// The first trap sits at startTrapY + actualWidth and adds only half its width; with
		// startTrapY 10 and actualWidth 0 it lands at y 10, and a width of 4 makes actualWidth 2.
		if (first == true) {
			tempTransform.position = new Vector3(x, startTrapY + actualWidth, 5.5f);
			actualWidth += newWidth/2;
			lastWidth = newWidth;
		}
		else {
			// Later traps sit center-to-center on the previous one: previous y 12 with width 4 and
			// a new width of 6 gives y = 12 + 3 + 2 = 17, and actualWidth grows by 6.
			tempTransform.position = new Vector3(x, lastTrap.position.y + newWidth/2 + lastWidth/2, 5.5f);
			actualWidth += newWidth;
			lastWidth = newWidth;
		}
		first = false;
		// Parenting under startPoint makes the trap's world position follow that transform, and
		// CheckPosition's y test reads that world position.
		tempTransform.parent = startPoint;
		trapsQ.Enqueue (tempTransform);
		widthQ.Enqueue (newWidth);
		// Becomes the reference for placing the next trap.
		lastTrap = tempTransform;
	}
}
