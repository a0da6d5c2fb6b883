/*
 * In Start, applies the saved alphas to the background and platform renderers. On each change it
 * both applies the new alpha and saves it through GameDataManager, so the next Start shows the
 * same value. Manager is set in Awake and cleared on destroy.
 */
using UnityEngine;

/// <summary>
/// The alphas of the background and the platform, saved in GameDataManager.
/// </summary>
public class BackGroundManager : MonoBehaviour
{
	public SpriteRenderer background;
	public SpriteRenderer platform;

	private static BackGroundManager _manager = null;
	public static BackGroundManager Manager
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

	void Start()
	{
		CharacterManager.setAlpha(GameDataManager.ShareManager.BackgroundAlpha(), background);
		CharacterManager.setAlpha(GameDataManager.ShareManager.PlatformAlpha(), platform);
	}

	public void SetBackgroundAlpha(float a)
	{
		CharacterManager.setAlpha(a, background);
		GameDataManager.ShareManager.SetBackgroundAlpha(a);
	}

	public void SetPlatformAlpha(float a)
	{
		CharacterManager.setAlpha(a, platform);
		GameDataManager.ShareManager.SetPlatformAlpha(a);
	}
}
