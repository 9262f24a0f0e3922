/*
 * On each enable, shows the tick only when the dontMove achievement flag at achNum is set.
 */
using UnityEngine;

public class AchDontMove : MonoBehaviour {
	public GameObject tick;
	public int achNum;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(Achievements.ach.dontMove[achNum])
		{
			tick.SetActive(true);
		}
		else
		{
			tick.SetActive(false);
		}
	}
}
