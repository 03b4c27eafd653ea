using System;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Shows the Play Games achievements and leaderboards, signing the user in first when needed.
/// </summary>
public class ServicesManager : MonoBehaviour
{
    public void ShowAchievementsUI()
    {
        SignedIn(() => PlayGamesPlatform.Instance.ShowAchievementsUI());
    }

    public void ShowLeaderboardUI()
    {
        SignedIn(() => PlayGamesPlatform.Instance.ShowLeaderboardUI());
    }

    private void SignedIn(Action show)
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            show();
        }
        else
        {
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    show();
                }
            });
        }
    }
}
