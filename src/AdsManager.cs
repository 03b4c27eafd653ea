using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video; a player who watches it to the end is revived.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public string placementId = "rewardedVideo";

    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GameObject.Find("_GameController").GetComponent<GameController>().RevivePlayer();
        }
        else
        {
            // Skipped or failed: the death screen stays.
            Debug.Log("Rewarded video " + result);
        }
    }
}
