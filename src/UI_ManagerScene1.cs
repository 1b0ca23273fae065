/*
 * Scene script that shows the full dialog with Yes, No and close buttons, writing the chosen
 * answer into responseText; the close action clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_ManagerScene1 : MonoBehaviour {

    public Sprite icon;
    public Text responseText;

    void positiveBtnEvent() {
        responseText.text = "Yes";
    }

    void negativeBtnEvent() {
        responseText.text = "No";
    }

    void closeEvent()
    {
        responseText.text = string.Empty;
    }
 	
	public void onShow()
	{
        DialogManager.Instance.Show("Scene1", "Scene 1 dialog has two buttons",icon,"Yes", positiveBtnEvent,"No",negativeBtnEvent,closeEvent);
	}

	public void onPrint()
    {
		Debug.Log(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Loads the named scene in place of the current one.
	/// </summary>
	public void loadScene(string sceneName){
		SceneManager.LoadScene(sceneName);
	}
}
