using UnityEngine;


public interface TouchDelegate {

	bool OnTouchBegin(Vector2 touchPoint);

	void OnTouchMove(Vector2 touchPoint);

	void OnTouchEnd(Vector2 touchPoint);
}

public interface ButtonListener {

	void OnTouchDown(Button button, Vector2 touchPoin);

	void OnTouchUp(Button button, Vector2 touchPoin);
}

/// <summary>
/// Values follow declaration order, Background = 0 through SettingUI = 4.
/// </summary>
public enum TouchLayer
{
	Background, Character, Net, MainUI, SettingUI
}
