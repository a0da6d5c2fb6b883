/*
 * Shows the Chinese sprite when the system language is Chinese and the English sprite for every
 * other language, choosing once in Start.
 */
using UnityEngine;

public class SpriteLanguageAdapt : MonoBehaviour
{
	public Sprite En_Sprite;
	public Sprite Cn_Sprite;
	private SpriteRenderer _renderer;
	// Use this for initialization
	void Awake () 
	{
		_renderer = GetComponent<SpriteRenderer>();
	}
	
	void Start () 
	{
		if (Application.systemLanguage == SystemLanguage.Chinese)
		{
			_renderer.sprite = Cn_Sprite;
		}
		else
		{
			_renderer.sprite = En_Sprite;
		}
	}
}
