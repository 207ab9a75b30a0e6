/*
 * Exposes a public icon image and an item name string.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPreviewItem : MonoBehaviour
{
    public Image icon;
    public string itemName;
}
