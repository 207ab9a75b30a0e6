/*
 * Shows the loading canvas, then sends a first launch to the tutorial map and every later launch
 * to the login scene, logging an analytics event for whichever case applies.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class PreGameLoading : MonoBehaviour {

    public UIMatchRecapLoading loadingCanvas;
	// Use this for initialization
	void Start () {
        loadingCanvas.Setup(10f);
        if (!PlayerPrefs.HasKey("playedTutorial"))
        {
            Analytics.CustomEvent("StartedTutorialFirstOpen");

            // Setting the flag before loading is what sends every later launch to Login.
            PlayerPrefs.SetInt("playedTutorial", 1);
            SceneManager.LoadSceneAsync("Tutorial2v2Map");
        }
        else
        {
            Analytics.CustomEvent("ExistingOpen");
            SceneManager.LoadSceneAsync("Login");
        }
    }
}
