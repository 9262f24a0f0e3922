/*
 * On each enable, shows the tick only when the dieOn achievement flag at achNum is set.
 */
using UnityEngine;

public class AchDieOn : MonoBehaviour {
	public GameObject tick;
	public int achNum;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(Achievements.ach.dieOn[achNum])
		{
			tick.SetActive(true);
		}
		else
		{
			tick.SetActive(false);
		}
	}
}
