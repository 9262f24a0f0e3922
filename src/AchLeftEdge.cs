/*
 * On each enable, shows the tick only when the onTheEdgeL achievement flag at achNum is set.
 */
using UnityEngine;

public class AchLeftEdge : MonoBehaviour {
	public GameObject tick;
	public int achNum;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(Achievements.ach.onTheEdgeL[achNum])
		{
			tick.SetActive(true);
		}
		else
		{
			tick.SetActive(false);
		}
	}
}
