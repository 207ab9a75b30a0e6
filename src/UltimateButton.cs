using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ultimate bar while a match runs.
/// </summary>
public class UltimateButton : MonoBehaviour
{
    [SerializeField] private Image _fill;
    public bool isWaitingForGameToStart = true;

    void OnEnable()
    {
        GameManager.OnMatchStart += OnMatchStart;
    }

    void OnDisable()
    {
        GameManager.OnMatchStart -= OnMatchStart;
    }

    void OnMatchStart()
    {
        isWaitingForGameToStart = false;
    }

    void Update()
    {
        _fill.fillAmount = isWaitingForGameToStart ? 0f : UltimateSkillManager.FillAmount;
    }

    public void ChangeStateToWaitingForGameToStart()
    {
        isWaitingForGameToStart = true;
    }
}
