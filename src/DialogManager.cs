/*
 * Drives one shared popup dialog with a title, a description, an icon, up to two text buttons and
 * an optional close button. Awake keeps the object alive across scene loads and exposes it as
 * Instance. Every overload ends in the full Show, which hides each button whose action is null,
 * rewires the visible ones and plays the EasyTween animation. A click on any wired button closes
 * the popup first and then runs its action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{

    public static DialogManager Instance;

    public GameObject Dialog;
    public Image icon;

    public MyButton button1;
    public MyButton button2;

    public Button closeButton;

    public Text titleText;
    public Text descText;

    private EasyTween easyTween;
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        Instance = this;
         // The EasyTween must sit on the Dialog object; both opening and closing go through its
         // OpenCloseObjectAnimation.
         easyTween = Dialog.GetComponent<EasyTween>();
    }

    public void Show(UnityAction eventBtn, UnityAction closeEvent)
    {
        // closeEvent goes to the Cancel button, not the close button, so this dialog has no close
        // button.
        Show("Dont Give Up! Get Extra Time.", string.Empty, null, "+30 Sec", eventBtn,"Cancel",closeEvent);
    }
    /// <summary>
    /// Same two-button layout as Show above, with only the title changed to the video prompt.
    /// </summary>
    public void ShowVdo(UnityAction eventBtn, UnityAction closeEvent)
    {
        Show("Watch Video to Get Extra Time.", string.Empty, null, "+30 Sec", eventBtn,"Cancel",closeEvent);
    }

    public void Show(string title, string description, Sprite sprite, string button1Text = "Yes", UnityAction button1Event = null, string button2Text = "No", UnityAction button2Event = null, UnityAction closeEvent = null)
    {
        Dialog.SetActive(true);
        titleText.text = title;
        descText.text = description;

        // A null sprite leaves whatever icon the previous dialog showed.
        if (sprite != null)
        {
            icon.sprite = sprite;
        }

        if (closeEvent != null)
        {
            closeButton.gameObject.SetActive(true);
            // The buttons are reused across calls, so old listeners are removed first; otherwise a
            // click would also run every earlier dialog's action.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() =>
            {
                closePopUp();
                closeEvent();
            });
        }
        else
        {
            closeButton.gameObject.SetActive(false);
        }

        if (button1Event == null)
        {
            button1.gameObject.SetActive(false);
        }
        else
        {
            button1.gameObject.SetActive(true);
            button1.setText(button1Text);

            button1.button.onClick.RemoveAllListeners();
            button1.button.onClick.AddListener(() =>
            {
                closePopUp();
                button1Event();
            });
        }


        if (button2Event == null)
        {
            button2.gameObject.SetActive(false);
        }
        else
        {
            button2.gameObject.SetActive(true);
            button2.setText(button2Text);
            button2.button.onClick.RemoveAllListeners();
            button2.button.onClick.AddListener(() =>
            {
                closePopUp();
                button2Event();
            });
            
          

        }
        easyTween.OpenCloseObjectAnimation();

    }

    /// <summary>
    /// Close button only: both action buttons are hidden because their events are null.
    /// </summary>
    public void Show(string title, string description, Sprite sprite, UnityAction closeEvent)
    {
        Show(title, description, sprite, string.Empty, null, string.Empty, null, closeEvent);
    }

    /// <summary>
    /// One action button and no close button, as UI_ManagerScene3 uses it.
    /// </summary>
    public void Show(string title, string description, Sprite sprite, string positiveBtnText, UnityAction positiveBtnEvent)
    {
        Show(title, description, sprite, positiveBtnText, positiveBtnEvent, string.Empty, null, null);
    }

    public void closePopUp() {
        Debug.Log("hello");
        // The same animation call that Show uses to open the dialog.
        easyTween.OpenCloseObjectAnimation();
    }
}
