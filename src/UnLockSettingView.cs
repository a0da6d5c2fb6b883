/*
 * Settings panel that shows which features are still locked and has three sliders that adjust
 * background, platform and character transparency live. Start loads lock states and saved alpha
 * values from GameDataManager, wires the slider callbacks and registers with TouchEventManager;
 * OnDestroy unregisters. While a slider is dragged, the listed objects and the top-right UI are
 * hidden and the panel background fades out. On release they return, with the top-right UI coming
 * back half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnLockSettingView : MonoBehaviour , TouchDelegate  {
	public TouchLayer layer;
	public int inLayerOrder;
	public LockButton waveHandButton;
	public LockButton clapHandButton;
	public LockButton clapTripeButton;
	public LockButton clapFootButton;
	public LockButton clapEarButton;
	public LockButton yellowBirdButton;
	public LockButton unLockAllButton;
	public GameObject lockHelpView;
	public SpriteRenderer background;
	public SettingAlphaSlider backgroundSlider;
	public SettingAlphaSlider characterSlider;
	public SettingAlphaSlider platformSlider;
	public GameObject[] hideGameObjects;

	private static UnLockSettingView _main = null;
	public static UnLockSettingView Main {
		get{
			return _main;
		}
	}

	/// <summary>
	/// The touch area tested in OnTouchBegin is taken from this object in Awake, so a BoxCollider2D
	/// must be attached.
	/// </summary>
	private BoxCollider2D _touchCollider2D;

	/// <summary>
	/// Holds the running fade so that a drag start or end can stop it before starting the opposite
	/// fade.
	/// </summary>
	private IEnumerator _fadeEnumerator;
	private IEnumerator _showEnumerator;
	void Awake ()
	{
		_main = this;
		_touchCollider2D = GetComponent<BoxCollider2D>();
		waveHandButton.onClick = OnClick;
		clapHandButton.onClick = OnClick;
		clapTripeButton.onClick = OnClick;
		clapFootButton.onClick = OnClick;
		clapEarButton.onClick = OnClick;
		yellowBirdButton.onClick = OnClick;
		unLockAllButton.onClick = OnClick;	
		if(Application.platform == RuntimePlatform.Android)
		{
			unLockAllButton.gameObject.SetActive(false);		
		}

	}

	/// <summary>
	/// Every lock button shares this handler, so the cast holds only while LockButtons alone are
	/// wired here; a locked button spawns lockHelpView at the origin, and an unlocked one does
	/// nothing.
	/// </summary>
	void OnClick(Button button, Vector2 touchPoint)
	{
		LockButton lockButton = (LockButton)button;
		if(lockButton.isLock())
		{
			Instantiate(lockHelpView, Vector3.zero, Quaternion.identity);
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Each button gets Show(true) while its kind is still locked and Show(false) once it is
		// unlocked; UpdateLockState repeats this later.
		waveHandButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.WaveHand));
		clapHandButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapHand));
		clapTripeButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapTripe));
		clapFootButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapFoot));
		clapEarButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapEar));
		yellowBirdButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.YellowBird));
		unLockAllButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.UnLockAll));

		backgroundSlider.Value(GameDataManager.ShareManager.BackgroundAlpha());
		platformSlider.Value(GameDataManager.ShareManager.PlatformAlpha());
		characterSlider.Value(GameDataManager.ShareManager.CharacterAlpha());
		backgroundSlider.onChanging = _onChangingBackground;
		platformSlider.onChanging = _onChangingPlatform;
		characterSlider.onChanging = _onChangingCharacter;
		backgroundSlider.onChangeStart = _onChangeStart;
		platformSlider.onChangeStart = _onChangeStart;
		characterSlider.onChangeStart = _onChangeStart;
		backgroundSlider.onChangeEnd = _onChangeEnd;
		platformSlider.onChangeEnd = _onChangeEnd;
		characterSlider.onChangeEnd = _onChangeEnd;

		TouchEventManager.ShareManager.AddTouchDelegate(layer, inLayerOrder, this);
	}

	public void UpdateLockState()
	{
		waveHandButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.WaveHand));
		clapHandButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapHand));
		clapTripeButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapTripe));
		clapFootButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapFoot));
		clapEarButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.ClapEar));
		yellowBirdButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.YellowBird));
		unLockAllButton.Show(!GameDataManager.ShareManager.IsUnLock(UnLockKind.UnLockAll));
	}

	void OnDestroy()
	{
		_main = null;
		TouchEventManager.RemoveTouchDelegateIfCan(this);
	}

	private void _onChangeStart(SliderBar bar, float value)
	{
		foreach(GameObject g in hideGameObjects)
		{
			g.gameObject.SetActive(false);
		}
		TopRightManager.ShareManager.gameObject.SetActive(false);
		// A show still pending from the last drag's end would bring the top-right UI back mid-drag.
		if(_showEnumerator != null)
		{
			StopCoroutine(_showEnumerator);
		}
		// Stopping the current fade first keeps two fades from writing the background alpha in the
		// same frame.
		if(_fadeEnumerator != null)
		{
			StopCoroutine(_fadeEnumerator);
		}
		_fadeEnumerator = _fadeOut();
		StartCoroutine(_fadeEnumerator);
	}

	/// <summary>
	/// Hidden objects come back at once, but the top-right UI waits half a second through
	/// _showEnumerator, which a new drag start cancels.
	/// </summary>
	private void _onChangeEnd(SliderBar bar, float value)
	{
		foreach(GameObject g in hideGameObjects)
		{
			g.gameObject.SetActive(true);
		}
		_showEnumerator = _showHideGameObjects();
		StartCoroutine(_showEnumerator);
		if(_fadeEnumerator != null)
		{
			StopCoroutine(_fadeEnumerator);
		}
		_fadeEnumerator = _fadeIn();
		StartCoroutine(_fadeEnumerator);
	}

	private IEnumerator _showHideGameObjects()
	{
		yield return new WaitForSeconds(0.5f);
		TopRightManager.ShareManager.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each onChanging handler passes the slider value straight to its manager, so alpha updates
	/// during the drag.
	/// </summary>
	private void _onChangingBackground(SliderBar bar, float value)
	{
		BackGroundManager.Manager.SetBackgroundAlpha(value);
	}

	private void _onChangingCharacter(SliderBar bar, float value)
	{
		CharacterManager.ShareManager.SetAlpha(value);
	}

	private void _onChangingPlatform(SliderBar bar, float value)
	{
		BackGroundManager.Manager.SetPlatformAlpha(value);
	}

	/// <summary>
	/// Moves background alpha from 1 to 0 over 0.2 s; after 0.05 s, for example, alpha is 1 -
	/// 0.05/0.2 = 0.75.
	/// </summary>
	private IEnumerator _fadeOut()
	{
		float fadeTime = 0.2f;
		float runTime = 0.0f;
		Color c = background.color;
		c.a = 1.0f;
		while(enabled)
		{
			runTime += Time.deltaTime;
			if(runTime > fadeTime )
			{
				break;
			}
			c.a = 1.0f - runTime/fadeTime;
			background.color = c;
			yield return null;
		}		
		// The loop breaks once runTime passes fadeTime without writing the last step, so the final
		// alpha is set here.
		c.a = 0.0f;
		background.color = c;
		_fadeEnumerator = null;
	}

	private IEnumerator _fadeIn()
	{
		float fadeTime = 0.2f;
		float runTime = 0.0f;
		Color c = background.color;
		// This 1.0 is overwritten on the first pass, so the fade-in starts near 0.
		c.a = 1.0f;
		while(enabled)
		{
			runTime += Time.deltaTime;
			if(runTime > fadeTime )
			{
				break;
			}
			c.a = 0.0f + runTime/fadeTime;
			background.color = c;
			yield return null;
		}		
		c.a = 1.0f;
		background.color = c;
		_fadeEnumerator = null;
	}

	public bool OnTouchBegin(Vector2 touchPoint)
	{
		if(_touchCollider2D.OverlapPoint(touchPoint))
		{				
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
