/*
 * Dispatches mouse-button presses as single-touch events to registered TouchDelegate objects.
 * Delegates are kept sorted so higher TouchLayer values come first and, within a layer, higher
 * inLayerOrder comes first. On a press each delegate is asked in that order, and the first to
 * return true owns the touch, receiving moves and the release until the button comes up. The
 * instance is reachable through a static accessor set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchOrderComparer : IComparer<TouchDelegateInfo>
{
	public int Compare(TouchDelegateInfo x, TouchDelegateInfo y)
	{
		// Sorts in descending order: a SettingUI entry (index 4) comes before a MainUI entry
		// (index 3), and within one layer order 5 comes before order 2, since 2 - 5 is negative.
		if (y.layerIndex > x.layerIndex)
		{
			return 1;
		}
		else if (y.layerIndex == x.layerIndex)
		{
			return y.inLayerOrder - x.inLayerOrder;
		}
		return -1;
	}
}

public class TouchEventManager : MonoBehaviour
{
	/// <summary>
	/// The delegate that accepted the current press; it alone gets move and end calls until the
	/// button is released.
	/// </summary>
	private TouchDelegate _touchDelegateHolder;
    private List<TouchDelegateInfo> _touchDelegateInfos = new List<TouchDelegateInfo>();
	private TouchOrderComparer _touchOrderComparer = new TouchOrderComparer();
	
	private static TouchEventManager _shareManager = null;
	public static TouchEventManager ShareManager
	{
		get
		{
			if (_shareManager == null)
			{
				Debug.LogWarning("TouchEventManager is not exist");
			}
			return _shareManager;
		}	
	}

    /// <summary>
    /// Checks the static field directly, so delegates destroyed after the manager do not trigger
    /// the ShareManager warning.
    /// </summary>
    public static void RemoveTouchDelegateIfCan(TouchDelegate touchDelegate)
    {
        if (_shareManager != null)
        {
            _shareManager.RemoveTouchDelegate(touchDelegate);
        }
    }

    /// <summary>
    /// These two methods keep _touchAbleLayerIndexs free of duplicates; removing an absent index or
    /// adding a present one does nothing.
    /// </summary>
    public void TouchDisable(int layerIndex)
    {
        if (_touchAbleLayerIndexs.Contains(layerIndex))
        {
            _touchAbleLayerIndexs.Remove(layerIndex);
        }
    }

    public void Touchable(int layerIndex)
    {
        if (!_touchAbleLayerIndexs.Contains(layerIndex))
        {
            _touchAbleLayerIndexs.Add(layerIndex);
        }
    }
    
    /// <summary>
    /// When false, the detection loop skips input handling entirely, including the release of a
    /// touch already in progress.
    /// </summary>
    private bool _isTouchAble = true;
    public void SetTouchAble(bool touchAble)
    {
        _isTouchAble = touchAble;
    }

    private List<int> _touchAbleLayerIndexs = new List<int>();
    private List<TouchLayer> _touchLayerTypes = new List<TouchLayer>();
    void Awake()
    { 
        _shareManager = this;
        _initTouchLayerTypes();
    }
    void _initTouchLayerTypes()
    {
        // The list position becomes the layer index used for sorting, so this order decides which
        // layer receives touches first.
        _touchLayerTypes.Add(TouchLayer.Background);
        _touchLayerTypes.Add(TouchLayer.Character);
        _touchLayerTypes.Add(TouchLayer.Net);
        _touchLayerTypes.Add(TouchLayer.MainUI);
        _touchLayerTypes.Add(TouchLayer.SettingUI);
    }

	/// <summary>
	/// Returns -1 for a layer missing from the list, which sorts that delegate after all listed
	/// layers.
	/// </summary>
	int _layerIndex(TouchLayer layer)
	{
		int layerIndex = -1;
		for (int i = 0; i < _touchLayerTypes.Count; i++)
		{
			if (_touchLayerTypes[i] == layer)
			{
				layerIndex = i;
				break;
			}
		}
		return layerIndex;
	}
    void Start()
    { 
        StartCoroutine(_touchDetect());
    }

    void OnDestroy()
    {
        _shareManager = null;
    }
    
    IEnumerator _touchDetect()
    {
        bool isTouching = false;
        Vector2 lastTouchPos = Vector2.zero;
        while (enabled)
        {
            if (_isTouchAble)
            {
                // A frame is processed only on a press, on a release, or while a touch is held, so
                // idle frames skip the screen-to-world conversion.
                if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyUp(KeyCode.Mouse0) || isTouching)
                {
                    Vector3 touchPos3D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector2 touchPos2D = new Vector2(touchPos3D.x, touchPos3D.y);
                    if (Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        for (int i = 0; i < _touchDelegateInfos.Count; i++)
                        {
                            TouchDelegateInfo info = _touchDelegateInfos[i];
                            if (info.touchDelegate.OnTouchBegin(touchPos2D))
                            {
                                isTouching = true;
                                _touchDelegateHolder = info.touchDelegate;
                                lastTouchPos = touchPos2D;
                                break;
                            }
                        }
                    }
                    if (isTouching)
                    {
                        // On the press frame lastTouchPos was just set to this same point, so no
                        // move is sent then; later frames send a move only when the pointer
                        // actually shifts.
                        if (touchPos2D != lastTouchPos)
                        {
                            _touchDelegateHolder.OnTouchMove(touchPos2D);
                        }
                        lastTouchPos = touchPos2D;
                    }
                    if (Input.GetKeyUp(KeyCode.Mouse0))
                    {
                        if (isTouching)
                        {
                            _touchDelegateHolder.OnTouchEnd(touchPos2D);
                            _touchDelegateHolder = null;
                            isTouching = false;
                        }
                    }
                }
            }


            yield return null;
        }
    }

	public void AddTouchDelegate(TouchLayer layer, int inLayerOrder, TouchDelegate touchDelegate)
	{
		// Rejects a second registration of the same delegate, so each delegate has at most one
		// entry and RemoveTouchDelegate can stop at the first match.
		foreach (TouchDelegateInfo info in _touchDelegateInfos)
		{
			if (info.touchDelegate == touchDelegate)
			{
				Debug.LogWarning("touchDelegate has Added");
				return;
			}
		}
		int layerIndex = _layerIndex(layer);
		TouchDelegateInfo touchInfo = new TouchDelegateInfo(layerIndex, inLayerOrder, touchDelegate);
		_touchDelegateInfos.Add(touchInfo);
		_touchDelegateInfos.Sort(_touchOrderComparer);
	}
	
	public void ResetTouchDelegate(TouchLayer layer, int inLayerOrder, TouchDelegate touchDelegate)
	{
		int layerIndex = _layerIndex(layer);
		foreach (TouchDelegateInfo info in _touchDelegateInfos)
		{
			if (info.touchDelegate == touchDelegate)
			{
				// The entry is changed in place and the list re-sorted, so the new layer and order
				// take effect on the next press.
				info.layerIndex = layerIndex;
				info.inLayerOrder = inLayerOrder;
				_touchDelegateInfos.Sort(_touchOrderComparer);   
				return;
			}
		}
		Debug.LogWarning("touchDelegate is not in");
	}
	
	public void RemoveTouchDelegate(TouchDelegate touchDelegate)
	{
		for (int i = 0; i < _touchDelegateInfos.Count; i++)
		{
			if (_touchDelegateInfos[i].touchDelegate == touchDelegate)
			{
				_touchDelegateInfos.RemoveAt(i);
				return;
			}
		}
		Debug.LogWarning("touchDelegate is not in");
	}
}


public interface TouchDelegate {

	bool OnTouchBegin(Vector2 touchPoint);

	void OnTouchMove(Vector2 touchPoint);

	void OnTouchEnd(Vector2 touchPoint);
}

public interface ButtonListener {

	void OnTouchDown(Button button, Vector2 touchPoint);

	void OnTouchUp(Button button, Vector2 touchPoint);
}

public enum TouchLayer
{
	Background, Character, Net, MainUI, SettingUI
}
