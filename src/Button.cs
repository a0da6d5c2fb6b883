using UnityEngine;

/// <summary>
/// A button routed by TouchEventManager: it takes a press inside its collider and calls onClick
/// when that press is released inside it.
/// </summary>
public class Button : MonoBehaviour, TouchDelegate
{
	public delegate void OnClick(Button button, Vector2 touchPoint);

	public OnClick onClick;
	public TouchLayer touchLayer;
	public int inTouchLayerOrder;

	private BoxCollider2D _touchCollider2D;

	void Awake()
	{
		_touchCollider2D = GetComponent<BoxCollider2D>();
	}

	void Start()
	{
		TouchEventManager.ShareManager.AddTouchDelegate(touchLayer, inTouchLayerOrder, this);
	}

	void OnDestroy()
	{
		TouchEventManager.RemoveTouchDelegateIfCan(this);
	}

	public bool OnTouchBegin(Vector2 touchPoint)
	{
		return _touchCollider2D.OverlapPoint(touchPoint);
	}

	public void OnTouchMove(Vector2 touchPoint)
	{
	}

	public void OnTouchEnd(Vector2 touchPoint)
	{
		if (_touchCollider2D.OverlapPoint(touchPoint) && onClick != null)
		{
			onClick(this, touchPoint);
		}
	}
}
