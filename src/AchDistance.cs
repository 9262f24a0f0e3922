/*
 * On each enable, reads the saved distance counter for the achievement picked by achNum and shows
 * it as progress text. It shrinks the mask's vertical scale as the count grows. Once the
 * achievement flag is set, it swaps to the completed look: tick and placeholder shown, counter,
 * icon and background hidden.
 */
using UnityEngine;

public class AchDistance : MonoBehaviour {
	public GameObject tick;
	public GameObject amount;
	public TextMesh amountText;
	public int achNum;
	public Transform mask;
	public GameObject icon;
	public GameObject placeholder;
	public GameObject background;
	private int amountNum;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		//get the player prefs value that corresponds to the achievment - then assign to amount text.
		if(achNum == 0)
		{
			amountNum = PlayerPrefs.GetInt("Distance250");
			amountText.text = amountNum+"/25";
			// Scale drops by 0.0396 per count, so 25 counts gives 0.99 - 0.99 = 0.
			mask.localScale = new Vector3(mask.localScale.x,0.99f - (0.0396f * amountNum));
		}
		else if(achNum == 1)
		{
			amountNum = PlayerPrefs.GetInt("Distance500");
			amountText.text = amountNum+"/25";
			mask.localScale = new Vector3(mask.localScale.x,0.99f - (0.0396f * amountNum));
		}
		else if(achNum == 2)
		{
			amountNum = PlayerPrefs.GetInt("Distance750");
			amountText.text = amountNum+"/25";
			mask.localScale = new Vector3(mask.localScale.x,0.99f - (0.0396f * amountNum));
		}
		else if(achNum == 3)
		{
			amountNum = PlayerPrefs.GetInt("Distance1000");
			amountText.text = amountNum+"/5";
			// This counter targets 5, so each step is five times larger: 5 × 0.198 = 0.99, leaving
			// scale 0.
			mask.localScale = new Vector3(mask.localScale.x,0.99f - (0.198f * amountNum));
		}
		
		if(Achievements.ach.distance[achNum])
		{
			tick.SetActive(true);
			amount.SetActive(false);
			icon.SetActive(false);
			placeholder.SetActive(true);
			background.SetActive(false);
		}

		
	}
}
