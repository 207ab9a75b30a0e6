/*
 * Shows one line built from who, the translated type name and what, then hides it after _showTime
 * seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public enum InGameAchievmentType
{
    CapturePoint
}

public class UIInGameAnnouncement : MonoBehaviour
{
    public static UIInGameAnnouncement instance;

    [SerializeField] private TextMeshProUGUI _text;
    [SerializeField] private float _showTime = 3f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows e.g. "Team Red captured Point A" for a few seconds.
    /// </summary>
    public void ShowAnnouncement(string who, InGameAchievmentType type, string what)
    {
        _text.text = who + " " + TranslationEngine.Instance.Trans[type.ToString()] + " " + what;
        _text.gameObject.SetActive(true);
        // Stopping the timer by name before restarting it gives each new announcement the full
        // _showTime instead of an earlier timer hiding it.
        StopCoroutine("Hide");
        StartCoroutine("Hide");
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(_showTime);
        _text.gameObject.SetActive(false);
    }
}
