/*
 * Drives a tappable on-screen character. It maps touches on body-part colliders to animator clips,
 * plays rhythm "clap dances" locked to a beat, and scores the player's claps against that beat. A
 * touch arrives through OnTouchBegin, and _detectClick tells single taps from double taps within a
 * 0.3 s window. The result starts one of several coroutines (_playOneClick, _playDoubleClick,
 * _startRecording), whose enumerators are kept in fields so that a new gesture can stop the old
 * one. State is shared through _animationRunType, _currentAnimationKind, _clapType and _combo.
 * Each looping mode sets _perTime from ClapBar and scales _animator.speed so that one clip cycle
 * spans one beat, and each PlayClapSound call moves the beat reference that OnClapHand and
 * OnClapClick grade against.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registers itself as a TouchDelegate in Start and publishes itself through the static
/// ShareManager, which the latest Awake overwrites and OnDestroy clears.
/// </summary>
public class CharacterManager : MonoBehaviour,TouchDelegate
{
	/// <summary>
	/// Member names double as animator state names and as keys into _animationsLength, since both
	/// are looked up with ToString(); renaming a member needs the matching animator state renamed
	/// too.
	/// </summary>
	public enum AnimationKind
	{
		Idle,
		TripeMotion,
		StopMotion,
		RightEarMotion,
		LeftEarMotion,
		RightHandMotion,
		LeftHandMotion,
		RightFootMotion,
		LeftFootMotion,
		ClapHandMotion,
		RightFootMotion2,
		DanceMotion,
		None,
		FaceToRecord,
		ListenMotion
	}
	public CircleCollider2D earLeftCollider2D;
	public CircleCollider2D earRightCollider2D;
	public CircleCollider2D handLeftCollider2D;
	public CircleCollider2D handRightCollider2D;
	public CircleCollider2D footLeftCollider2D;
	public CircleCollider2D footRightCollider2D;
	public CircleCollider2D tripeCollider2D;
	public CircleCollider2D faceCollider2D;
	public BoxCollider2D  mainCollider2D;
	public Sprite[] faces;
	public AudioSource clapAudio;
	public TouchLayer touchLayer;
	public int inTouchLayerOrder;
	public GameObject recordHelpText;
	public GameObject lockHelpText;
	public SpriteRenderer face;
	public Transform faceTransform;
	public GameObject starObject;
	public GameObject happyNewYearObject;

	private Animator _animator;
	/// <summary>
	/// The kind this class last started; _showClapHand checks it after its wait so that it returns
	/// to Idle only if no other motion took over.
	/// </summary>
	private AnimationKind _currentAnimationKind;
	/// <summary>
	/// Running coroutines are kept in these fields so they can be stopped later; a null field means
	/// nothing is tracked.
	/// </summary>
	private IEnumerator _playOneClickEnumerator = null;
	private IEnumerator _playDoubleClickEnumerator = null;
	private IEnumerator _resetFaceEnumerator = null;
	private IEnumerator _danceEnumerator = null;
	private IEnumerator _showClapHandEnumerator = null;
    static CharacterManager _manager = null;
    public static CharacterManager ShareManager
    {
        get
        {
            return _manager;
        }
    }

    AnimationKind[] _animationKinds;
    /// <summary>
    /// Clip lengths in seconds, keyed by kind name and filled in _init. None and FaceToRecord have
    /// no entry, so looking either of them up throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, float> _animationsLength = new Dictionary<string, float>(); 
    /// <summary>
    /// The current interaction mode: None accepts new gestures, OneClick plays a single motion, and
    /// DoubleClick and Dance loop on the beat.
    /// </summary>
    AnimationRunType _animationRunType = AnimationRunType.None;

    /// <summary>
    /// Taps collected during one detection window; the first Add starts _detectClick, which clears
    /// the list when it finishes.
    /// </summary>
    List<AnimationKind> _clickToAnimationKinds = new List<AnimationKind>();
    /// <summary>
    /// Limits the record help text to one showing per instance.
    /// </summary>
    private bool _hasShowRecordHelpText = false;
    /// <summary>
    /// Beat reference time, set by _onClap; clap timing is measured from here modulo _perTime.
    /// </summary>
    float _clapTime = 0.0f;
    /// <summary>
    /// Seconds per beat, computed as 60 / ClapBar value; it stays 1.0 until a beat mode sets it.
    /// </summary>
    float _perTime = 1.0f;
    ClapType _clapType = ClapType.None;
    /// <summary>
    /// 1/75 s, about 0.0133 s, used in _init to pad or trim clip lengths.
    /// </summary>
    float _gapTime = 1.0f / 75;
    float _lastUserClapTime = 0.0f;
    SpriteRenderer _renderer = null;


	/// <summary>
	/// ShareManager returns null until this runs.
	/// </summary>
	void Awake()
	{
		_manager = this;
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<SpriteRenderer>();
		_init();
	}

	public ClapType CurrentClapType()
	{
		return _clapType;
	}

	void OnDestroy()
	{
		_manager = null;
		TouchEventManager.RemoveTouchDelegateIfCan(this);
	}

	/// <summary>
	/// Builds the key from the stored index plus one (index 0 gives "sound1"), plays the clip as a
	/// one-shot, then calls _onClap so the beat reference moves with each audible clap.
	/// </summary>
	public void PlayClapSound()
	{
		int index = GameDataManager.ShareManager.clapSoundIndex();
		string key = "sound" + (index + 1).ToString();
		AudioClip audio = SimpleAudioManager.ShareManager.get(key);
		clapAudio.clip = audio;
		clapAudio.PlayOneShot(audio);
		_onClap();
	}

	public AnimationRunType animationRunType()
	{
		return _animationRunType;
	}

	void _init()
	{
		// Example: TripeMotion becomes 2.167 + 0.0133 ≈ 2.180 s and RightFootMotion 0.917 - 0.0133
		// ≈ 0.904 s. The ear and LeftHand entries add only 60% of the gap, and DanceMotion gets
		// none.
		_animationsLength.Add(AnimationKind.Idle.ToString(),2.0f);
		_animationsLength.Add(AnimationKind.TripeMotion.ToString(),2.167f +  _gapTime );
		_animationsLength.Add(AnimationKind.StopMotion.ToString(),0.433f +  _gapTime);
		_animationsLength.Add(AnimationKind.ListenMotion.ToString(),0.433f +  _gapTime);
		_animationsLength.Add(AnimationKind.RightEarMotion.ToString(),0.9f +  _gapTime * 0.6f);
		_animationsLength.Add(AnimationKind.LeftEarMotion.ToString(),0.967f +  _gapTime * 0.6f);
		_animationsLength.Add(AnimationKind.RightHandMotion.ToString(),1.28f +  _gapTime);
		_animationsLength.Add(AnimationKind.LeftHandMotion.ToString(),0.767f +  _gapTime * 0.6f);
		_animationsLength.Add(AnimationKind.RightFootMotion.ToString(),0.917f - _gapTime);
		_animationsLength.Add(AnimationKind.RightFootMotion2.ToString(),2f - _gapTime);
		_animationsLength.Add(AnimationKind.ClapHandMotion.ToString(),1.55f + _gapTime);
		_animationsLength.Add(AnimationKind.LeftFootMotion.ToString(),0.967f +  _gapTime);
		_animationsLength.Add(AnimationKind.DanceMotion.ToString(),0.6335f);
	}

	// Use this for initialization
	void Start()
	{
		TouchEventManager.ShareManager.AddTouchDelegate(touchLayer, inTouchLayerOrder, this);
		// Applies the saved alpha to the body sprite only; the face keeps its own colour until
		// SetAlpha runs.
		setAlpha(GameDataManager.ShareManager.CharacterAlpha(),_renderer);
	}
	
	/// <summary>
	/// Logs the measured interval between 0.5 s waits for as long as the component stays enabled.
	/// </summary>
	IEnumerator _test()
	{
		float time = Time.time;
		while(enabled )
		{
			yield return new WaitForSeconds(0.5f);
			Debug.Log(Time.time - time);
			time = Time.time;
		}
	}

	/// <summary>
	/// Ignored unless the mode is None, so it never interrupts a one-click motion, a loop or a
	/// dance.
	/// </summary>
	public void ShowClapHandAnimation()
	{
		if(_animationRunType != AnimationRunType.None)
		{
			return;
		}
		_showClapHandEnumerator = _showClapHand();
		StartCoroutine(_showClapHandEnumerator);

	}

	IEnumerator _showClapHand()
	{
		_animator.speed = 1f;
		_animationRunType = AnimationRunType.None;
		_animator.Play(AnimationKind.ClapHandMotion.ToString(),0,0);
		_currentAnimationKind = AnimationKind.ClapHandMotion;
		float time = _animationsLength[AnimationKind.ClapHandMotion.ToString()];
		// Waits one extra frame after the clip length before returning to Idle, unless a tap has
		// started another motion meanwhile.
		yield return new WaitForSeconds(time);
		yield return null;
		if(_currentAnimationKind == AnimationKind.ClapHandMotion)
		{
			_animationRunType = AnimationRunType.None;
			_animator.Play(AnimationKind.Idle.ToString(),0,0);
			_currentAnimationKind = AnimationKind.Idle;
		}
	}

	/// <summary>
	/// Opens a hand-clap session with a zero combo and sets _lastUserClapTime 0.07 s in the past.
	/// </summary>
	public void _onClapHandStartInit()
	{
		float updateTime = 0.07f;
		_clapType = ClapType.Hand;
		_combo = 0;
		SequenceBar.Main.Value(_combo);
		_lastUserClapTime = Time.time - updateTime;
	}


	/// <summary>
	/// Grades a hand clap. The event time is shifted back by SoundDelayTime, then its distance from
	/// _clapTime is reduced modulo _perTime and folded to the nearest beat. Example at 120 BPM
	/// (_perTime 0.5): 0.56 s after _clapTime gives 0.06 and rate 0.12, so faces[0] and a combo
	/// step. 0.1 s gives rate 0.2, so faces[1] and a step. 0.2 s gives rate 0.4, which resets the
	/// combo.
	/// </summary>
	public void OnClapHand()
	{
		float delayTime = GameDataManager.ShareManager.SoundDelayTime;
		if(_clapType != ClapType.Hand)
		{
			return;
		}
		// During a hold window hand claps are ignored entirely; _onClap advances the combo
		// instead.
		if(_isHoldMax)
		{
			return;
		}
		float newUpdateTime = Time.time - delayTime;
		float diff = Mathf.Abs(_clapTime - newUpdateTime);
		diff = diff % _perTime;
		diff = diff > _perTime / 2 ? _perTime - diff : diff;
		float rate = diff / _perTime;
		Debug.Log(diff.ToString() + "            " + Time.time);
		if(rate < 0.15f)
		{
			face.sprite = faces[0];
			_combo ++;
			ScoreManager.ShareManager.AddScore();
		}
		else if(rate < 0.25f)
		{
			face.sprite = faces[1];
			_combo ++;
			ScoreManager.ShareManager.AddScore();
		}
		else if(!this._isHoldMax)
		{	
			face.sprite = faces[2];
			_combo = 0;
		}
		// Milestones fire at 10, 30 and 50, then at every tenth combo from 60. Each one starts a
		// hold of 2.5, 3.9, 4.3 or 3.9 s respectively.
		if(_combo == 10 && !this._isHoldMax)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			SimpleAudioManager.ShareManager.PlayOneShot("happy1",false,1);
			StartCoroutine(_holdMax(2.5f));
		}
		else if(_combo == 30 && !this._isHoldMax)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			ShowGiftBar.Main.AddGift();
			SimpleAudioManager.ShareManager.PlayOneShot("happy2",false,1);
			StartCoroutine(_holdMax(3.9f));
		}
		else if(_combo == 50 && !this._isHoldMax)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			Instantiate(happyNewYearObject,Vector3.zero,Quaternion.identity);
			SimpleAudioManager.ShareManager.PlayOneShot("happy3",false,1);
			SimpleAudioManager.ShareManager.PlayOneShot("bianpaoyear",false,1);
			StartCoroutine(_holdMax(4.3f));
		}
		else if(_combo >= 60 && !this._isHoldMax && _combo % 10 == 0)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			ShowGiftBar.Main.AddGift();
			SimpleAudioManager.ShareManager.PlayOneShot("happy2",false,1);
			StartCoroutine(_holdMax(3.9f));
		}
		SequenceBar.Main.Value(_combo);
		MaxComboManager.ShareManager.UpdateMax(_combo);
		_lastUserClapTime = newUpdateTime;
		resetFace();

	}

	/// <summary>
	/// Keeps _isHoldMax set for the given number of seconds. Starts are guarded by !_isHoldMax, so
	/// holds do not overlap here.
	/// </summary>
	IEnumerator _holdMax(float time)
	{
		_isHoldMax = true;
		yield return new WaitForSeconds(time);
		_isHoldMax = false;
	}

	/// <summary>
	/// Grades a click clap with the same fold as OnClapHand, but uses ClickDelayTime. It returns at
	/// once only when there is neither a clap type nor a running mode. Unlike OnClapHand, it keeps
	/// grading during a hold, and a miss in that time leaves the combo intact.
	/// </summary>
	public void OnClapClick()
	{
		if(_clapType == ClapType.None && _animationRunType == AnimationRunType.None)
		{
			return;
		}
		Debug.Log(">> OnClapClick");
		float delayTime = GameDataManager.ShareManager.ClickDelayTime;
		// The first click after StartClickClapDance moves _clapFlag from 1 to 2 and seeds
		// _lastUserClapTime.
		if(_clapFlag == 1)
		{
			_clapFlag = 2;
			_lastUserClapTime = Time.time - delayTime;
		}

		float newUpdateTime = Time.time - delayTime;
		float diff = Mathf.Abs(_clapTime - newUpdateTime);
		diff = diff % _perTime;
		diff = diff > _perTime / 2 ? _perTime - diff : diff;
		float rate = diff / _perTime;

		Debug.Log(diff);
		if(rate < 0.15f)
		{
			face.sprite = faces[0];
			_combo ++;
			ScoreManager.ShareManager.AddScore();
		}
		else if(rate < 0.25f)
		{
			face.sprite = faces[1];
			_combo ++;
			ScoreManager.ShareManager.AddScore();
		}
		else if(!this._isHoldMax)
		{	
			face.sprite = faces[2];
			_combo = 0;
		}
		// The milestones at 10, 30 and 50 fire without starting a hold. From 60 onward only every
		// twentieth combo fires, and that one starts a 3.9 s hold.
		if(_combo == 10)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			SimpleAudioManager.ShareManager.PlayOneShot("happy1",false,1);
		}
		else if(_combo == 30 )
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			ShowGiftBar.Main.AddGift();
			SimpleAudioManager.ShareManager.PlayOneShot("happy2",false,1);

		}
		else if(_combo == 50)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			Instantiate(happyNewYearObject,Vector3.zero,Quaternion.identity);
			SimpleAudioManager.ShareManager.PlayOneShot("happy3",false,1);
			SimpleAudioManager.ShareManager.PlayOneShot("bianpaoyear",false,1);

		}
		else if(_combo >= 60 && !this._isHoldMax && _combo % 20 == 0)
		{
			Instantiate(starObject,Vector3.zero,Quaternion.identity);
			ShowGiftBar.Main.AddGift();
			SimpleAudioManager.ShareManager.PlayOneShot("happy2",false,1);
			StartCoroutine(_holdMax(3.9f));

		}
		SequenceBar.Main.Value(_combo);
		MaxComboManager.ShareManager.UpdateMax(_combo);
		_lastUserClapTime = newUpdateTime;
		resetFace();


	}

	/// <summary>
	/// Restarts the face timeout, so only the timer of the latest clap can reset the face.
	/// </summary>
	void resetFace()
	{
		if(_resetFaceEnumerator != null)
		{
			StopCoroutine(_resetFaceEnumerator);
			_resetFaceEnumerator = null;
		}
		_resetFaceEnumerator = _faceDetect();
		StartCoroutine(_resetFaceEnumerator);
	}
	/// <summary>
	/// After 1.5 beats with no new judged clap (0.75 s at 120 BPM), the face returns to faces[1]
	/// and the combo drops to zero unless a hold is active; the bar is updated either way.
	/// </summary>
	IEnumerator _faceDetect()
	{
		yield return new WaitForSeconds(1.5f * _perTime);

		if(!_isHoldMax)
		{
			face.sprite = faces[1];
			_combo = 0;
		}
		SequenceBar.Main.Value(_combo);
	}
	/// <summary>
	/// Returns true only when a touch stops a double-click loop or a dance; every other path
	/// returns false, even one that started a motion. Colliders are tested in a fixed order, so
	/// where two overlap, the one listed first wins.
	/// </summary>
	public bool OnTouchBegin(Vector2 touchPoint)
	{
		if(TopRightManager.ShareManager.IsTapClicking())
		{
			return false;
		}
		
		// A touch on the body while YellowBird dances is ignored.
		if(mainCollider2D.OverlapPoint(touchPoint) && YellowBird.Main.IsDancing())
		{
			return false;
		}
		// In None mode taps are queued so that _detectClick can tell single taps from double taps.
		if(_animationRunType == AnimationRunType.None)
		{
			if(earLeftCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.LeftEarMotion);
			}
			else if(earRightCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.RightEarMotion);
			}
			else if(handLeftCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.LeftHandMotion);
			}
			else if(handRightCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.RightHandMotion);
			}
			else if(footLeftCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.LeftFootMotion);
			}
			else if(footRightCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.RightFootMotion2);
			}
			else if(tripeCollider2D.OverlapPoint(touchPoint))
			{
				_touchWillPlayAnimationKind(AnimationKind.TripeMotion);

			}
			else if(faceCollider2D.OverlapPoint(touchPoint) && _currentAnimationKind != AnimationKind.ListenMotion)
			{
				_touchWillPlayAnimationKind(AnimationKind.FaceToRecord);
			}
			else if(faceCollider2D.OverlapPoint(touchPoint) && _currentAnimationKind == AnimationKind.ListenMotion)
			{
				ShowStopListenAnimation();
				RecordManager.ShareManager.StopFiveSecRecordIfCan();
				RecordingPrompt.Main.ShowNormal();
			}
		}
		else if(_animationRunType == AnimationRunType.OneClick)
		{

			if(earLeftCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.LeftEarMotion);
			}
			else if(earRightCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.RightEarMotion);
			}
			else if(handLeftCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.LeftHandMotion);
			}
			else if(handRightCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.RightHandMotion);
			}
			else if(footLeftCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.LeftFootMotion);
			}
			else if(footRightCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.RightFootMotion2);
			}
			else if(tripeCollider2D.OverlapPoint(touchPoint))
			{
				_oneClick(AnimationKind.TripeMotion);

			}

		}
		else if(_animationRunType == AnimationRunType.DoubleClick && mainCollider2D.OverlapPoint(touchPoint))
		{
			// Tapping the body ends the loop: the character returns to Idle at speed 1, the face
			// is hidden and the score is reported.
			_stopDoubleClickAnimationIfCan();
			_animationRunType = AnimationRunType.None;
			_animator.Play(AnimationKind.Idle.ToString(),0,0f);
			_currentAnimationKind = AnimationKind.Idle;
			_clapType = ClapType.None;
			GameCenterManager.ShareManager.ReportScore();
			return true;
		}
		else if(_animationRunType == AnimationRunType.Dance && mainCollider2D.OverlapPoint(touchPoint))
		{
			StopDance();
			RecordManager.ShareManager.StopUserClapDetect();
			GameCenterManager.ShareManager.ReportScore();
			return true;
		}
		return false;
	}
	public void OnTouchMove(Vector2 touchPoint)
	{
		
	}
	public void OnTouchEnd(Vector2 touchPoint)
	{
		
	}

	/// <summary>
	/// Re-syncs the looping clip to the current beat each time it runs, so a new ClapBar value
	/// applies from then on; in DoubleClick mode it also plays a clap.
	/// </summary>
	void _onAnimationStart()
	{
		if(_animationRunType == AnimationRunType.DoubleClick)
		{
			PlayClapSound();
			_perTime = 60.0f / ClapBar.Main.Value();
			// Stretches one animation cycle to exactly one beat. Example: DanceMotion is 0.6335 s,
			// and at 120 BPM _perTime is 0.5 s, giving speed of about 1.267. ClapBar.Main.Value()
			// must not be zero.
			_animator.speed = _animationsLength[_currentAnimationKind.ToString()] / _perTime;
		}
		else if(_animationRunType == AnimationRunType.Dance)
		{

			_perTime = 60.0f / ClapBar.Main.Value();
			_animator.speed = _animationsLength[_currentAnimationKind.ToString()] / _perTime;
		}
	}

	/// <summary>
	/// Sets the beat reference a tenth of a beat ahead of now, for example 0.05 s at 120 BPM.
	/// During a hold, every clap sound counts as a hit and extends the combo.
	/// </summary>
	void _onClap()
	{
		Debug.Log(">" + (Time.time + _perTime * 0.1f - _clapTime).ToString());

		_clapTime = Time.time + _perTime * 0.1f;
		if(_isHoldMax)
		{
			face.sprite = faces[0];
			_combo ++;
			SequenceBar.Main.Value(_combo);
			MaxComboManager.ShareManager.UpdateMax(_combo);
			resetFace();
		}

	}

	void _onDanceSoundPlay()
	{
		PlayClapSound();
	}

	/// <summary>
	/// Replays the current clip from frame 0 so that DoubleClick and Dance keep looping; in other
	/// modes it does nothing.
	/// </summary>
	void _onAnimationEnd()
	{
		if(_animationRunType == AnimationRunType.DoubleClick)
		{
			
			_animator.Play(_currentAnimationKind.ToString(),0,0);
		}
		else if(_animationRunType == AnimationRunType.Dance)
		{
			_animator.Play(_currentAnimationKind.ToString(),0,0);
		}
	}

	/// <summary>
	/// Only the first tap of a window starts the detector; later taps just join the list.
	/// </summary>
	public void _touchWillPlayAnimationKind(AnimationKind kind)
	{
		_clickToAnimationKinds.Add(kind);
		if(_clickToAnimationKinds.Count == 1)
		{
			StartCoroutine(_detectClick());
		}
	}

	/// <summary>
	/// Polls every frame for up to 0.3 s. Two equal taps count as a double tap immediately;
	/// anything else waits out the window, so a single tap acts about 0.3 s late. Taps on two
	/// different parts, or three or more taps without a matching first pair, do nothing. If the
	/// component is disabled, the loop ends at once and the list is handled as it stands.
	/// </summary>
	IEnumerator _detectClick()
	{
		float detectTime = 0.3f;
		while(enabled)
		{
			yield return null;
			detectTime -= Time.deltaTime;
			if(detectTime < 0)
			{
				break;
			}
			if(_clickToAnimationKinds.Count == 2 && _clickToAnimationKinds[0] == _clickToAnimationKinds[1])
			{
				if(_clickToAnimationKinds[0] != AnimationKind.FaceToRecord)
				{
					_doubleClick(_clickToAnimationKinds[0]);
				}
				else if(_clickToAnimationKinds[0] == AnimationKind.FaceToRecord && (_currentAnimationKind != AnimationKind.ListenMotion) )
				{
					// A double tap on the face starts recording unless the character is already
					// listening.
					StartCoroutine(_startRecording());
				}
				break;
			}
		}
		if(_clickToAnimationKinds.Count == 1)
		{
			if(_clickToAnimationKinds[0] != AnimationKind.FaceToRecord)
			{
				_oneClick(_clickToAnimationKinds[0]);
			}
			else if(_currentAnimationKind != AnimationKind.ListenMotion)
			{
				if(RecordingPrompt.Main.IsRecorded())
				{
					Debug.Log(">>");
					RecordingPrompt.Main.PlayFiveRecordSound();

				}
				else
				{
					if(!_hasShowRecordHelpText)
					{
						StartCoroutine(_showRecordHelpText());
						_hasShowRecordHelpText = true;
					}
				}
			}
		}
		// Clearing the list lets the next tap open a new window.
		_clickToAnimationKinds.Clear();
	}

	/// <summary>
	/// Gives the body alpha a and the face a squared, for example 0.5 and 0.25. The value is stored
	/// in GameDataManager and read back for the body.
	/// </summary>
	public void SetAlpha(float a)
	{
		Color c = Color.white;
		c.a = a;
		_renderer.color = c;
		c.a = a * a;
		face.color = c;
		GameDataManager.ShareManager.SetCharacterAlpha(a);
		setAlpha(GameDataManager.ShareManager.CharacterAlpha(),_renderer);
		setAlpha(a * a, face);
		
	}

	/// <summary>
	/// Half a second of listen motion runs before the five-second recording starts.
	/// </summary>
	IEnumerator _startRecording()
	{
		ShowListenAnimation();
		yield return new WaitForSeconds(0.5f);
		RecordManager.ShareManager.StartFiveSecRecord();
	}


	/// <summary>
	/// Leaves _animationRunType unchanged, so taps are still read in None mode; this is what lets a
	/// face tap stop listening.
	/// </summary>
	public void ShowListenAnimation()
	{
	    _currentAnimationKind = AnimationKind.ListenMotion;
		_animator.Play(AnimationKind.ListenMotion.ToString(),0,0f);
	}

	public void ShowStopListenAnimation()
	{
		StartCoroutine(_ShowStopListenAnimation());
	}

	/// <summary>
	/// Plays StopMotion for its length (about 0.446 s) and then Idle, without checking whether
	/// another motion started in between.
	/// </summary>
	IEnumerator _ShowStopListenAnimation()
	{
		_currentAnimationKind = AnimationKind.StopMotion;
		_animator.Play(AnimationKind.StopMotion.ToString(),0,0f);
		float time = _animationsLength[_currentAnimationKind.ToString()];
		yield return new WaitForSeconds(time);
		_currentAnimationKind = AnimationKind.Idle;
		_animator.Play(AnimationKind.Idle.ToString(),0,0f);
	}

	/// <summary>
	/// Spawns the help prefab above the character and destroys it after 2.7 s plus one frame.
	/// </summary>
	IEnumerator _showRecordHelpText()
	{
		GameObject o =  Instantiate(recordHelpText,new Vector3(0f, 1.6f, 0f),Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(2.7f);
		yield return null;
		Destroy(o.gameObject);

	}

	/// <summary>
	/// Stops any earlier one-click motion or loop first; stopping the loop also hides the face.
	/// Kinds not in the switch keep the "LeftEar" sound name.
	/// </summary>
	void _oneClick(AnimationKind kind)
	{
		_animator.speed = 1f;
		_clapType = ClapType.None;
		_stopOneClickAnimationIfCan();
		_stopDoubleClickAnimationIfCan();
		_playOneClickEnumerator = _playOneClick(kind);
		string str = "LeftEar";
		switch (kind)
		{
			case AnimationKind.LeftEarMotion:
				str = "LeftEar";
				break;
			case AnimationKind.RightEarMotion:
				str = "RightEar";
				break;
			case AnimationKind.LeftHandMotion:
				str = "LeftHand";
				break;
			case AnimationKind.RightHandMotion:
				str = "RightHand";
				break;
			case AnimationKind.LeftFootMotion:
				str = "LeftFoot";
				break;
			case AnimationKind.RightFootMotion2:
				str = "RightFoot";
				break;
			case AnimationKind.TripeMotion:
				str = "Tripe";
				break;
		}
		SimpleAudioManager.ShareManager.PlayOneShotWithoutCache(str,false,1f);
		StartCoroutine(_playOneClickEnumerator);
	}

	/// <summary>
	/// Plays a fixed pattern on a 0.2 s grid (two 0.1 s waits per step) by index into sounds: 0+2,
	/// 2, 0+1+2, 0+2, 0+2, 2, 0+1+2, 2. It ends after 1.6 s.
	/// </summary>
	IEnumerator _playRightFoot()
	{
		float perTime = 0.1f;
		string[] sounds = new string[]{"BassDrumEastBay","Snare Vintage Machines","ClosedHiEastBay","Open Hi East Bay"};
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[0],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[0],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[1],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[0],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[0],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[0],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[1],false,1f);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);
		SimpleAudioManager.ShareManager.PlayOneShot(sounds[2],false,1f);
		yield return new WaitForSeconds(perTime);
		yield return new WaitForSeconds(perTime);

	}

	/// <summary>
	/// In one-click mode this stops all SimpleAudioManager sound, cutting off the tripe sound.
	/// </summary>
	void _onTripeAnimationEnd()
	{
		if(_animationRunType == AnimationRunType.OneClick)
		{
			SimpleAudioManager.ShareManager.Stop();
		}
	}

    void _stopOneClickAnimationIfCan()
    {
    	if(_playOneClickEnumerator != null)
    	{
    		StopCoroutine(_playOneClickEnumerator);
    		_playOneClickEnumerator = null;
    	}
    }

	/// <summary>
	/// Snaps the face sprite to the pose of faceTransform.
	/// </summary>
	void _onPerDance()
	{
		face.transform.position = faceTransform.position;
		face.transform.rotation = faceTransform.rotation;
	}
	/// <summary>
	/// Also hides the face and restores speed 1 even when no coroutine is tracked, so callers that
	/// show the face must enable it afterwards.
	/// </summary>
	void _stopDoubleClickAnimationIfCan()
	{
		if(_playDoubleClickEnumerator != null)
		{
			StopCoroutine(_playDoubleClickEnumerator);
			_playDoubleClickEnumerator = null;
		}
		face.enabled = false;
		_animator.speed = 1f;
	}

    /// <summary>
    /// Holds OneClick mode for the clip length plus one frame, then returns to Idle and clears its
    /// own enumerator field.
    /// </summary>
    IEnumerator _playOneClick(AnimationKind kind)
    {
    	_animationRunType = AnimationRunType.OneClick;
		_animator.Play(kind.ToString(),0,0f);
		_currentAnimationKind = kind;
		float time = _animationsLength[kind.ToString()];
		yield return new WaitForSeconds(time);
		yield return null;
		_animationRunType = AnimationRunType.None;
		_animator.Play(AnimationKind.Idle.ToString(),0,0f);
		_currentAnimationKind = AnimationKind.Idle;
		_playOneClickEnumerator = null;

		
    }

    /// <summary>
    /// A single tap on the right foot plays RightFootMotion2, while the double-tap loop uses
    /// RightFootMotion.
    /// </summary>
    void _doubleClick(AnimationKind kind)
    {
		if(kind == AnimationKind.RightFootMotion2)
		{
			kind = AnimationKind.RightFootMotion;
		}
    	_clapType = ClapType.None;
    	_stopOneClickAnimationIfCan();
    	_stopDoubleClickAnimationIfCan();
    	_playDoubleClickEnumerator = _playDoubleClick(kind);
    	StartCoroutine(_playDoubleClickEnumerator);
    	SequenceBar.Main.Value(0);


    }

    /// <summary>
    /// Waits one frame, then branches. If the kind is locked, it shows the lock prefab and leaves
    /// the mode unchanged. Otherwise it loops the clip once per beat; for example LeftHandMotion
    /// (about 0.775 s) at 100 BPM (0.6 s per beat) runs at speed about 1.29.
    /// </summary>
    IEnumerator _playDoubleClick(AnimationKind kind)
    {

    	yield return null;
    	if(!_isUnLock(kind))
    	{
    		Instantiate(lockHelpText);
    	}
		else
		{
			_currentAnimationKind = kind;
			_animationRunType = AnimationRunType.DoubleClick;
			_perTime = 60.0f / ClapBar.Main.Value();
			_animator.Play(_currentAnimationKind.ToString(),0,0f);
			_animator.speed = _animationsLength[_currentAnimationKind.ToString()] / _perTime;
			_playDoubleClickEnumerator = null;
		}
    }
	/// <summary>
	/// Consecutive hits in the current session; shown by SequenceBar and passed to MaxComboManager.
	/// </summary>
	int _combo = 0;

	/// <summary>
	/// Order matters here: stopping the loop hides the face, so face.enabled is set only
	/// afterwards. It also cancels any pending clap-hand coroutine.
	/// </summary>
	public void StartHandClapDance()
	{
		_clapType = ClapType.Hand;
		if(_showClapHandEnumerator != null)
		{
			StopCoroutine(_showClapHandEnumerator);
			_showClapHandEnumerator = null;
		}
		_stopOneClickAnimationIfCan();
    	_stopDoubleClickAnimationIfCan();
		_playDance();
		face.enabled = true;
		_onClapHandStartInit();
	}

	/// <summary>
	/// Works like StartHandClapDance but for click claps, except that a running clap-hand coroutine
	/// is left alone.
	/// </summary>
	public void StartClickClapDance()
	{
		_clapType = ClapType.Click;
		_stopOneClickAnimationIfCan();
    	_stopDoubleClickAnimationIfCan();
		_playDance();
		face.enabled = true;
		_onClapClickStartInit();
	}

	/// <summary>
	/// True during a milestone hold; only _holdMax sets or clears it.
	/// </summary>
	bool _isHoldMax = false;
	void _onClapClickStartInit()
	{
		_combo = 0;
		SequenceBar.Main.Value(_combo);
		_clapFlag = 1;

	}

	/// <summary>
	/// 0 outside a click dance, 1 once one starts, and 2 after the first click.
	/// </summary>
	int _clapFlag = 0;
	/// <summary>
	/// Returns to Idle at speed 1 and clears the clap type, the face and the click flag; the combo
	/// and any running coroutines are left as they are.
	/// </summary>
	public void StopDance()
	{
		_clapType = ClapType.None;
		face.enabled = false;
		_currentAnimationKind = AnimationKind.Idle;
		_animationRunType = AnimationRunType.None;
		_animator.Play(_currentAnimationKind.ToString(),0,0f);
		_animator.speed = 1f;
		_clapFlag = 0;
	}
	/// <summary>
	/// Example: at 100 BPM, _perTime is 0.6 s and speed is 0.6335 / 0.6 ≈ 1.056.
	/// </summary>
	void _playDance()
	{

		_currentAnimationKind = AnimationKind.DanceMotion;
		_animationRunType = AnimationRunType.Dance;
		_perTime = 60.0f / ClapBar.Main.Value();
		_animator.Play(_currentAnimationKind.ToString(),0,0f);
		_animator.speed = _animationsLength[_currentAnimationKind.ToString()] / _perTime;

	}

	/// <summary>
	/// Replaces the renderer colour with opaque white tinted to alpha a.
	/// </summary>
	public static void setAlpha(float a,SpriteRenderer  s)
	{
		Color c = Color.white;
		c.a = a;
		s.color = c;
	}

	public bool IsDoubleClickPlaying()
	{
		if(_animationRunType == AnimationRunType.DoubleClick)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Ear kinds need ClapEar, LeftHand needs ClapHand, RightHand needs WaveHand, either foot needs
	/// ClapFoot and tripe needs ClapTripe; every other kind is locked.
	/// </summary>
	bool _isUnLock(AnimationKind kind)
	{
		if(kind == AnimationKind.LeftEarMotion || kind == AnimationKind.RightEarMotion)
		{
			if(GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapEar))
			{
				return true;
			}
		}
		if(kind == AnimationKind.LeftHandMotion && GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapHand))
		{
			return true;
		}

		if(kind == AnimationKind.RightHandMotion && GameDataManager.ShareManager.IsUnLock(UnLockKind.WaveHand))
		{
			return true;
		}

		if(kind == AnimationKind.LeftFootMotion || kind == AnimationKind.RightFootMotion)
		{
			if(GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapFoot))
			{
				return true;
			}
		}
		if(kind == AnimationKind.TripeMotion && GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapTripe))
		{
			return true;
		}

		return false;
	}

	void Update () {
	}

	/// <summary>
	/// Converts the mouse position into world space through Camera.main and drops z; Camera.main is
	/// null without a camera tagged MainCamera.
	/// </summary>
	public static Vector2 MousePosition()
	{

		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		return new Vector2(point.x, point.y);
	}
    
}
