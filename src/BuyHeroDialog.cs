/*
 * Shows a purchase prompt for a character class, filling the name and price from the class
 * database and remembering the class id. On buy, the dialog hides itself, gives that id to the
 * hero customize menu's activeIndex and then calls its CreateCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyHeroDialog : MonoBehaviour {
    [SerializeField]
    private Text _charTypeText;

    [SerializeField]
    private Text _priceText;


    /// <summary>
    /// Class id from the last Show call, read by OnBuyButton; it stays 0 until Show runs.
    /// </summary>
    private int activeClass;

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void Show(int classId)
    {
        CharacterData charData = DatabaseContainer.Instance.ClassDB.GetClass(classId);
        this._charTypeText.text = charData.className;
        this._priceText.text = charData.classPrice.ToString();
        this.activeClass = classId;

        this.gameObject.SetActive(true);
    }

    public void OnBuyButton()
    {
        this.gameObject.SetActive(false);
        GameUI.UIHeroCustomizeMenu.Instance.activeIndex = this.activeClass;
        GameUI.UIHeroCustomizeMenu.Instance.CreateCharacter();
    }
}
