/*
 * The tests drive the game through text commands sent to Host.Run, such as waits, clicks on
 * objects by name and drag selections. They check the printed screen from Host.Screen and the
 * console output captured in a StringWriter. Before each test, the constructor redirects Console,
 * boots the host and joins MyAlgo's two threads, so their printing is finished before any
 * assertion reads the log. Helpers find objects by name in Engine.objects, start a board in a
 * category and work out the drag for each word from the board's letters, so a test can solve any
 * board. Substring counts in the log measure how often sounds and ads played.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WordSearch;
using Xunit;

// The stand-in engine keeps static state, so the tests run one at a time, each from a fresh start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Holds every Console line written since the constructor ran, so Log and the counts taken from
    /// it include the boot and Loading scene output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Console is redirected before Boot so the lines printed while booting, including those
        // from MyAlgo's threads, land in the captured log.
        Console.SetOut(output);
        Host.Boot();
        // MyAlgo's two threads start with the Loading scene; they end before the test goes on.
        MyAlgo algo = Find("Loading").GetComponent<MyAlgo>();
        // The threads sit in non-public fields t1 and t2 and are read by reflection; Join(5000)
        // returns false if a thread has not ended within five seconds, which fails the test here.
        foreach (string thread in new[] { "t1", "t2" })
            Assert.True(((Thread)typeof(MyAlgo).GetField(thread, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(algo)).Join(5000));
    }

    string Log => output.ToString();
    string Screen => Host.Screen();
    static WordSearchController Board => WordSearchController.Instance;
    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    /// <summary>
    /// Three seconds of loading reach Scene1, then Game, Play and the category button start a
    /// board.
    /// </summary>
    static void Play(string category) => Do("wait 3", "click Game", "click Play", "click " + category);

    /// <summary>
    /// Solves the board by sending the computed drag for each word in Words, one after another.
    /// </summary>
    static void FindAll() => Board.Words.ToList().ForEach(word => Do(Select(word)));

    // The drag from the first letter of the word on the board to its last.
    static string Select(string word)
    {
        // Every cell is tried as a start with each of the eight directions, given by row and
        // column steps of -1, 0 or 1. For example, a four-letter word starting at row 2, column 1
        // and running down-right ends at row 5, column 4, which gives "select 2 1 5 4".
        char[,] board = Board.Board;
        for (int row = 0; row < board.GetLength(0); row++)
            for (int column = 0; column < board.GetLength(1); column++)
                for (int rowStep = -1; rowStep <= 1; rowStep++)
                    for (int columnStep = -1; columnStep <= 1; columnStep++)
                    {
                        // The end cell is computed first so the bounds check can run before any
                        // letter is read; the cells in between lie on the line between start and
                        // end, so they are in range too.
                        int endRow = row + rowStep * (word.Length - 1), endColumn = column + columnStep * (word.Length - 1);
                        // The zero step is excluded because it would compare every letter against
                        // the same cell.
                        if ((rowStep != 0 || columnStep != 0) && endRow >= 0 && endRow < board.GetLength(0) && endColumn >= 0 && endColumn < board.GetLength(1)
                            && Enumerable.Range(0, word.Length).All(i => board[row + rowStep * i, column + columnStep * i] == word[i]))
                            return $"select {row} {column} {endRow} {endColumn}";
                    }
        // Null when the word does not appear on the board in a straight line.
        return null;
    }

    /// <summary>
    /// Splitting on a substring gives one more piece than there are non-overlapping occurrences, so
    /// "a x b x" split on "x" gives 3 pieces and a count of 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void LoadingWaitsThreeSecondsThenLoadsScene1AndHidesItsPanel()
    {
        GameObject panel = Find("LoadingPanel");
        // At 2.9 seconds the Loading scene is still active; the next 0.1 seconds brings the total
        // to 3, and the game then switches to Scene1.
        Do("wait 2.9");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Do("wait 0.1");
        Assert.Equal("Scene1", SceneManager.GetActiveScene().name);
        // The panel reference is taken before the scene changes, so the test can still check it
        // once it is hidden.
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void Scene1DialogHasTwoButtonsAndCloseEachWritingItsAnswer()
    {
        Do("wait 3", "click Show");
        // The screen prints each shown text as "Name: value", one per line, in this order.
        Assert.Contains("Title: Scene1\nDescription: Scene 1 dialog has two buttons\nButton1Text: Yes\nButton2Text: No", Screen);
        Assert.Contains("Icon: Scene1Icon", Screen);
        Assert.Contains("buttons: Button1, Button2, CloseButton, Show", Screen);
        Do("click Button1");
        Assert.Contains("responseText: Yes", Screen);
        // Once an answer button is clicked, the dialog's texts are no longer on the screen.
        Assert.DoesNotContain("Title", Screen);
        Do("click Show", "click Button2");
        Assert.Contains("responseText: No", Screen);
        Do("click Show", "click CloseButton");
        // Closing writes no answer, so responseText is left empty.
        Assert.Equal("", Find("responseText").GetComponent<Text>().text);
        Assert.False(Find("Dialog").activeSelf);
    }

    [Fact]
    public void Scene2DialogHasOnlyTheCloseButton()
    {
        Do("wait 3", "click Scene2", "click Show");
        Assert.Contains("Title: Scene 2\nDescription: Scene 2 dialog has no buttons", Screen);
        Assert.Contains("buttons: CloseButton, Show", Screen);
        Do("click CloseButton");
        Assert.False(Find("Dialog").activeSelf);
    }

    [Fact]
    public void Scene3DialogHasOnlyBuyAndNoCloseButton()
    {
        Do("wait 3", "click Scene3", "click Show");
        Assert.Contains("Button1Text: Buy", Screen);
        Assert.Contains("buttons: Button1, Show", Screen);
        Do("click Button1");
        Assert.Contains("responseText: Buy", Screen);
        Assert.False(Find("Dialog").activeSelf);
    }

    [Fact]
    public void SceneButtonsSwitchScenesAndPrintTheirNameWhileTheDialogStays()
    {
        DialogManager dialogs = DialogManager.Instance;
        Do("wait 3", "click Scene2", "click Print");
        Assert.Equal("Scene2", SceneManager.GetActiveScene().name);
        Assert.EndsWith("Scene2\n", Log);
        Do("click Scene3", "click Show");
        // The DialogManager object taken before two scene loads is still among the live objects,
        // which is why Show works in Scene3.
        Assert.Contains(dialogs.gameObject, Engine.objects);
        Assert.Contains("Title: Scene 3", Screen);
    }

    [Fact]
    public void SoundSettingIsOnAtFirstSavedAndRestoredOnLoad()
    {
        Do("wait 3", "click Game");
        Assert.Contains("SoundIcon: on", Screen);
        Assert.Contains("Music plays music", Log);
        Do("click Sound");
        Assert.Contains("SoundIcon: off", Screen);
        Assert.Contains("Music pauses", Log);
        // A default of 1 is passed, so reading 0 shows the setting was actually saved, not just
        // missing.
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        SceneManager.LoadScene("Game");
        Engine.Frame();
        Assert.Contains("SoundIcon: off", Screen);
        // Reloading the Game scene with sound off shows the off icon and does not start the music
        // again, so the count stays at one.
        Assert.Equal(1, Count(Log, "Music plays"));
        Do("click Sound");
        Assert.Contains("SoundIcon: on", Screen);
        Assert.Equal(2, Count(Log, "Music plays"));
    }

    [Fact]
    public void EffectsPlayOnlyWithSoundOnAndSlideSkipsWhileTheSourcePlays()
    {
        Do("wait 3", "click Game");
        My_UI_Mgr ui = My_UI_Mgr.Instance;
        ui.onComplete();
        ui.onWordFound();
        ui.onOverSound();
        // Each effect is logged in the order it was called.
        Assert.EndsWith("Effects plays complete\nEffects plays word\nEffects plays over\n", Log);
        Do("wait 2");
        // The second slide comes right after the first, while the source is still playing, so it
        // is skipped; after 0.3 more seconds a third call plays again.
        ui.onSlideWord();
        ui.onSlideWord();
        Assert.Equal(1, Count(Log, "plays slide"));
        Do("wait 0.3");
        ui.onSlideWord();
        Assert.Equal(2, Count(Log, "plays slide"));
        Do("wait 1", "click Sound");
        // This is the count once sound is off; none of the five calls below adds an effects line.
        int played = Count(Log, "Effects plays");
        ui.onClick();
        ui.onComplete();
        ui.onWordFound();
        ui.onSlideWord();
        ui.onOverSound();
        Assert.Equal(played, Count(Log, "Effects plays"));
    }

    [Fact]
    public void CoinsShowTheSavedCountAndThePopUpsOpenAndClose()
    {
        Do("wait 3", "click Game");
        // The saved count of 50 appears in both coin texts.
        Assert.Contains("CoinText: 50\nCoinText1: 50", Screen);
        Do("click Play");
        Assert.DoesNotContain("Play", Screen);
        Do("click Coins");
        Assert.Contains("Video, Close", Screen);
        Do("click Close");
        Assert.DoesNotContain("Video", Screen);
        // setCoin saves the value, and reloading the scene shows it in both texts.
        My_UI_Mgr.setCoin(70);
        Assert.Equal(70, My_UI_Mgr.getCoin());
        SceneManager.LoadScene("Game");
        Engine.Frame();
        Assert.Contains("CoinText: 70\nCoinText1: 70", Screen);
    }

    [Fact]
    public void InterstitialAdsAlternateNetworksAndAdMobRequestsANewOneAfterEach()
    {
        Do("wait 3", "click Game", "click Play");
        Assert.NotNull(AdMgr.Instance.bannerView);
        // The first showAd goes to Unity Ads and the second to the AdMob interstitial. The
        // interstitial is unavailable just after showing, a new one is ready 0.2 seconds later,
        // and the two " adunit" lines are the first request and the one made after the show.
        Assert.True(AdMgr.Instance.getAdAvailable());
        My_UI_Mgr.Instance.showAd();
        Assert.EndsWith("Unity Ads shows video\n", Log);
        My_UI_Mgr.Instance.showAd();
        Assert.EndsWith("InterstitialAd shows\n", Log);
        Assert.False(AdMgr.Instance.getAdAvailable());
        Do("wait 0.2");
        Assert.True(AdMgr.Instance.getAdAvailable());
        Assert.Equal(2, Count(Log, " adunit"));
    }

    [Fact]
    public void AdsFallBackToTheOtherNetworkWhenTheFirstHasNothing()
    {
        Play("Animals");
        My_UI_Mgr ui = My_UI_Mgr.Instance;
        // With Unity Ads unsupported, both the interstitial and the rewarded call fall back to
        // AdMob.
        Advertisement.isSupported = false;
        ui.showAd();
        Assert.EndsWith("InterstitialAd shows\n", Log);
        ui.showVDO(false);
        Assert.EndsWith("RewardBasedVideoAd shows\n", Log);
        // With fill off, the requests made after the last shows return nothing; the 0.2-second
        // wait lets them finish, and the calls below fall back to Unity Ads.
        AdRequest.fill = false;
        Advertisement.isSupported = true;
        Do("wait 0.2");
        ui.showAd();
        Assert.EndsWith("Unity Ads shows video\n", Log);
        Engine.Frame();
        ui.showVDO(false);
        Assert.EndsWith("Unity Ads shows rewardedVideo\n", Log);
    }

    [Fact]
    public void RewardedVideoFromTheCoinPopUpPausesTheGameAndSavesThePlayer()
    {
        Play("Animals");
        Do("click Coins", "click Video");
        Assert.Contains("Title: Watch Video to Get Extra Time.", Screen);
        Assert.Contains("Button1Text: +30 Sec\nButton2Text: Cancel", Screen);
        float left = Board.TimeLeft;
        // The button's listener is invoked directly. Time stops while the video shows; one frame
        // later it runs again with 30 seconds added, the board active and the bonus animation
        // played.
        DialogManager.Instance.button1.button.onClick.Invoke();
        Assert.Equal(0, Time.timeScale);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(left + 30, Board.TimeLeft);
        Assert.Equal(WordSearchController.BoardState.BoardActive, Board.ActiveBoardState);
        Assert.EndsWith("Bonus plays bonusAnim\n", Log);
        Do("click Coins", "click Video", "click Button1");
        Assert.Contains("RewardBasedVideoAd shows", Log);
        // A skipped Unity video is taken for this call, which the check below confirms came after
        // the last AdMob show.
        Advertisement.result = ShowResult.Skipped;
        Do("click Coins", "click Video", "click Button1");
        Assert.Contains("Unity Ads shows rewardedVideo\n", Log.Substring(Log.LastIndexOf("RewardBasedVideoAd shows")));
        Do("wait 0.2");
        // Time runs again after a skipped video too, so the game is not left frozen.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AdMobRewardedVideoPaysOutAsExtraTimeAndAsSaveMe()
    {
        Play("Animals");
        Advertisement.isSupported = false;
        float left = Board.TimeLeft;
        My_UI_Mgr.Instance.showVDO(false);
        Assert.Equal(0, Time.timeScale);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(left + 30, Board.TimeLeft);
        // After the reward the clock had its 60-second board time plus 30, so 90 seconds use it up
        // and reach TimesUp.
        Do("wait 90");
        Assert.Equal(WordSearchController.BoardState.TimesUp, Board.ActiveBoardState);
        // With true, the reward sets the time left to exactly 30 instead of adding to it, and the
        // board becomes active again.
        My_UI_Mgr.Instance.showVDO(true);
        Assert.EndsWith("RewardBasedVideoAd shows\n", Log);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(30, Board.TimeLeft);
        Assert.Equal(WordSearchController.BoardState.BoardActive, Board.ActiveBoardState);
        Assert.Equal(2, Count(Log, "Bonus plays bonusAnim"));
    }

    [Fact]
    public void MoreAndRateOpenTheStore()
    {
        Do("wait 3", "click Game", "click More", "click Rate");
        // More opens the developer page and Rate opens the app page; each URL is logged by
        // OpenURL.
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio\n", Log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.wordsearch\n", Log);
    }

    [Fact]
    public void ShareSendsTheTextAndRefusesASecondUntilFocusIsBack()
    {
        Do("wait 3", "click Game");
        MyShare share = Find("Game").GetComponent<MyShare>();
        share.Share();
        // A second Share right after the first is refused, so only one activity starts; after a
        // frame passes, a new share goes through.
        share.Share();
        Assert.Equal(1, Count(Log, "startActivity Share your high score"));
        Assert.Contains("EXTRA_SUBJECT: Word Search\n  EXTRA_TEXT: Download entertaining", Log);
        Engine.Frame();
        share.Share();
        Assert.Equal(2, Count(Log, "startActivity"));
    }

    [Fact]
    public void FindingEveryWordCompletesTheBoardWhileTheClockRuns()
    {
        Play("Animals");
        Assert.Equal(WordSearchController.BoardState.BoardActive, Board.ActiveBoardState);
        Assert.Equal(8, Board.Board.GetLength(0));
        Assert.Equal(3, Board.Words.Count);
        Assert.Subset(Board.CategoryInfos[0].words.ToHashSet(), Board.Words.ToHashSet());
        Do("wait 1");
        Assert.Equal(1.0625f, Board.timer);
        // The time left is the 60-second board time minus the elapsed timer.
        Assert.Equal(60 - 1.0625f, Board.TimeLeft);
        FindAll();
        Assert.Equal(WordSearchController.BoardState.Completed, Board.ActiveBoardState);
        float finished = Board.timer;
        Do("wait 1");
        // Once the board is completed the timer stops, so another second leaves it unchanged.
        Assert.Equal(finished, Board.timer);
    }

    [Fact]
    public void DragsThatSpellNoNewWordChangeNothing()
    {
        Play("Animals");
        string word = Board.Words[0];
        // Dragging a found word again, or drags that spell no word on the list, add nothing to
        // FoundWords and play no extra word sound.
        Do(Select(word), Select(word), "select 0 0 1 2", "select 0 0 0 1");
        Assert.Equal(new[] { word }, Board.FoundWords);
        Assert.Equal(1, Count(Log, "plays word"));
        Assert.Equal(WordSearchController.BoardState.BoardActive, Board.ActiveBoardState);
    }

    [Fact]
    public void GameScreenShowsLoadingThenCompletionThenRestartsAndLeaves()
    {
        Do("wait 3", "click Game", "click Play");
        List<string> seen = new List<string>();
        // Records each new state together with whether the Generating panel is visible at that
        // moment.
        Board.OnBoardStateChanged += () => seen.Add(Board.ActiveBoardState + " " + Find("Generating").activeSelf);
        Do("click Animals");
        Assert.Equal(new[] { "Generating True", "BoardActive False" }, seen);
        Do("wait 5");
        FindAll();
        Assert.Contains("Effects plays complete", Log);
        Assert.Contains("Result: Complete!\nTime: Your Time 0:05\nBest: Best Time 0:05", Screen);
        // No ad appears as the board completes; the ad comes a second later.
        Assert.DoesNotContain("Ads shows", Log);
        Do("wait 1");
        Assert.Contains("Unity Ads shows video", Log);
        // NewGame builds a fresh board and hides the result; MainMenu shows an interstitial and
        // goes back to the menu with the category buttons.
        Do("click NewGame", "wait 1");
        Assert.Equal(WordSearchController.BoardState.BoardActive, Board.ActiveBoardState);
        Assert.DoesNotContain("Result", Screen);
        Do("click MainMenu");
        Assert.Contains("InterstitialAd shows", Log);
        Assert.Contains("buttons: Sound, Coins, More, Rate, Share, Animals, Fruits", Screen);
    }

    [Fact]
    public void TimesUpOffersAVideoWhenOneIsReadyElseEndsTheGame()
    {
        Play("Animals");
        Do("wait 60");
        Assert.Equal(WordSearchController.BoardState.TimesUp, Board.ActiveBoardState);
        Assert.Equal(0, Board.TimeLeft);
        Assert.Contains("Title: Dont Give Up! Get Extra Time.", Screen);
        Assert.DoesNotContain("Result", Screen);
        // Accepting the video gives exactly 30 seconds. When those run out the offer comes again,
        // and Button2 declines it, which plays the over sound and shows the result.
        Do("click Button1");
        Assert.Equal(WordSearchController.BoardState.BoardActive, Board.ActiveBoardState);
        Assert.Equal(30, Board.TimeLeft);
        Do("wait 30", "click Button2");
        Assert.Contains("Effects plays over", Log);
        Assert.Contains("Result: Times Up!", Screen);
        // With no Unity video ready, time running out shows no offer: an interstitial plays, then
        // the over sound, then the result.
        Advertisement.isSupported = false;
        Do("click NewGame", "wait 60");
        Assert.Contains("InterstitialAd shows\nEffects plays over\n", Log);
        Assert.DoesNotContain("Title", Screen);
        Assert.Contains("Result: Times Up!", Screen);
    }

    [Fact]
    public void BestTimeIsSavedUnderTheCategoryAndDifficulty()
    {
        Play("Fruits");
        Board.ActiveDifficulty = Board.difficultyInfos[1];
        Do("click NewGame", "wait 3");
        FindAll();
        // The key is the category index followed by the difficulty index; Fruits is category 1 at
        // difficulty 1, so the 3-second finish is saved under "11".
        Assert.Equal(3, PlayerPrefs.GetInt("11"));
        Assert.Contains("Best: Best Time 0:03", Screen);
    }

    [Fact]
    public void BestTimeKeepsTheFastestFinish()
    {
        Play("Animals");
        Popup popup = Find("Popup").GetComponent<Popup>();
        // Animals at difficulty 0 saves under "00". A faster 80.4 replaces 95 and is stored as 80,
        // while the slower 125.7 leaves the best unchanged; it shows as 2:05 and the best shows as
        // 1:20, so fractions of a second are dropped.
        popup.Show(true, false, 95);
        Assert.Equal(95, PlayerPrefs.GetInt("00"));
        popup.Show(true, false, 80.4f);
        Assert.Equal(80, PlayerPrefs.GetInt("00"));
        popup.Show(true, false, 125.7f);
        Assert.Equal("Your Time 2:05", popup.time.text);
        Assert.Equal("Best Time 1:20", popup.Best.text);
    }

    [Fact]
    public void DialogShowDropsTheListenersOfTheShowBefore()
    {
        Do("wait 3", "click Show", "click CloseButton");
        List<string> answers = new List<string>();
        // The icon passed is null, and the screen still shows Scene1Icon from the earlier show.
        // With only Button1 given, no close button appears, and the click runs only the new
        // listener, so responseText stays empty.
        DialogManager.Instance.Show("Title", "Text", null, "OK", () => answers.Add("OK"));
        Assert.Contains("Icon: Scene1Icon", Screen);
        Assert.Contains("buttons: Button1, Show", Screen);
        Do("click Button1");
        Assert.Equal(new[] { "OK" }, answers);
        Assert.Equal("", Find("responseText").GetComponent<Text>().text);
    }

    [Fact]
    public void MyAlgoPrintsOneToTenByTurnsAndFindsAZeroTriple()
    {
        string[] printed = Log.Split('\n').Where(line => line.StartsWith("Thread")).ToArray();
        // Odd numbers come from thread 1 and even numbers from thread 2, since 2 - n % 2 gives 1
        // for n = 1 and 2 for n = 2.
        Assert.Equal(Enumerable.Range(1, 10).Select(n => "Thread " + (2 - n % 2) + " --> " + n), printed);
        Assert.Contains("IsSumThreeZero(array1): False", Log);
        Assert.Contains("IsSumThreeZero(array2): True", Log);
    }
}
