using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toast shown over every screen; a new notification replaces the one shown.
/// </summary>
public class UINotification : MonoBehaviour
{
    public static UINotification Instance;

    [SerializeField] private Text _text;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public static void Add(string text, Color color)
    {
        Debug.Log("Notification: " + text);
        if (Instance)
        {
            Instance._text.text = text;
            Instance._text.color = color;
            Instance.gameObject.SetActive(true);
        }
    }
}
