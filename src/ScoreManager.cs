/*
 * Holds the player's score in a NumberBar and saves it to GameDataManager on each increment;
 * ShareManager is this instance between Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour 
{
	private static ScoreManager _manager = null;
	public static ScoreManager ShareManager{
		get{
			return _manager;
		}
	}
	
	public NumberBar number;

	void Awake()
	{		
		_manager = this;
	}
	void OnDestroy()
	{
		_manager = null;
	}
	// Use this for initialization
	void Start () {
		StartCoroutine(_setStart());
	}

	IEnumerator _setStart()
	{
		// Waits one frame, so the stored score is read only after the scene's Start calls have
		// run.
		yield return null;
		int score = GameDataManager.ShareManager.Score();
		number.Value(score);
	}
	public void AddScore()
	{
		int cur_value = number.Value();
		cur_value ++;
		GameDataManager.ShareManager.UpdateScore(cur_value);
		number.Value(cur_value);		
	}
	public int score()
	{
		return number.Value();
	}
}
