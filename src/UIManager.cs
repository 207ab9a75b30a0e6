/*
 * Shows or hides the configured sets of on-screen buttons and joysticks, and exposes the ultimate
 * button through a static instance set in Awake.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public UltimateButton ultimateButton;
    [SerializeField] private GameObject[] buttons;
    [SerializeField] private GameObject[] joysticks;

    void Awake()
    {
        Instance = this;
    }

    public void ToggleButtons(bool show)
    {
        foreach (GameObject button in buttons)
        {
            button.SetActive(show);
        }
    }

    public void ToggleJoysticks(bool show)
    {
        foreach (GameObject joystick in joysticks)
        {
            joystick.SetActive(show);
        }
    }
}
