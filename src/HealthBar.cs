using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public float maxValue = 100f;
    public float value;
    private Image _fill;

    void Awake()
    {
        _fill = gameObject.AddComponent<Image>();
    }

    public void SetColor(Color color)
    {
        _fill.color = color;
    }

    /// <summary>
    /// Sets the bar at once, without the burn-down of lost health.
    /// </summary>
    public void SetValueNoBurn(float newValue)
    {
        value = newValue;
        _fill.fillAmount = maxValue > 0f ? newValue / maxValue : 0f;
    }
}
