using UnityEngine;

/// <summary>
/// Shows the tempo in claps a minute. Main is null once the instance is destroyed.
/// </summary>
public class ClapBar : MonoBehaviour
{
	public NumberBar number;

	private static ClapBar _main = null;
	public static ClapBar Main {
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
