using UnityEngine;

/// <summary>
/// Fills the TextMesh once in Start with the localized text for key; it does not refresh later.
/// </summary>
public class TextController : MonoBehaviour
{
    public TextKey key;
	private TextMesh _textMesh;
	// Use this for initialization
	void Awake()
	{
		_textMesh = GetComponent<TextMesh>();
	}
	
	void Start () 
	{
		_textMesh.text = LanguageManager.ShareManager.getText(key);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
