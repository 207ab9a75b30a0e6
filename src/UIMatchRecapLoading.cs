using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading screen whose bar fills over the given time.
/// </summary>
public class UIMatchRecapLoading : MonoBehaviour
{
    [SerializeField] private Image _fill;
    private float _duration;
    private float _elapsed;

    public void Setup(float seconds)
    {
        _duration = seconds;
        _elapsed = 0f;
        _fill.fillAmount = 0f;
        gameObject.SetActive(true);
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        _fill.fillAmount = Mathf.Clamp01(_elapsed / _duration);
    }
}
