/*
 * On each enable, shows the tick only when the playXgames achievement flag at achNum is set.
 */
using UnityEngine;

public class AchPlayXGames : MonoBehaviour {
	public GameObject tick;
	public int achNum;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(Achievements.ach.playXgames[achNum])
		{
			tick.SetActive(true);
		}
		else
		{
			tick.SetActive(false);
		}
	}
}
