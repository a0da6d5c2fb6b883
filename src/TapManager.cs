/*
 * Plays tap hint clips on one Animator, with ShowClap always starting from the beginning. HideTap
 * plays the hide clip, then destroys this object five seconds later.
 */
using UnityEngine;
using System.Collections;

public class TapManager : MonoBehaviour {

	public Animator tapAnimator;

	public void ShowTap() {
		tapAnimator.Play ("TapShow");
	}

	public void ShowClap() {
		tapAnimator.Play ("TapClap", 0, 0f);
	}

	public void HideTap() {
		StartCoroutine (_hide());
	}

	private IEnumerator _hide() {
		tapAnimator.Play ("TapHide");
		yield return new WaitForSeconds(5f);
		Destroy (gameObject);
	}
}
