/*
 * A popup that disables TouchEventManager touch while it is open. Closing it re-enables touch and
 * destroys the popup, and the buy button also spawns buyView. On Android the buy button is hidden.
 */
using UnityEngine;

public class UnLockHelpView : MonoBehaviour {

	public GameObject buyView;
	public SimpleButton closeButton;
	public SimpleButton buyButton;

	void Start () {
		TouchEventManager.ShareManager.SetTouchAble (false);
		closeButton.onClick = Close;
		buyButton.onClick = toBuyView;

		if (Application.platform == RuntimePlatform.Android) {
			buyButton.gameObject.SetActive(false);
		}
	}

	public void Close() {

		TouchEventManager.ShareManager.SetTouchAble (true);

		Destroy (gameObject);
	}

	public void toBuyView() {

		TouchEventManager.ShareManager.SetTouchAble (true);

		Destroy (gameObject);

		Instantiate (buyView, Vector3.zero, Quaternion.identity);
	}


}
