/*
 * Signs the local user in at Start and, when asked, reports ScoreManager's current score under
 * leaderboardID; both results are only logged. ReportScoreAndShowLeaderBoard opens the board right
 * after sending the report, without waiting for its result.
 */
using UnityEngine;

/// <summary>
/// Sends the score to the leaderboard through the engine's Social API.
/// </summary>
public class GameCenterManager : MonoBehaviour
{
	public string leaderboardID = "score";

	private static GameCenterManager _manager = null;
	public static GameCenterManager ShareManager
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

	void Start()
	{
		Social.localUser.Authenticate(success => Debug.Log("leaderboard sign-in: " + success));
	}

	public void ReportScore()
	{
		Social.ReportScore(ScoreManager.ShareManager.score(), leaderboardID, success => Debug.Log("score reported: " + success));
	}

	public void ReportScoreAndShowLeaderBoard()
	{
		ReportScore();
		Social.ShowLeaderboardUI();
	}
}
