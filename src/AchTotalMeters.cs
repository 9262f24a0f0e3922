/*
 * On each enable, shows the tick only when the totalDistance achievement flag at achNum is set.
 */
using UnityEngine;

public class AchTotalMeters : MonoBehaviour {
	public GameObject tick;
	public int achNum;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(Achievements.ach.totalDistance[achNum])
		{
			tick.SetActive(true);
		}
		else
		{
			tick.SetActive(false);
		}
	}
}
