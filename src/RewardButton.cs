/*
 * Offers a rewarded video when the player has no credits and grants the configured credit
 * increment after a finished view. ShowRewardedAd hides the popup if credits remain. Otherwise it
 * shows the ad when it is ready, and HandleShowResult receives the outcome. A finished view adds
 * credits, asks TimerToCredits to run Colapse and sets addSeen. That flag makes Update count down
 * 60 frames before hiding the popup and resetting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RewardButton : MonoBehaviour
{
    bool addSeen = false;
    int counter = 60;

    public void ShowRewardedAd()
    {
        if (GameData.GetCredits() > 0) {
            VisualUtils.CreditsPopupHide();
            return;
        }

        // If the ad is not ready, nothing happens and no analytics start is recorded.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            AnalyticsUtils.AddStarted();
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameData.SetCredits(GameData.GetCredits() + GameData.GetConfCreditsIncrement());
                // DontRequireReceiver stops the message from raising an error when nothing on
                // TimerToCredits has a Colapse method.
                GameObject.Find("TimerToCredits").SendMessage("Colapse", SendMessageOptions.DontRequireReceiver);
                AnalyticsUtils.AddFinished();
                addSeen = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void Close() {
        VisualUtils.CreditsPopupHide();
    }

    void Update()
    {
        // Once counter hits zero this hides the popup and rearms for the next video.
        if (counter == 0) {
            VisualUtils.CreditsPopupHide();
            counter = 60;
            addSeen = false;
            return;
        }
        if (addSeen) {
            // The delay is counted in frames, so at 60 frames per second the popup stays up about
            // one second.
            counter--;
        }
    }

}
