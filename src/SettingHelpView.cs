/*
 * Help panel that disables TouchEventManager touch input while it exists; the back button destroys
 * its parent, and this OnDestroy then turns touch back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingHelpView : MonoBehaviour 
{
	public SimpleButton backButton;
	void Awake () {
		
	}
	void Start () {
		if(TouchEventManager.ShareManager != null)
		{
			TouchEventManager.ShareManager.SetTouchAble(false);
		}
		backButton.onClick = _onClickBack;
	}
	
	void OnDestroy () {
		if(TouchEventManager.ShareManager != null)
		{
			TouchEventManager.ShareManager.SetTouchAble(true);
		}
	}

	void _onClickBack()
	{
		Destroy(transform.parent.gameObject);
	}
}
