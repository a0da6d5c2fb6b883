using UnityEngine;

/// <summary>
/// A Button of the unlock panel that shows a lock while its kind is locked.
/// </summary>
public class LockButton : Button
{
	public GameObject lockObject;

	private bool _isLock;

	public void Show(bool isLock)
	{
		_isLock = isLock;
		lockObject.SetActive(isLock);
	}

	public bool isLock()
	{
		return _isLock;
	}
}
