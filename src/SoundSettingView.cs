/*
 * Runs a settings panel that swallows touches landing on its own collider and wires up its
 * buttons. Each sound-selection button stores its array index as the clap sound and plays that
 * sound. The other buttons open an about view, an external page, or the score leaderboard, and the
 * leaderboard button is hidden on Android.
 */
using UnityEngine;

public class SoundSettingView : MonoBehaviour ,TouchDelegate
{
    public Button[] selectButtons;
    public TouchLayer layer;
    public int inLayerOrder;
    private BoxCollider2D _touchCollider2D;

    public Button gameCenterButton;
    public Button aboutUsButton;
    public Button ourAppsButton;

    public GameObject aboutUsView;
	// Use this for initialization
    void Awake()
    {
        _touchCollider2D = GetComponent<BoxCollider2D>();
        foreach (Button button in selectButtons)
        {
            button.onClick = _onClickSelectButton;
        }
        gameCenterButton.onClick = _onClickGameCenterButton;
        aboutUsButton.onClick = _onClickAboutUsButton;
        ourAppsButton.onClick = _onClickOurAppsButton;
    }

    void _onClickAboutUsButton(Button button, Vector2 touchPoint)
    {
        // Each click spawns another copy of the about view at the world origin.
        Instantiate(aboutUsView, Vector3.zero, Quaternion.identity);
    }

    void _onClickOurAppsButton(Button button, Vector2 touchPoint)
    {
        Application.OpenURL("http://apps.example/OurApps/index.html");
    }
    
    void Start () 
    {
        TouchEventManager.ShareManager.AddTouchDelegate(layer, inLayerOrder, this);
        if (Application.platform == RuntimePlatform.Android)
        {
            gameCenterButton.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        TouchEventManager.RemoveTouchDelegateIfCan(this);
    }
    
    /// <summary>
    /// Returning true for any point inside the panel keeps the touch from reaching delegates
    /// ordered after it, even where no button sits.
    /// </summary>
    public bool OnTouchBegin(Vector2 touchPoint)
    {
        if (_touchCollider2D.OverlapPoint(touchPoint))
        {
            return true;
        }
        return false;
    }
    
    public void OnTouchMove(Vector2 touchPoint)
    {
    }

    public void OnTouchEnd(Vector2 touchPoint)
    {
    }
    
    void _onClickSelectButton(Button button, Vector2 touchPoint)
    {
        // The index is the button's position in selectButtons; a button not found in the array
        // yields -1.
        GameDataManager.ShareManager.setClapSound(_findIndex(button));
        CharacterManager.ShareManager.PlayClapSound();
    }

    void _onClickGameCenterButton(Button button, Vector2 touchPoint)
    {
        GameCenterManager.ShareManager.ReportScoreAndShowLeaderBoard();
    }
    
	int _findIndex(Button button)
	{
		for (int i = 0; i < selectButtons.Length; i++)
		{
			if (selectButtons[i] == button)
			{
				return i;
			}
		}
		return -1;
	}
}
