/*
 * Scene script that shows the dialog with only a close button, whose action clears responseText.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_ManagerScene2 : MonoBehaviour {

    public Sprite icon;
    public Text responseText;

    void closeEvent()
    {
        responseText.text = string.Empty;
    }
 	
	public void onShow()
	{
        DialogManager.Instance.Show("Scene 2", "Scene 2 dialog has no buttons",icon,closeEvent);
	}

	public void onPrint(){
		Debug.Log(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Loads the named scene in place of the current one.
	/// </summary>
	public void loadScene(string sceneName){
		SceneManager.LoadScene(sceneName);
	}
}
