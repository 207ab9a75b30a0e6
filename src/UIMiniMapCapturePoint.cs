/*
 * Fills a minimap capture point by its control, from 0 to 1, in the team's colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMiniMapCapturePoint : MonoBehaviour
{
    [SerializeField] private Image _fill;

    public void SetTeamControl(float control, PunTeams.Team team)
    {
        _fill.fillAmount = control;
        _fill.color = team.GetTeamColor();
    }
}
