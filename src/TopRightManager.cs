/*
 * Anchors the top-right controls to the camera's top-right corner and handles three buttons. The
 * hand-clap button starts clap detection with a help prompt, and the settings button spawns the
 * settings layer. The clap button either forwards taps to a dancing character or bird, or measures
 * a tempo from two taps and moves the spider to it. The tempo path is a two-state machine kept in
 * _stateFlag, _tapTimes and _isClapWait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopRightManager : MonoBehaviour
{
	public Button clapHandButton;
	public Button settingButton;
	public ClapButton clapButton;
	public GameObject settingLayer;
	public GameObject tapObject;

	
	private TapManager _tapManager;
	/// <summary>
	/// 0 means no tap sequence is running; 1 means a tap object is shown and the first tap time is
	/// stored in _tapTimes.
	/// </summary>
	private int _stateFlag = 0;
	private static TopRightManager _manager = null;

    public GameObject clapHelpShow;
    bool _hasClapHelpShow = false;

    bool _isClapWait = false;
	public static TopRightManager ShareManager
	{
		get
		{
			return _manager;
		}
	}
	
	private List<float> _tapTimes = new List<float>();

	// Use this for initialization
	void Awake()
	{
		_manager = this;
		clapHandButton.onClick = _OnClickHandClapButton;
		clapButton.onClick = _OnClickClapButton;
		settingButton.onClick = _OnClickSettingButton;
	}
	
	void OnDestroy()
	{
		_manager = null;
	}
	
	// Use this for initialization
	void Start()
	{
		Vector2 point = CameraManager.ShareManager.RightTopPoint();
		transform.position = new Vector3(point.x, point.y, 0);
	}
	
	void _OnClickHandClapButton(Button button,Vector2 point)
	{
        if (YellowBird.Main.State() == YellowBird.YellowBirdState.Dance)
        {
            return;
        }
        if (RecordManager.ShareManager.IsUserStartClapDetecting())
        {
            return;
        }
		if (CharacterManager.ShareManager.CurrentClapType() == ClapType.None && CharacterManager.ShareManager.animationRunType() == AnimationRunType.None)
        {
            StartCoroutine(_startClapDetect());
            StartCoroutine(_showClapHelp());
        }
	}

    IEnumerator _showClapHelp()
    {
        // Limits the help prompt to one per five seconds; presses within that window still start
        // detection but spawn no extra prompt.
        if (!_hasClapHelpShow)
        {
            _hasClapHelpShow = true;
            Instantiate(clapHelpShow, new Vector3(0f, 1.7f, 0f), Quaternion.identity);
            yield return new WaitForSeconds(5.0f);
            _hasClapHelpShow = false;
        }
        yield return null;
    }

	void _OnClickClapButton()
	{
        if (_isClapWait)
        {
            return;
        }
        // A dancing character still falls through to the tempo check below, while a dancing bird
        // takes the tap and ends the method.
        if (CharacterManager.ShareManager.animationRunType() == AnimationRunType.Dance || CharacterManager.ShareManager.animationRunType() == AnimationRunType.DoubleClick)
        {
            CharacterManager.ShareManager.OnClapClick();
        }
        else if (YellowBird.Main.State() == YellowBird.YellowBirdState.Dance)
        {
            YellowBird.Main.OnClapClick();
            return;
        }
		if (CharacterManager.ShareManager.animationRunType() == AnimationRunType.None && CharacterManager.ShareManager.CurrentClapType() == ClapType.None)
		{
			if (_stateFlag == 0)
			{
				GameObject tap = Instantiate(tapObject, Vector3.zero, Quaternion.identity) as GameObject;
				_tapManager = tap.GetComponent<TapManager>();
				_tapManager.ShowTap();
				_stateFlag = 1;
				_tapTimes.Clear();
				_tapTimes.Add(Time.time);
			}
			else if (_stateFlag == 1)
			{
				_tapManager.ShowClap();
				_tapTimes.Add(Time.time);
				if (_tapTimes.Count == 2)
				{
					float interval = Mathf.Abs(_tapTimes[0] - _tapTimes[1]);

					// A gap over three seconds restarts the measurement, with the current tap as
					// the new first tap.
					if (interval > 3)
					{
						_tapTimes.Clear();
						_tapTimes.Add(Time.time);
					}
					else
					{
						_tapManager.HideTap();
						// Converts the gap to taps per minute, truncated: a 0.5 s gap gives 120
						// and a 0.75 s gap gives 80.
						int clap = (int)(60 / interval);
						StartCoroutine(_endClap(clap));
					}
					
				}
			}
		}
	}

	public bool IsTapClicking()
	{
		if (_stateFlag == 1)
		{
			return true;
		}
		return false;
	}

	IEnumerator _endClap(int clap)
	{
        // Blocks further clap taps for the 1.5 seconds before the dance starts. Resetting
        // _stateFlag lets the next idle tap begin a fresh sequence.
        _isClapWait = true;
		_stateFlag = 0;
		_tapManager = null;

        NetManager.ShareManager.SpiderMoveTo(clap);
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(1.0f);
        CharacterManager.ShareManager.StartClickClapDance();
        _isClapWait = false;
	}

    IEnumerator _startClapDetect()
    {
        CharacterManager.ShareManager.ShowClapHandAnimation();
        yield return new WaitForSeconds(0.5f);
        RecordManager.ShareManager.StartUserStartClapDetect();
    }
	void _OnClickSettingButton(Button button,Vector2 touchPoint)
	{
		Instantiate(settingLayer, Vector3.zero, Quaternion.identity);
	}
}
