using UnityEngine;

public class RenderQueue : MonoBehaviour {
	public int queue = 3002;

	// Use this for initialization
	void Start () {
		// Reading renderer.material makes a per-object copy, so only this object's queue changes.
		renderer.material.renderQueue = queue;
	}
}
