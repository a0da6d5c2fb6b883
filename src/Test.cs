/*
 * Logs the tag of the assigned GameObject once, at Start.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public GameObject o;

	void Start() {
		Debug.Log (o.tag);
	}

	void Update () {
	
	}
}
