/*
 * Resets the CanvasGroup alpha to fully opaque whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestImage : MonoBehaviour {

    private void OnEnable()
    {
        gameObject.GetComponent<CanvasGroup>().alpha = 1f;
    }
}
