/*
 * Buys the hero class at activeIndex: its price comes out of the inventory's gold, then the class
 * is added to the owned heroes and made the current one. Without enough gold the no-gold dialog
 * shows and nothing changes.
 */
using UnityEngine;

namespace GameUI
{
    public class UIHeroCustomizeMenu : MonoBehaviour
    {
        public static UIHeroCustomizeMenu Instance;

        public int activeIndex;
        [SerializeField] private NoGoldDialog _noGoldDialog;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Buys the hero class at activeIndex and makes it the player's hero.
        /// </summary>
        public void CreateCharacter()
        {
            CharacterData charData = DatabaseContainer.Instance.ClassDB.GetClass(activeIndex);
            if (!HeroInventory.Instance().Spend(charData.classPrice))
            {
                _noGoldDialog.Show();
                return;
            }
            HeroInventory.Instance().heroes.Add(activeIndex);
            HeroData.Instance.classId = activeIndex;
        }
    }
}
