/*
 * Moves a draggable handle along the straight line between two marker transforms and keeps a value
 * from 0 to 1 that maps onto that line. It registers with TouchEventManager, so a touch that
 * begins on the handle's collider claims the drag. Begin and move then turn the touch position
 * along the chosen axis into a clamped value. Callbacks report the start, every move, the end, and
 * every accepted value.
 */
using UnityEngine;

public class SliderBar : MonoBehaviour ,TouchDelegate
{
    public Transform pointStart;
    public Transform pointEnd;
	public TouchLayer touchLayer;
	public int inTouchLayerOrder;
    public GameObject holder;

    public SliderBarType type = SliderBarType.Horizontal;
    public float startValue = 0;


    private SpriteRenderer _holderRenderer;
    private BoxCollider2D _holderBoxCollider2D;
    private float _value;


    public delegate void OnChanging(SliderBar bar, float value);
    public delegate void OnChanged(SliderBar bar, float value);
    public delegate void OnChangeStart(SliderBar bar, float value);
    public delegate void OnChangeEnd(SliderBar bar, float value);

    public OnChanging onChanging = null;
    public OnChanged onChanged = null;
    public OnChangeStart onChangeStart = null;
    public OnChangeStart onChangeEnd = null;

    public enum SliderBarType
    {
        Horizontal,
        Vertical,
    };

	public void Awake()
	{
		_holderRenderer = holder.GetComponent<SpriteRenderer>();
		_holderBoxCollider2D = holder.GetComponent<BoxCollider2D>();
		// Places the handle at startValue before the first frame; a startValue outside 0 to 1 is
		// ignored, which leaves the handle where the scene put it.
		Value(startValue);
	}
    
    public void Start()
    {
		TouchEventManager.ShareManager.AddTouchDelegate(touchLayer, inTouchLayerOrder, this);
    }
    
    void OnDestroy()
    {
        TouchEventManager.RemoveTouchDelegateIfCan(this);
    }
    public float Value()
    {
        return _value;
    }
    public void Value(float value)
    {
        // Out-of-range values are dropped silently rather than clamped. The touch handlers clamp
        // before calling, so only direct callers reach this branch.
        if ((value < 0) || (value > 1))
        {
            return;
        }
        _value = value;
		// Interpolates linearly between the markers: with start at x = 0, end at x = 4 and value
		// 0.25, the handle lands at x = 1.
		Vector3 position = pointStart.position + (pointEnd.position - pointStart.position) * value;
        holder.transform.position = position;
        if (onChanged != null)
        {
            onChanged(this, _value);
        }
    }

	public bool OnTouchBegin(Vector2 touchPoint)
	{
		// Only a touch that starts on the handle claims the drag. Touches elsewhere return false,
		// so delegates later in the dispatch order can take them.
		if (_holderBoxCollider2D.OverlapPoint(touchPoint))
		{
		    if (type == SliderBarType.Horizontal)
		    {
		        // Projects the touch onto the axis: with start x = -2, end x = 2 and touch x = 1,
		        // the value is 3 / 4 = 0.75, which is then clamped to 0..1.
		        float value = (touchPoint.x - pointStart.position.x) / (pointEnd.position.x -pointStart.position.x);
		        value = value > 1 ? 1 : value;
                value = value < 0 ? 0 : value;
                Value(value);
		    }
		    else if (type == SliderBarType.Vertical)
		    {
                float value = (touchPoint.y - pointStart.position.y) / (pointEnd.position.y - pointStart.position.y);
                value = value > 1 ? 1 : value;
                value = value < 0 ? 0 : value;
                Value(value);
            }
		    if (onChangeStart != null)
		    {
		        onChangeStart(this, _value);
		    }
			return true;
		}		
		return false;
	}
    
    public void OnTouchMove(Vector2 touchPoint)
    {
		if (type == SliderBarType.Horizontal)
        {
            float value = (touchPoint.x - pointStart.position.x) / (pointEnd.position.x - pointStart.position.x);
            value = value > 1 ? 1 : value;
            value = value < 0 ? 0 : value;
            Value(value);
        }
        else if (type == SliderBarType.Vertical)
        {
            float value = (touchPoint.y - pointStart.position.y) / (pointEnd.position.y - pointStart.position.y);
            value = value > 1 ? 1 : value;
            value = value < 0 ? 0 : value;
            Value(value);
        }

        if (onChanging != null)
        {
            onChanging(this, _value);
        }
    }

    public void OnTouchEnd(Vector2 touchPoint)
    {
        if (onChangeEnd != null)
        {
            onChangeEnd(this, _value);
        }
    }
}
