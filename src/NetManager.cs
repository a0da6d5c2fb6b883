using UnityEngine;

/// <summary>
/// The net: the spider's place on it, from minClap at its start to maxClap at its end, is the
/// tempo shown by ClapBar.
/// </summary>
public class NetManager : MonoBehaviour
{
	public SpiderSliderBar spider;
	public int minClap = 40;
	public int maxClap = 200;

	private static NetManager _manager = null;
	public static NetManager ShareManager
	{
		get
		{
			return _manager;
		}
	}

	void Awake()
	{
		_manager = this;
		spider.onChangeStart = _onSpiderMove;
		spider.onChanging = _onSpiderMove;
	}

	void OnDestroy()
	{
		_manager = null;
	}

	void Start()
	{
		_onSpiderMove(spider, spider.Value());
	}

	/// <summary>
	/// Sets the tempo and moves the spider to its place; a tempo off the net puts it at the nearer end.
	/// </summary>
	public void SpiderMoveTo(int clap)
	{
		ClapBar.Main.Value(clap);
		spider.Value(Mathf.Clamp01((float)(clap - minClap) / (maxClap - minClap)));
	}

	void _onSpiderMove(SliderBar bar, float value)
	{
		ClapBar.Main.Value(Mathf.RoundToInt(minClap + value * (maxClap - minClap)));
	}
}
