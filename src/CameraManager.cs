using UnityEngine;

public class CameraManager : MonoBehaviour
{
	private static CameraManager _manager = null;
	public static CameraManager ShareManager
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

	/// <summary>
	/// The world point of the screen's top-right corner.
	/// </summary>
	public Vector2 RightTopPoint()
	{
		Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		return new Vector2(point.x, point.y);
	}
}
