/*
 * On each enable, shows the tick only when the onTheEdgeR achievement flag at achNum is set.
 */
using UnityEngine;

public class AchRightEge : MonoBehaviour {
	public GameObject tick;
	public int achNum;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(Achievements.ach.onTheEdgeR[achNum])
		{
			tick.SetActive(true);
		}
		else
		{
			tick.SetActive(false);
		}
	}
}
