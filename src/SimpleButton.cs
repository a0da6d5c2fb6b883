/*
 * A sprite button that polls the mouse each frame from Start. Pressing over its BoxCollider2D
 * enlarges it by 5%, and releasing over it restores the scale and calls onClick if one is set.
 * Hide and Show only change the sprite's alpha, so a hidden button stays clickable.
 */
using UnityEngine;
using System.Collections;

public class SimpleButton : MonoBehaviour {
	public delegate void OnClick();

	private bool _canTouch = true;

	private BoxCollider2D _touchCollider2D;

	public OnClick onClick;

	private Vector3 _startLocalScale;

	private SpriteRenderer _renderer;

	void Awake() {
		_touchCollider2D = GetComponent<BoxCollider2D> ();
		_renderer = GetComponent<SpriteRenderer> ();
		_startLocalScale = transform.localScale;
	}

	public void Hide() {
		var hideColor = Color.white;
		hideColor.a = 0;
		_renderer.color = hideColor;
	}

	public void Show() {
		_renderer.color = Color.white;
	}

	void Start() {
		StartCoroutine (_detectTouch ());
	}


	void OnDestroy() {
		_canTouch = false;
	}


	private IEnumerator _detectTouch() {
		// OnDestroy clears _canTouch, which ends this loop.
		while (_canTouch) {
			yield return null;
			var touchPos3D = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			var touchPos2D = new Vector2 (touchPos3D.x, touchPos3D.y);

			if (_touchCollider2D.OverlapPoint(touchPos2D)) {

				if(Input.GetKeyDown(KeyCode.Mouse0)) {
					_onTouchDown();
				}

				// A release outside the collider never restores the scale or fires onClick.
				if(Input.GetKeyUp(KeyCode.Mouse0)) {
					_onTouchUp();
				}			
			}
		}
	}

	private void _onTouchDown() {
		transform.localScale = 1.05f * _startLocalScale;
	}

	private void _onTouchUp() {
		transform.localScale = _startLocalScale;
		if (onClick != null) {
			onClick ();
		}
	}
}
