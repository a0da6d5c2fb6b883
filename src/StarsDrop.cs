/*
 * Destroys its own GameObject, with its children, ten seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class StarsDrop : MonoBehaviour {

	void Start () {
		StartCoroutine (_autoDestroy ());
	}

	private IEnumerator _autoDestroy() {
		yield return new WaitForSeconds (10f);
		Destroy (gameObject);
	}
}
