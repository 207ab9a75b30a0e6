using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen panel that follows a character: its health bar, its name and its floating texts.
/// </summary>
public class CharacterPanel : MonoBehaviour
{
    public HealthBar HealthBar;
    public Text playerName;
    public Transform ShowOnCanvas;

    void Awake()
    {
        ShowOnCanvas = transform;
        HealthBar = Child("HealthBar").AddComponent<HealthBar>();
        playerName = Child("Name").AddComponent<Text>();
        gameObject.AddComponent<UIText>();
    }

    GameObject Child(string childName)
    {
        GameObject child = new GameObject(childName);
        child.transform.SetParent(transform);
        return child;
    }
}
