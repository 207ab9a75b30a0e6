using UnityEngine;

public class PotionSpinner : MonoBehaviour {

    [SerializeField]
    private Vector3 spinSpeed;

	// Update is called once per frame
	void Update () {
        // Degrees per second on each axis, scaled by frame time so the spin rate does not depend
        // on frame rate.
        this.transform.eulerAngles += spinSpeed * Time.deltaTime;
	}
}
