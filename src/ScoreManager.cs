using UnityEngine;

/// <summary>
/// The score is the floors climbed in the run; the best is kept in PlayerPrefs and posted to the
/// leaderboard at the end of each run.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public static ScoreManager instance;

	const string bestScoreKey = "BestScore";

	public int currentScore;
	public int bestScore;
	// This run beat the best.
	public bool bestScoreDone;

	public UILabel scoreLabel;
	public UILabel rankingLabel;

	void Awake()
	{
		instance = this;
		bestScore = PlayerPrefs.GetInt(bestScoreKey, 0);
	}

	void Start()
	{
		scoreLabel.text = currentScore.ToString();
	}

	public void AddFloor()
	{
		currentScore++;
		scoreLabel.text = currentScore.ToString();
		if (currentScore > bestScore)
		{
			bestScore = currentScore;
			bestScoreDone = true;
		}
	}

	public void OnFinishGame()
	{
		PlayerPrefs.SetInt(bestScoreKey, bestScore);
		SocialServices.GameManager.instance.PostRecord(currentScore);
	}

	// Signed in: the ranking may be shown.
	public void OnEnableLeaderboards()
	{
		UpdateRanking();
	}

	/// <summary>
	/// Shows the player's leaderboard position once one is known.
	/// </summary>
	public void UpdateRanking()
	{
		if (VariablesGlobales.ranking > 0)
		{
			NGUITools.SetActive(rankingLabel.gameObject, true);
			rankingLabel.text = "#" + VariablesGlobales.ranking.ToString();
		}
		else
		{
			HideRanking();
		}
	}

	public void HideRanking()
	{
		NGUITools.SetActive(rankingLabel.gameObject, false);
	}
}
