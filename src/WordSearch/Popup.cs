/*
 * A result popup that fills in its texts and then shows or hides itself with a scale-and-fade
 * tween. On a loss it shows the sad graphic and blanks both time texts. On a win it formats the
 * elapsed seconds, keeps a best time per category and difficulty in PlayerPrefs, and shows the
 * effect. Start, Show and Hide all go through SetDisplay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordSearch
{
    public class Popup : MonoBehaviour
    {
        [SerializeField] protected Transform uiContainer;
        [SerializeField] protected CanvasGroup canvasGroup;
        [SerializeField] protected int animationDuration = 300;

        public GameObject effect;
        public GameObject sad;
        public GameObject coin;
        public Text time;
        public Text Best;
        public string screenshotFilename = "screenshotName.png";

        #region Property
        public bool IsDisplayed { get; set; }
        #endregion

        void Start()
        {
            // Force is needed here because IsDisplayed already starts false, so without it the
            // early return would skip hiding the canvas group.
            SetDisplay(false, false, true, true, 0);
        }

        public void Show(bool animate = true, bool lost=true, float time = 0)
        {
            SetDisplay(true, animate, false, lost, time);
        }

        public void Hide(bool animate = true)
        {
            SetDisplay(false, animate, false, true, 0);
            effect.SetActive(false);
        }

        protected void SetDisplay(bool display, bool animate, bool force, bool loss, float t)
        {
            if (loss)
            {
                effect.SetActive(false);
                sad.SetActive(true);
                coin.SetActive(false);
                time.text = string.Empty;
                Best.text = string.Empty;
            }
            else
            {
                // Worked example: t = 125.7 gives minutes 2 and seconds 5, which formats as
                // "2:05".
                int minutes = Mathf.FloorToInt(t / 60);
                int seconds = (int)t % 60;
                string niceTime = string.Format("{0}:{1}{2}", minutes, ((seconds < 10) ? "0" : string.Empty), seconds);
                time.text = "Your Time " + niceTime;

                // The key joins the active category's index and the difficulty's index as text, so
                // category 1 with difficulty 2 gives "12".
                string ID = SingletonComponent<WordSearchController>.Instance.CategoryInfos.IndexOf(SingletonComponent<WordSearchController>.Instance.ActiveCategory) + "" + SingletonComponent<WordSearchController>.Instance.difficultyInfos.IndexOf(SingletonComponent<WordSearchController>.Instance.ActiveDifficulty);
                
                // Since && binds tighter than ||, a time is stored when no positive record exists,
                // or when it is above zero and lower than the record. Times are kept as whole
                // seconds.
                if (PlayerPrefs.GetInt(ID) > (int)t && t>0 || PlayerPrefs.GetInt(ID)<=0)
                {
                    PlayerPrefs.SetInt(ID, (int)t);
                    PlayerPrefs.Save();
                    Debug.Log(PlayerPrefs.GetFloat(ID, t) + " inner " + t);
                }

                // Re-reading the stored value means Best shows the record even when this run did
                // not beat it.
                t = PlayerPrefs.GetInt(ID);
                minutes = Mathf.FloorToInt(t / 60);
                seconds = (int)t % 60;
                niceTime = string.Format("{0}:{1}{2}", minutes, ((seconds < 10) ? "0" : string.Empty), seconds);
                Best.text = "Best Time " + niceTime;

                effect.SetActive(true);
                sad.SetActive(false);
            }

            // The texts are updated before this check, so calling Show while the popup is already
            // shown refreshes them without animating again.
            if (!force && IsDisplayed == display)
                return;

            IsDisplayed = display;

            canvasGroup.interactable = display;
            canvasGroup.blocksRaycasts = display;

            float startScale = display ? 0 : 1;
            float endScale = display ? 1 : 0;

            float startAlpha = display ? 0f : 1f;
            float endAlpha = display ? 1f : 0f;

            if (animate)
            {
                // Setting the start values first makes the tween begin from zero scale and alpha
                // when showing, even if it was partly visible.
                uiContainer.localScale = new Vector3(startScale, startScale, 1f);
                canvasGroup.alpha = startAlpha;

                Tween.ScaleY(uiContainer, Tween.TweenStyle.EaseOut, startScale, endScale, animationDuration, Tween.LoopType.None);
                Tween.ScaleX(uiContainer, Tween.TweenStyle.EaseOut, startScale, endScale, animationDuration, Tween.LoopType.None);
                Tween.CanvasGroupAlpha(canvasGroup, Tween.TweenStyle.EaseOut, startAlpha, endAlpha, animationDuration);
            }
            else
            {
                uiContainer.localScale = new Vector3(endScale, endScale, 1f);
                canvasGroup.alpha = endAlpha;
            }
        }
    }
}
