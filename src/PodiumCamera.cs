using UnityEngine;

public class PodiumCamera : MonoBehaviour {
    public bool isSlomotion;
    [Range(0, 1)]
    public float slowMotionTimescale;
    private bool wasLastFrameSlowmotion;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (isSlomotion) {
            Time.timeScale = slowMotionTimescale;
        } else if(wasLastFrameSlowmotion) {
            Time.timeScale = 1.0f;
        }
        wasLastFrameSlowmotion = isSlomotion;
    }
}
