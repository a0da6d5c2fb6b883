using UnityEngine;

/// <summary>
/// The saved game data, kept in PlayerPrefs. A kind is unlocked only when it, or UnLockAll, was
/// bought; nothing here marks a kind as bought.
/// </summary>
public class GameDataManager : MonoBehaviour
{
	/// <summary>
	/// Input delays in seconds, taken from the time of a tap or of a heard clap before it is scored.
	/// </summary>
	public float ClickDelayTime = 0.0f;
	public float SoundDelayTime = 0.0f;

	private static GameDataManager _manager = null;
	public static GameDataManager ShareManager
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

	public int Score()
	{
		return PlayerPrefs.GetInt("Score", 0);
	}

	public void UpdateScore(int score)
	{
		PlayerPrefs.SetInt("Score", score);
	}

	public int GiftCount()
	{
		return PlayerPrefs.GetInt("GiftCount", 0);
	}

	public void SetGiftCount(int count)
	{
		PlayerPrefs.SetInt("GiftCount", count);
	}

	public int clapSoundIndex()
	{
		return PlayerPrefs.GetInt("ClapSound", 0);
	}

	public void setClapSound(int index)
	{
		PlayerPrefs.SetInt("ClapSound", index);
	}

	public float BackgroundAlpha()
	{
		return PlayerPrefs.GetFloat("BackgroundAlpha", 1.0f);
	}

	public void SetBackgroundAlpha(float a)
	{
		PlayerPrefs.SetFloat("BackgroundAlpha", a);
	}

	public float PlatformAlpha()
	{
		return PlayerPrefs.GetFloat("PlatformAlpha", 1.0f);
	}

	public void SetPlatformAlpha(float a)
	{
		PlayerPrefs.SetFloat("PlatformAlpha", a);
	}

	public float CharacterAlpha()
	{
		return PlayerPrefs.GetFloat("CharacterAlpha", 1.0f);
	}

	public void SetCharacterAlpha(float a)
	{
		PlayerPrefs.SetFloat("CharacterAlpha", a);
	}

	public bool IsUnLock(UnLockKind kind)
	{
		return PlayerPrefs.GetInt("Bought" + kind.ToString(), 0) == 1
			|| PlayerPrefs.GetInt("Bought" + UnLockKind.UnLockAll.ToString(), 0) == 1;
	}
}
