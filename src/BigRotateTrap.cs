	/*
	 * Spins the two side transforms in opposite directions about z, 60 degrees per second each,
	 * for as long as the trap is enabled.
	 */
	using UnityEngine;
using System.Collections;

public class BigRotateTrap : MonoBehaviour {
	
	public static float width = 10f;
	
	public Transform LeftSide;
	public Transform RightSide;

	void Start () {
		
	}
	
	void OnEnable()
	{
		StartCoroutine(CircleContinues());
	}
	
	IEnumerator CircleContinues()
	{
		while(true)
		{
			LeftSide.Rotate(Vector3.forward * Time.deltaTime * 60f);
			RightSide.Rotate(-Vector3.forward * Time.deltaTime * 60f);
			
			yield return new WaitForSeconds(0.01f);
		}
	}
}
