/*
 * Opens the Android share chooser with a fixed subject and text message, built as an ACTION_SEND
 * intent through Unity's Java bridge. isProcessing blocks a second share until the coroutine ends,
 * which happens once OnApplicationFocus reports that the app has focus again.
 */
using UnityEngine;
using System.Collections;

public class MyShare : MonoBehaviour
{

    private bool isProcessing = false;

    public string subject;
    public string ShareMessage;
    public string url;
    private bool isFocus = false;
    public void Share()
    {
        Share("Word Search", "Download entertaining & addictive word search game for free.\nhttp://share.example/wordsearch");
    }
    private void Share(string subject, string msg)
    {

        this.subject = subject;
        ShareMessage = msg;

        // A tap while a share is still pending starts nothing new, though the subject and message
        // are still overwritten.
        if (!isProcessing)
            StartCoroutine(ShareScreenshot());
    }


    public IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        // In the editor no intent is sent; the coroutine only waits for a focus event.
        if (!Application.isEditor)
        {
            // The app has focus now; the wait below is for it to come back after the share sheet.
            isFocus = false;

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);


            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), ShareMessage);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // createChooser lets the user pick the target app and shows the given title on the
            // chooser.
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your high score");

            currentActivity.Call("startActivity", jChooser);
        }

        yield return new WaitUntil(() => isFocus);

        isProcessing = false;
    }

    /// <summary>
    /// Unity calls this when the app loses or regains focus, which releases the WaitUntil above.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }
}
