/*
 * Shows Unity Ads videos and turns a finished rewarded video into a game bonus. ShowAd plays the
 * plain "video" placement with both reward flags cleared, while ShowVDOAd pauses the game and
 * records whether the video should add time or revive the player. Both go through ShowAdPlacement,
 * whose callback HandleShowResult reads those flags once the ad ends and calls Rewarded. Instance
 * is set in Awake, so callers need this object awake before using it.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using WordSearch;

public class UnityAdMgr : MonoBehaviour
{
    public static UnityAdMgr Instance = null;
    public Animator animator;
    bool isRewarded;
    bool isSaveMe;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        string gameId = "UNITY_ADS_GAME_ID";

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, true);
        }

    }

    public bool ShowAd()

    {

        // Read before showing: a video that starts is no longer ready.
        bool isReady = Advertisement.IsReady("video");
        if (isReady)

        {
            isRewarded = false;
            isSaveMe = false;
            ShowAdPlacement("video");
        }
        return isReady;

    }

    public bool isVDO()

    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public bool ShowVDOAd(bool isSaveMe)

    {

        bool isReady = Advertisement.IsReady("rewardedVideo");
        if (isReady)
        {
            // Pauses the game while the rewarded video plays; HandleShowResult sets the time scale
            // back to 1.
            Time.timeScale = 0;
            // Example: ShowVDOAd(false) sets isRewarded to true, so a finished video adds 30
            // seconds; ShowVDOAd(true) sets only isSaveMe, so the save-me path runs instead.
            isRewarded = !isSaveMe;
            this.isSaveMe = isSaveMe;
            ShowAdPlacement("rewardedVideo");
        }
        return isReady;
    }

    private void ShowAdPlacement(string zoneId)

    {

        // Maps an empty placement id to null before it is passed to Advertisement.Show.
        if (string.IsNullOrEmpty(zoneId))
            zoneId = null;

        var options = new ShowOptions() { resultCallback = HandleShowResult };

        Advertisement.Show(zoneId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Rewarded(isRewarded, isSaveMe);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
        isRewarded = false;
        // A skipped or failed rewarded video grants nothing, but the game must run again.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Both flags can be true in one call, which runs both branches; each branch restarts the bonus
    /// animation from its first frame.
    /// </summary>
    public void Rewarded(bool isRewarded, bool isSaveMe)
    {
        if (isRewarded)
        {
            animator.enabled = true;
            animator.Play("bonusAnim",-1, 0);
            Time.timeScale = 1;
            this.isRewarded = false;
            WordSearchController.Instance.TimeLeft += 30;
        }

        if(isSaveMe)
        {
            this.isSaveMe = false;
            My_UI_Mgr.Instance.saveMe();
            Time.timeScale = 1;
            animator.enabled = true;
            animator.Play("bonusAnim", -1, 0);
        }
    }
}
