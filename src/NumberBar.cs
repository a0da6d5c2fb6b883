using UnityEngine;

/// <summary>
/// Shows a number in the TextMesh of its object.
/// </summary>
public class NumberBar : MonoBehaviour
{
	private int _value;
	private TextMesh _textMesh;

	void Awake()
	{
		_textMesh = GetComponent<TextMesh>();
	}

	public int Value()
	{
		return _value;
	}

	public void Value(int value)
	{
		_value = value;
		_textMesh.text = value.ToString();
	}
}
