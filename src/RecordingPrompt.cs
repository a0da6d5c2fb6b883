using UnityEngine;

/// <summary>
/// The prompt beside the face: its recording look while the voice is recorded, and the record's
/// playback.
/// </summary>
public class RecordingPrompt : MonoBehaviour
{
	public Sprite normalSprite;
	public Sprite recordingSprite;

	private SpriteRenderer _renderer;

	private static RecordingPrompt _main = null;
	public static RecordingPrompt Main {
		get{
			return _main;
		}
	}

	void Awake()
	{
		_main = this;
		_renderer = GetComponent<SpriteRenderer>();
	}

	void OnDestroy()
	{
		_main = null;
	}

	public void ShowNormal()
	{
		_renderer.sprite = normalSprite;
	}

	public void ShowRecording()
	{
		_renderer.sprite = recordingSprite;
	}

	public bool IsRecorded()
	{
		return RecordManager.ShareManager.RecordedClip() != null;
	}

	public void PlayFiveRecordSound()
	{
		SimpleAudioManager.ShareManager.Play(RecordManager.ShareManager.RecordedClip());
	}
}
