/*
 * Shows a countdown until credits refill and, once it runs out, shows the credit count and enables
 * the active button. Start caches Text components found by object name, fills the localized
 * labels, and shifts the "Wait" object sideways by a localized offset. Update rewrites the
 * countdown only when the formatted time changes. Once the time is negative, it adds the
 * configured increment if credits are zero or fewer, calls Colapse and stops looping. Colapse is
 * public, so other code can also trigger it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfCreditsTimer : MonoBehaviour
{
    private Text timeCounterText;
    private Text creditsText;
    private Text timerToCreditsLocText;
    private bool colapse;
    private bool loop = true;
    private Transform hemeraIn;
    private Transform rewardButton;

    void Start()
    {
        timeCounterText = GetComponent<Text>();
        creditsText = GameObject.Find("CreditText").GetComponent<Text>();
        creditsText.text = GameData.GetCredits().ToString();
        hemeraIn = GameObject.Find("HemeraInactiva").transform;
        rewardButton = GameObject.Find("RewardButton").transform;
        Text rewardButtonText = GameObject.Find("RewardButtonText").GetComponent<Text>();
        rewardButtonText.text = LocalizedAdsDic.GetAdsLocalizedMock(Application.systemLanguage.ToString())[1];
        // Localized Text calls
        timerToCreditsLocText = GameObject.Find("TimerToCreditsLText").GetComponent<Text>();
        timerToCreditsLocText.text = LocalizedAdsDic.GetAdsLocalizedMock(Application.systemLanguage.ToString())[0];
        // Entry 2 of the localized array is parsed as a whole number of world units, and int.Parse
        // throws if it is not numeric. For example, "3" moves Wait 3 units to the right.
        Vector3 adjustCompletedTextGlobally = int.Parse(LocalizedAdsDic.GetAdsLocalizedMock(Application.systemLanguage.ToString())[2]) * Vector3.right;
        GameObject.Find("Wait").transform.position = GameObject.Find("Wait").transform.position + adjustCompletedTextGlobally;
    }

    void Update()
    {
        // Only Colapse sets colapse. This check sits before the loop test, so hemeraIn keeps
        // rising 50 units every frame after the countdown stops.
        if (colapse)
            hemeraIn.position += Vector3.up * 50;
        if (!loop)
            return;
        int timeLeft = GameData.GetTimeUntilCredits();
        string timeLeftText = Utils.FormatTime(timeLeft);
        // Comparing the formatted text skips the credit checks on frames where the shown value
        // would not change.
        if (!timeCounterText.text.Equals(timeLeftText))
        {
            int credits = GameData.GetCredits();
            // Credits are topped up only when they are empty. If some remain, the timer still
            // collapses without adding any.
            if (timeLeft < 0 && credits <= 0)
            {
                credits = GameData.GetCredits() + GameData.GetConfCreditsIncrement();
                GameData.SetCredits(credits);
            }
            if (timeLeft < 0) {
                creditsText.text = credits.ToString();
                Colapse();
                // Nothing in this class sets loop back to true, so the countdown stops for good.
                loop = false;
                return;
            }
            timeCounterText.text = timeLeftText;
        }
    }

    public void Colapse()
    {
        colapse = true;
        GameObject.Find("CreditText").GetComponent<Text>().text = GameData.GetCredits().ToString();
        GameObject.Find("TimerToCredits").GetComponent<Text>().enabled = false;
        timerToCreditsLocText.enabled = false;
        GameObject.Find("HemeraActiva").GetComponent<Image>().enabled = true;
        GameObject.Find("HemeraActiva").GetComponent<Button>().interactable = true;
    }
}
