using UnityEngine;

/// <summary>
/// The texts of the TextKeys: Chinese where the system language is Chinese, else English.
/// </summary>
public class LanguageManager : MonoBehaviour
{
	private static readonly string[] _english = {
		"Background opacity", "Platform opacity", "Monster opacity", "Custom background", "Unlock all"
	};
	private static readonly string[] _chinese = {
		"背景透明度", "平台透明度", "怪物透明度", "自定义背景", "全部解锁"
	};

	private static LanguageManager _manager = null;
	public static LanguageManager ShareManager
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

	public string getText(TextKey key)
	{
		if (Application.systemLanguage == SystemLanguage.Chinese)
		{
			return _chinese[(int)key];
		}
		return _english[(int)key];
	}
}
