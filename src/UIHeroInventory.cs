using System.Collections.Generic;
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
    [SerializeField] private UIItemButton[] _itemButtons;
    [SerializeField] private UISkillButton[] _skillButtons;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Gives the buttons the chosen hero's item and skill cards in order; buttons left over are hidden.
    /// </summary>
    void OnEnable()
    {
        List<Card> cards = HeroInventory.Instance().GetAllHeroCards(HeroData.Instance.classId).Cards;
        List<Card> items = cards.FindAll(c => c.cardType == Card.CardType.Item);
        List<Card> skills = cards.FindAll(c => c.cardType == Card.CardType.Skill);
        for (int i = 0; i < _itemButtons.Length; i++)
        {
            _itemButtons[i].card = i < items.Count ? items[i] : null;
            _itemButtons[i].gameObject.SetActive(i < items.Count);
        }
        for (int i = 0; i < _skillButtons.Length; i++)
        {
            _skillButtons[i].card = i < skills.Count ? skills[i] : null;
            _skillButtons[i].gameObject.SetActive(i < skills.Count);
        }
    }

    public void SetCam(bool show)
    {
        _heroCamera.SetActive(show);
    }
}
