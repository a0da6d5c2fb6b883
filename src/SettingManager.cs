/*
 * Fades the settings background sprite from opaque white to fully transparent over 5.5 seconds
 * once the object starts. It publishes the live instance through a static accessor that is set in
 * Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class SettingManager : MonoBehaviour
{
    public SpriteRenderer settingBg;

    public LockButton waveHandButton;
    public LockButton clapHandButton;
    public LockButton clapTripeButton;
    public LockButton clapFootButton;
    public LockButton clapEarButton;
    public LockButton yellowBirdButton;
    public LockButton unLockAllButton;

    private static SettingManager _manager = null;
    public static SettingManager ShareManager
    {
        get
        {
            return _manager;
        }
    }

    void Awake()
    {
        _manager = this;
    }

    void OnDestroy()
    {
        _manager = null;
    }

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(_fadeOut());
	}

    IEnumerator _fadeOut()
    {
        float fadeTime = 5.5f;
        float runTime = 0;
        Color c = Color.white;
        while (enabled)
        {
            runTime += Time.deltaTime;
            if (runTime > fadeTime)
            {
                break;
            }
            // Alpha falls linearly with elapsed time: at 2.75 of 5.5 seconds it is 1 - 0.5 = 0.5.
            c.a = 1 - runTime / fadeTime;
            settingBg.color = c;
            yield return null;
        }
        // The last frame of the loop leaves alpha just above zero, so the end state is set to
        // fully transparent here.
        settingBg.color = Color.clear;
    }

    IEnumerator _fadeIn()
    {
        float fadeTime = 5.5f;
        float runTime = 0;
        Color c = Color.white;
        while (enabled)
        {
            runTime += Time.deltaTime;
            if (runTime > fadeTime)
            {
                break;
            }
            // Runs the same timing in reverse: alpha rises from 0 toward 1 and finishes as opaque
            // white.
            c.a = runTime / fadeTime;
            settingBg.color = c;
            yield return null;
        }
        settingBg.color = Color.white;
    }
}
