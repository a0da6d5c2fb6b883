using UnityEngine;
using System.Collections;

/// <summary>
/// The microphone: claps heard while clapping by hand, and the 5-second voice record.
/// </summary>
public class RecordManager : MonoBehaviour
{
	public int frequency = 16000;
	/// <summary>
	/// A clap is a sample louder than clapThreshold after at least clapGap seconds without one, so
	/// the ring of a clap, or a second peak too close to it, is not counted again.
	/// </summary>
	public float clapThreshold = 0.3f;
	public float clapGap = 0.2f;

	private static RecordManager _manager = null;
	public static RecordManager ShareManager
	{
		get
		{
			return _manager;
		}
	}

	private AudioClip _clapClip;
	private bool _isClapDetecting = false;
	private bool _isWaitFirstClap = false;
	private int _readPosition;
	private int _samplesSinceLoud;

	private AudioClip _recordingClip;
	private AudioClip _recordedClip;
	private IEnumerator _recordEnumerator;

	void Awake()
	{
		_manager = this;
	}

	void OnDestroy()
	{
		_manager = null;
	}

	public bool IsUserStartClapDetecting()
	{
		return _isWaitFirstClap;
	}

	public void StartUserStartClapDetect()
	{
		_clapClip = Microphone.Start(null, true, 1, frequency);
		_readPosition = 0;
		_samplesSinceLoud = int.MaxValue;
		_isClapDetecting = true;
		_isWaitFirstClap = true;
	}

	public void StopUserClapDetect()
	{
		if (_isClapDetecting)
		{
			Microphone.End(null);
		}
		_isClapDetecting = false;
		_isWaitFirstClap = false;
	}

	void Update()
	{
		if (!_isClapDetecting)
		{
			return;
		}
		int position = Microphone.GetPosition(null);
		int count = (position - _readPosition + _clapClip.samples) % _clapClip.samples;
		float[] samples = new float[count];
		_clapClip.GetData(samples, _readPosition);
		_readPosition = position;
		foreach (float sample in samples)
		{
			if (Mathf.Abs(sample) < clapThreshold)
			{
				if (_samplesSinceLoud < int.MaxValue)
				{
					_samplesSinceLoud++;
				}
				continue;
			}
			bool isOnset = _samplesSinceLoud > clapGap * frequency;
			_samplesSinceLoud = 0;
			if (isOnset)
			{
				_onClap();
			}
		}
	}

	/// <summary>
	/// The first clap starts the dance; each later one is scored against the beat.
	/// </summary>
	void _onClap()
	{
		if (_isWaitFirstClap)
		{
			_isWaitFirstClap = false;
			CharacterManager.ShareManager.StartHandClapDance();
		}
		else
		{
			CharacterManager.ShareManager.OnClapHand();
		}
	}

	public void StartFiveSecRecord()
	{
		_recordingClip = Microphone.Start(null, false, 5, frequency);
		RecordingPrompt.Main.ShowRecording();
		_recordEnumerator = _recordFiveSec();
		StartCoroutine(_recordEnumerator);
	}

	IEnumerator _recordFiveSec()
	{
		yield return new WaitForSeconds(5.0f);
		_endRecord();
		CharacterManager.ShareManager.ShowStopListenAnimation();
		RecordingPrompt.Main.ShowNormal();
	}

	public void StopFiveSecRecordIfCan()
	{
		if (_recordingClip == null)
		{
			return;
		}
		StopCoroutine(_recordEnumerator);
		_endRecord();
	}

	void _endRecord()
	{
		Microphone.End(null);
		_recordedClip = _recordingClip;
		_recordingClip = null;
		_recordEnumerator = null;
	}

	/// <summary>
	/// The last record kept, or null when nothing was recorded.
	/// </summary>
	public AudioClip RecordedClip()
	{
		return _recordedClip;
	}
}
