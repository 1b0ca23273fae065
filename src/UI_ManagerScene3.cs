/*
 * Scene script that shows the dialog with one Buy button and no close button; the button writes
 * Buy into responseText.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_ManagerScene3 : MonoBehaviour {

    public Sprite icon;
    public Text responseText;

    void positiveBtnEvent() {
        responseText.text = "Buy";
    }

 	
	public void onShow()
	{
        DialogManager.Instance.Show("Scene 3", "Scene 3 dialog has one button and no close button",icon,"Buy", positiveBtnEvent);
	}

	public void onPrint(){
		Debug.Log(SceneManager.GetActiveScene().name);
	}

	public void loadScene(string sceneName){
		SceneManager.LoadScene(sceneName);
	}
}
