/*
 * Runs a yellow bird character through taps and a clap rhythm game. A single tap while idle makes
 * it shout, a double tap within 0.3 s starts a dance if it is unlocked, and a tap while dancing
 * stops it. During the dance, OnClapClick scores each clap by how close it falls to the beat
 * measured from _clapTime. The combo feeds SequenceBar, MaxComboManager, ScoreManager and
 * milestone rewards. The beat length is 60 divided by ClapBar's value, and it also sets the
 * animator speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class YellowBird : MonoBehaviour , TouchDelegate 
{
	public enum YellowBirdState
	{
		Idle,
		Shout,
		Dance,
	}	
	
	public TouchLayer layer;
	public int intLayerOrder;
	public GameObject lockHelpText;
	public GameObject starObject;
	public GameObject happyNewYearObject;
	/// <summary>
	/// Member names are passed to the animator as state names through ToString, so renaming one
	/// needs the matching animator state renamed too.
	/// </summary>
	public enum YellowBirdAnimation
	{
		Idle,
		Dance,
		Shout,
	}
	private static YellowBird _main = null;
	public static YellowBird Main
	{
		get{
			return _main;
		}
	}
	public bool IsDancing()
	{
		if(_state == YellowBirdState.Dance)
		{
			return true;
		}
		return false;
	}
	[SerializeField]
	private float _danceAnimationLength = 0.7f;
	private ClapType _clapType = ClapType.None;
	
	private Animator _animator;
	private CircleCollider2D _touchCollider2D;
	private YellowBirdState _state;
	private int _clickCount;
	private IEnumerator _detectTouchEnumerator;
	private IEnumerator _detectUnClickEnumerator;
	private float _lastUserClapTime;
	private float _perTime;
	private float _clapTime;
	private int _combo;
	void Awake ()
	{
		_main = this;
		_animator = GetComponent<Animator>();
		_touchCollider2D = GetComponent<CircleCollider2D>();
	}
	// Use this for initialization
	void Start () 
	{
		TouchEventManager.ShareManager.AddTouchDelegate(layer, intLayerOrder, this);
	}

	void OnDestroy()
	{
		_main = null;
		TouchEventManager.RemoveTouchDelegateIfCan(this);		
	}

	/// <summary>
	/// With ClapBar at 120, _perTime is 60/120 = 0.5 s and speed is 0.7/0.5 = 1.4, so the 0.7 s
	/// dance clip spans one beat; ClapBar's value must be nonzero.
	/// </summary>
	public void StartDance()
	{
		_clapType = ClapType.Click;
		_perTime = 60.0f / ClapBar.Main.Value();
		_animator.speed = _danceAnimationLength/_perTime;			
		_state = YellowBirdState.Dance;
		_animator.Play(YellowBirdAnimation.Dance.ToString(), 0, 0.0f);
	}

	public void OnClapClick()
	{
		float clickDelayTime = GameDataManager.ShareManager.ClickDelayTime;
		if(_state != YellowBirdState.Dance)
		{
			return;
		}
		if(_clapType == ClapType.None)
		{
			_clapType = ClapType.Click;
			_combo = 0;
			_lastUserClapTime = Time.time - clickDelayTime;
		}
		if(_clapType != ClapType.Click)
		{
			return;
		}
		// The offset from the last _onDanceStart is folded into one beat and then measured to the
		// nearer beat: with _perTime 0.5, a clap 1.05 s later gives 0.05 and percent 0.1, a hit;
		// 1.2 s gives 0.2, percent 0.4, which resets the combo.
		float shouldClapTime = Time.time - clickDelayTime;
		float delay_time = Mathf.Abs(_clapTime - shouldClapTime);
		delay_time = delay_time % _perTime;
		delay_time = delay_time > _perTime / 2.0f ? _perTime - delay_time : delay_time;
		float percent = delay_time / _perTime;
		Debug.Log(percent);
		// Both bands under 0.25 score the same way; anything wider breaks the combo.
		if(percent < 0.15f)
		{
			_combo ++;
			ScoreManager.ShareManager.AddScore();
		}
		else if(percent < 0.25f)
		{
			_combo ++;
			ScoreManager.ShareManager.AddScore();
		}
		else
		{
			_combo = 0;
		}
		// Rewards fire at exactly 10, 30 and 50, then at every multiple of 20 from 60, so 40 and
		// 70 give nothing.
		if(_combo == 10)
		{
			Instantiate(starObject, Vector3.zero, Quaternion.identity);
			SimpleAudioManager.ShareManager.PlayOneShot("happy1", false, 1.0f);
		}
		else if(_combo == 30)
		{
			Instantiate(starObject, Vector3.zero, Quaternion.identity);
			ShowGiftBar.Main.AddGift();
			SimpleAudioManager.ShareManager.PlayOneShot("happy2", false, 1.0f);
		}
		else if(_combo == 50)
		{
			Instantiate(starObject, Vector3.zero, Quaternion.identity);
			Instantiate(happyNewYearObject, Vector3.zero, Quaternion.identity);
			SimpleAudioManager.ShareManager.PlayOneShot("happy3", false, 1.0f);
			SimpleAudioManager.ShareManager.PlayOneShot("bianpaoyear", false, 1.0f);
		}
		else if(_combo >= 60 && _combo % 20 == 0)
		{
			Instantiate(starObject, Vector3.zero, Quaternion.identity);
			ShowGiftBar.Main.AddGift();
			SimpleAudioManager.ShareManager.PlayOneShot("happy2", false, 1.0f);
		}
		SequenceBar.Main.Value(_combo);
		MaxComboManager.ShareManager.UpdateMax(_combo);
		_lastUserClapTime = shouldClapTime;
		resetDetectClick();
	}
	/// <summary>
	/// Restarts the 1.5-beat timeout after each scored clap; at 0.5 s per beat, the combo resets
	/// after 0.75 s with no clap.
	/// </summary>
	void resetDetectClick()
	{
		if(_detectUnClickEnumerator != null)
		{
			StopCoroutine(_detectUnClickEnumerator);
			_detectUnClickEnumerator = null;
		}
		_detectUnClickEnumerator = _detectUnClick();
		StartCoroutine(_detectUnClickEnumerator);
	}
	IEnumerator _detectUnClick()
	{
		yield return new WaitForSeconds(1.5f * _perTime);
		_combo = 0;
		SequenceBar.Main.Value(_combo);
	}
	void _onDanceStart()
	{
		CharacterManager.ShareManager.PlayClapSound();
		_clapTime = Time.time;
	}
	void _onClapPoint()
	{
	}
	/// <summary>
	/// Re-reads ClapBar, so a tempo change takes effect only when this runs, not immediately.
	/// </summary>
	void _onDanceEnd()
	{
		_perTime = 60.0f / ClapBar.Main.Value();
		_animator.speed = _danceAnimationLength/_perTime;			

	}
	public YellowBirdState State()
	{
		return _state;
	}
	public bool StopDance()
	{
		bool isPlaying = false;
		if(_state == YellowBirdState.Dance)
		{
			isPlaying = true;
			_animator.speed = 1.0f;
			_state = YellowBirdState.Idle;
			_animator.Play(YellowBirdAnimation.Idle.ToString(), 0, 0.0f);
		}
		_clapType = ClapType.None;		
		return isPlaying;
	}
	public void StartShout()
	{
		_animator.speed = 1.0f;
		_state = YellowBirdState.Shout;
		_animator.Play(YellowBirdAnimation.Shout.ToString(), 0, 0.0f);
		SimpleAudioManager.ShareManager.PlayOneShotWithoutCache("yellowBirdShout",
		                                                        false,
		                                                        1.0f);

	}
	void _endShout()
	{
		_animator.speed = 1.0f;
		_state = YellowBirdState.Idle;
	}
	void _click()
	{
		_clickCount ++;
		if(_clickCount == 1)
		{
			StartCoroutine(_detectClick());
		}
	}

	void _oneClick()
	{
		StartShout();
	}

	void _doubleClick()
	{
		if(_isUnLock())
		{			
			StartDance();
		}
		else
		{
			Instantiate(this.lockHelpText);
		}
	}

	bool _isUnLock()
	{
		return GameDataManager.ShareManager.IsUnLock(UnLockKind.YellowBird);
	}
	/// <summary>
	/// Counts taps for 0.3 s after the first one: a second tap inside the window calls _doubleClick
	/// and ends the wait early, and a lone tap makes the bird shout; the count returns to zero
	/// afterward.
	/// </summary>
	IEnumerator _detectClick()
	{
		float detectTime = 0.3f;
		while(enabled)
		{
			yield return null;
			detectTime -= Time.deltaTime;
			if(detectTime < 0.0f)
			{
				break;
			}
			if(_clickCount == 2)
			{
				_doubleClick();
				break;
			}
		}
		if(_clickCount == 1)
		{
			_oneClick();
		}
		_clickCount = 0;
		_detectTouchEnumerator = null;
	}
	/// <summary>
	/// Declines the touch while the top-right UI is tapping or the character is busy; a touch
	/// inside the collider is always claimed, even during a shout, when nothing else happens.
	/// </summary>
	public bool OnTouchBegin(Vector2 touchPoint)
	{
		if(TopRightManager.ShareManager.IsTapClicking())
		{
			return false;
		}
		if(CharacterManager.ShareManager.IsDoubleClickPlaying() ||
		   CharacterManager.ShareManager.animationRunType() == AnimationRunType.Dance)
		{
			return false;
		}
		
		if(_touchCollider2D.OverlapPoint(touchPoint))
		{
			if(_state == YellowBirdState.Idle)
			{
				_click();
			}
			else if(_state == YellowBirdState.Dance)
			{
				StopDance();
			}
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
}
