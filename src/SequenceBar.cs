/*
 * Statically exposed wrapper that passes combo-count reads and writes straight to its NumberBar;
 * Main is null before Awake and after OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceBar : MonoBehaviour 
{
	public NumberBar number;

	private static SequenceBar _main = null;
	public static SequenceBar Main {
		get{
			return _main;
		}
	}

	void Awake ()
	{
		_main = this;
	}

	void OnDestroy()
	{
		_main = null;
	}
	public int Value()
	{
		return number.Value();
	}
	public void Value(int value)
	{
		number.Value(value);
	}
}
