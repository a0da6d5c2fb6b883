/*
 * Shows a gift count that is read from GameDataManager one frame after Start. AddGift spawns a
 * gift that flies into this bar, then raises the shown and saved count by one. Main exposes the
 * live instance.
 */
using UnityEngine;
using System.Collections;

public class ShowGiftBar : MonoBehaviour {

	public GameObject giftObject;

	private static ShowGiftBar _main = null;

	public static ShowGiftBar Main {
		get {
			return _main;
		}
	}

	void Awake() {
		_main = this;		
	}

	void Start() {
		StartCoroutine (_start ());
	}

	private IEnumerator _start() {
		yield return null;
		int count = GameDataManager.ShareManager.GiftCount ();
		number.Value (count);
	}
	void OnDestroy () {
		_main = null;
	}

	public NumberBar number;

	public void AddGift() {
		StartCoroutine (_addGift ());
	}

	private IEnumerator _addGift() {

		var g = Instantiate (giftObject, new Vector3(0, -1, 0), Quaternion.identity) as GameObject;

		yield return new WaitForSeconds (1.55f);

		float time = 0.5f;
		float runTime = 0;
		var toPos = this.transform.position;
		var fromPos = g.transform.position;

		var toScale = Vector3.one * 0.3f;
		var fromScale = g.transform.localScale;


		while (enabled) {
			yield return null;
			runTime += Time.deltaTime;

			// Lerp clamps its fraction, so at runTime 0.25 the gift is halfway there, and past 0.5
			// the loop ends.
			g.transform.position = Vector3.Lerp (fromPos, toPos, runTime / time);
			g.transform.localScale = Vector3.Lerp (fromScale, toScale, runTime / time);

			if (runTime > time) {
				break;
			}
		}

		// The new count comes from the displayed value, not from a fresh read of the saved one.
		var v = number.Value ();
		number.Value (v + 1);
		GameDataManager.ShareManager.SetGiftCount (v + 1);

		yield return null;
		Destroy (g.gameObject);
	}
}
