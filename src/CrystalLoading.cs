/*
 * Shows a loading bar by switching child mesh renderers between two materials; Awake caches the
 * renderers, so SetLoadingPerc and UpdateLoading need it to have run first.
 */
using UnityEngine;

public class CrystalLoading : MonoBehaviour
{
    [Range(0, 1)]
    public float perc;
    [SerializeField] private Material defaultMaterial;
    [SerializeField] private Material onMaterial;
    private MeshRenderer[] loadingObjects;

    void Awake() {
        loadingObjects = GetComponentsInChildren<MeshRenderer> ();
    }

    public void SetLoadingPerc(float perc) {
        this.perc = perc;
        UpdateLoading ();
    }

    public void UpdateLoading() {
        // The cast truncates: with 5 renderers and perc 0.5, 2 are lit, and all are lit only at
        // perc 1.
        int activeObjects = (int)(perc * loadingObjects.Length);

        for (int i = 0; i < loadingObjects.Length; i++) {
            if (i < activeObjects) {
                loadingObjects[i].material = onMaterial;
            } else {
                loadingObjects [i].material = defaultMaterial;
            }
        }
    }
}
