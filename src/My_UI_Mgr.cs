/*
 * Holds UI state shared by the game: the sound toggle with its click and event sounds, the coin
 * balance, and the choice between two ad providers. Sound and coins persist in PlayerPrefs under
 * the keys sound and coin, defaulting to on and 50. Each ad call alternates which provider is
 * tried first, UnityAdMgr or AdMgr, falling back to the other one. saveMe gives a running
 * WordSearchController game 30 more seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WordSearch;
using UnityEngine.SceneManagement;

public class My_UI_Mgr : MonoBehaviour
{
    public GameObject MyScreen;
    public AudioSource bg;
    public AudioSource source;

    public Image sound;
    public Sprite on;
    public Sprite off;
    public AudioClip click;
    public AudioClip onWord;
    public AudioClip complete;
    public AudioClip onSlide;
    public AudioClip onOver;
    public static My_UI_Mgr Instance;
    public Text coin;
    public Text coin1;
    public GameObject noCoinObj;
    static UnityAction cs;
    static UnityAction ct;
    /// <summary>
    /// Each flips after every call to its method, whether or not an ad was shown.
    /// </summary>
    private bool unityAdFirst = true;
    private bool unityVideoFirst = true;
    void Awake()
    {
        Instance = this;
        // Background music starts only when the stored setting is on; isPlaying is checked so a
        // clip already running isn't restarted.
        if (getSound())
        {
            sound.sprite = on;
            if (!bg.isPlaying)
            {
                bg.Play();
            }
        }
        else
        {
            sound.sprite = off;
        }
    }

    public void setSound()
    {
        // Toggles the setting: the sprite, the stored flag and the background music switch
        // together, and Save writes the flag at once.
        if (getSound())
        {
            sound.sprite = off;
            PlayerPrefs.SetInt("sound", 0);
            PlayerPrefs.Save();
            if (bg.isPlaying)
            {
                bg.Pause();
            }
        }
        else
        {
            sound.sprite = on;
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.Save();
            if (!bg.isPlaying)
            {
                bg.Play();
            }
        }
    }

    bool getSound()
    {
        return PlayerPrefs.GetInt("sound", 1) == 1;

    }

    void Start()
    {
        MyScreen.SetActive(true);


        setCoinText();
    }


    public void hideMyUI(GameObject main)
    {
        onClick();
        main.SetActive(false);
    }

    public static int getCoin()
    {
        return PlayerPrefs.GetInt("coin", 50);
    }

    public static void setCoin(int value)
    {
        PlayerPrefs.SetInt("coin", value);
        PlayerPrefs.Save();
    }

    public void VdoPopUp()
    {

        DialogManager.Instance.ShowVdo(() =>{ Instance.showVDO(true);}, ()=>{});
    }

    public void showVDO(bool isSaveMe)
    {
        // The first call tries UnityAdMgr and falls back to AdMgr when ShowVDOAd returns false;
        // the second call shows AdMgr's rewarded video if it is loaded and otherwise goes to
        // UnityAdMgr.
        if (unityVideoFirst)
        {
            if (!UnityAdMgr.Instance.ShowVDOAd(isSaveMe))
            {
                AdMgr.Instance.showVdoAD(isSaveMe);

            }
        }
        else
        {
            if(AdMgr.Instance.rewardBasedVideo.IsLoaded())
            {
                AdMgr.Instance.showVdoAD(isSaveMe);
            }
            else
            {
                UnityAdMgr.Instance.ShowVDOAd(isSaveMe);  
            }

        }
        unityVideoFirst = !unityVideoFirst;
    }

    public bool isVDOAvailable()
    {
        return UnityAdMgr.Instance.isVDO();
    }

    public void showAd()
    {
        // Same alternation as showVDO, with interstitials instead of rewarded videos.
        if (unityAdFirst)
        {
            if (!UnityAdMgr.Instance.ShowAd())
            {
                AdMgr.Instance.showInterstitial();

            }
        }
        else
        {
            if(AdMgr.Instance.getAdAvailable())
            {
                AdMgr.Instance.showInterstitial();
            }
            else
            {
                UnityAdMgr.Instance.ShowAd(); 
            }
                
        }
        unityAdFirst = !unityAdFirst;
    }


    public void showVDOPopUp()
    {
        noCoinObj.SetActive(true);
       
    }

    public void saveMe() {
        // Adding time alone doesn't resume play: the board is set active again and
        // OnBoardStateChanged is fired so its listeners react.
        WordSearchController.Instance.TimeLeft += 30;
        WordSearchController.Instance.ActiveBoardState = WordSearchController.BoardState.BoardActive;
        WordSearchController.Instance.InvokeEvent(WordSearchController.Instance.OnBoardStateChanged);
    }

    public void closePopUp()
    {
        noCoinObj.SetActive(false);
    }


    public void setCoinText()
    {
        // Reads the stored value with the same default of 50 as getCoin.
        coin.text = PlayerPrefs.GetInt("coin", 50).ToString();
        coin1.text = PlayerPrefs.GetInt("coin", 50).ToString();
    }

    public void onClick()
    {
        if (getSound())
        {
            source.PlayOneShot(click);
        }
    }

    public void onComplete()
    {
        if (getSound())
        {
            source.PlayOneShot(complete);
        }
    }

    public void onWordFound()
    {
        if (getSound())
        {
            source.PlayOneShot(onWord);
        }
    }

    public void onSlideWord()
    {
        // Skipped while the source is already playing, so dragging across letters doesn't stack
        // slide sounds; it is also skipped while any other one-shot is still playing.
        if (getSound() && !source.isPlaying)
        {
            source.PlayOneShot(onSlide);
        }
    }

    public void onOverSound()
    {
        if (getSound())
        {
            source.PlayOneShot(onOver);
        }
    }
}
