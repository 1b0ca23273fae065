/*
 * Waits loadingTime seconds after Start, 3 by default, then loads the scene named Scene1 and hides
 * the loading panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {

    public GameObject loadingPanel;
    public float loadingTime = 3f;
	// Use this for initialization
	void Start () {
        StartCoroutine(loadScene1());
	}

    IEnumerator loadScene1() {
        yield return new WaitForSeconds(loadingTime);

        SceneManager.LoadScene("Scene1");
        loadingPanel.SetActive(false);
    }
	
}
