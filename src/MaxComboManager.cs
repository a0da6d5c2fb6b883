/*
 * Keeps the highest combo in its NumberBar. UpdateMax raises the shown value only when combo
 * exceeds it; an equal or lower combo changes nothing.
 */
using UnityEngine;

/// <summary>
/// Shows the highest combo so far.
/// </summary>
public class MaxComboManager : MonoBehaviour
{
	public NumberBar number;

	private static MaxComboManager _manager = null;
	public static MaxComboManager ShareManager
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

	public void UpdateMax(int combo)
	{
		if (combo > number.Value())
		{
			number.Value(combo);
		}
	}
}
