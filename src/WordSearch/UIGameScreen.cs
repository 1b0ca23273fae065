/*
 * Shows the word search board and keeps its loading indicator and end-of-game popup in step with
 * the board state held by WordSearchController. Initialize subscribes UpdateUI to the controller's
 * state-change event, and OnShowing calls it again so the screen matches the current state when
 * opened. UpdateUI shows the loading object while the board is Generating, shows the popup with a
 * delayed ad on Completed, and on TimesUp either offers a video dialog or shows the popup at once.
 * The two button handlers turn off the popup effect and then restart the active category or go to
 * the main screen.
 */
namespace WordSearch
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;

    /// <summary>
    /// UI screen responsible for managing display of generated word search board.
    /// </summary>
    public class UIGameScreen : UIScreen
    {
        #region Inspector

        [SerializeField]
        private GameObject loadingObject;

        [SerializeField]
        private Popup completePopup;

        [SerializeField]
        private Text completeObjectText;
        public GameObject top;
        #endregion

        #region Methods

        /// <summary>
        /// Initialize UI screen.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Every later board state change reruns UpdateUI while this screen stays subscribed.
            SingletonComponent<WordSearchController>.Instance.OnBoardStateChanged += UpdateUI;
        }

        /// <summary>
        /// Called when screen is displayed.
        /// </summary>
        public override void OnShowing(string data)
        {
            base.OnShowing(data);
            UpdateUI();
        }

        /// <summary>
        /// Called when user clicks on new game button.
        /// </summary>
        public void OnNewGameButtonClicked()
        {
            My_UI_Mgr.Instance. onClick ();
            completePopup.effect.SetActive(false);
            // Restarts the category that was just played rather than asking for a new one.
            SingletonComponent<WordSearchController>.Instance.StartCategory(SingletonComponent<WordSearchController>.Instance.ActiveCategory);
        }

        /// <summary>
        /// Called when user clicks on button to return to main menu.
        /// </summary>
        public void OnMainMenuButtonClicked()
        {
            My_UI_Mgr.Instance. onClick ();
            My_UI_Mgr.Instance. showAd ();
            completePopup.effect.SetActive(false);
            SingletonComponent<UIScreenController>.Instance.Show("main", true, true, false, null, string.Empty);
        }
        /// <summary>
        /// Waits one second before showing the ad, so on completion the ad follows the popup
        /// instead of arriving with it.
        /// </summary>
        IEnumerator showAdLater(){ yield return new WaitForSeconds (1f); My_UI_Mgr.Instance. showAd (); }
        /// <summary>
        /// Update UI elements.
        /// </summary>
        private void UpdateUI()
        {
            top. SetActive (true);
            // The loading object is visible only while the board is Generating and hidden in every
            // other state.
            loadingObject.SetActive(SingletonComponent<WordSearchController>.Instance.ActiveBoardState == WordSearchController.BoardState.Generating);
            bool isComplete = SingletonComponent<WordSearchController>.Instance.ActiveBoardState == WordSearchController.BoardState.Completed;
            bool isTimesUp = SingletonComponent<WordSearchController>.Instance.ActiveBoardState == WordSearchController.BoardState.TimesUp;
            if (SingletonComponent<WordSearchController>.Instance.ActiveBoardState == WordSearchController.BoardState.BoardActive)
            {
                // An active board must show no end-of-game popup, so both flags are cleared here.
                isComplete = isTimesUp = false;
            }

            if (isComplete)
            {
                StartCoroutine (showAdLater());
                My_UI_Mgr.Instance. onComplete ();
                completePopup.Show(true, false, SingletonComponent<WordSearchController>.Instance.timer);
            }
            else if (isTimesUp)
            {
                // With a video available, the dialog gets two actions: one shows the video, the
                // other plays the over sound and opens the popup as in the branch below.
                if (My_UI_Mgr.Instance.isVDOAvailable())
                {
                    DialogManager.Instance.Show(() =>{My_UI_Mgr.Instance.showVDO(true);}, () =>{My_UI_Mgr.Instance.onOverSound (); completePopup.Show(true, true, SingletonComponent<WordSearchController>.Instance.timer);});
                }
                else
                {
                    My_UI_Mgr.Instance.showAd();
                    My_UI_Mgr.Instance.onOverSound();
                    completePopup.Show(true, true, SingletonComponent<WordSearchController>.Instance.timer);
                }
            }
            else
            {
                // Any other state, Generating or BoardActive included, hides the popup.
                completePopup.Hide(true);
            }

            // This is set in every state, so while the popup is hidden the text still reads "Times
            // Up!".
            completeObjectText.text = (isComplete) ? "Complete!" : "Times Up!";
        }

        #endregion
    }
} 
