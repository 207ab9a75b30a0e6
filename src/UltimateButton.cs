using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ultimate bar while a match runs; a press uses the ultimate once the bar is full.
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

    /// <summary>
    /// With the bar full, uses the current ultimate: the bar starts over and the local hero casts it.
    /// </summary>
    public void OnClick()
    {
        if (!UltimateSkillManager.IsUltimateReady())
        {
            return;
        }
        UltimateSkill ultimate = UltimateSkillManager.GetCurrentUltimateSkill();
        ultimate.Use();
        UltimateSkillManager.FillUltimate(-1f);
        Hero.LocalHero.CastSkill(ultimate.SkillID);
    }

    public void ChangeStateToWaitingForGameToStart()
    {
        isWaitingForGameToStart = true;
    }
}
