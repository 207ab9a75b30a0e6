using UnityEngine;

public class UIHeroInventory : MonoBehaviour
{
    public static UIHeroInventory Instance;

    /// <summary>
    /// Level badge: 0 normal, 1 ready to upgrade, 2 equipped.
    /// </summary>
    public Sprite[] levelButtonSprites;
    /// <summary>
    /// Item background by hero class.
    /// </summary>
    public Sprite[] ItemHeroSprites;
    [SerializeField] private GameObject _heroCamera;

    void Awake()
    {
        Instance = this;
    }

    public void SetCam(bool show)
    {
        _heroCamera.SetActive(show);
    }
}
