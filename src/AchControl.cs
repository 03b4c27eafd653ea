using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Reports achievements and leaderboard scores to Play Games.
/// </summary>
public class AchControl : MonoBehaviour
{
    private List<string> unlocked = new List<string>();

    /// <summary>
    /// Called every frame while the condition holds; each id is reported once.
    /// </summary>
    public void UnlockAchievement(string id)
    {
        if (!unlocked.Contains(id))
        {
            unlocked.Add(id);
            PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool success) =>
            {
                if (!success)
                {
                    unlocked.Remove(id);
                }
            });
        }
    }

    public void ReportScore(string board, long score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, board, (bool success) =>
        {
            Debug.Log("Score reported to " + board + ": " + success);
        });
    }
}
