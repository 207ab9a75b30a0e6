/*
 * Shows the dialog by activating its own object; shown when spending gold fails.
 */
using UnityEngine;

public class NoGoldDialog : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
