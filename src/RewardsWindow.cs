using System;
using UnityEngine;

/// <summary>
/// Store chests and battle packs: picks the model to show and opens it.
/// </summary>
public class RewardsWindow : MonoBehaviour
{
    public static RewardsWindow Instance;

    public static Action<int, int, int, int[], string[], Obtainables[]> OnUnlockChest = (exp, coins, rubies, cards, cardIds, obtainables) => { };

    [SerializeField] private ChestPreview3D _chestPreview;
    [SerializeField] private OpenChestAnim _openChestAnim;
    [SerializeField] private GameObject _openChestParticle;
    public bool isOpeningChest;
    private bool _isOpeningInPreview;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Store chest model: 0 golden (also achievement, daily and free chests), 1 diamond, 2 dragonbone.
    /// </summary>
    public int StoreChestIndex(RewardType type)
    {
        switch (type)
        {
            case RewardType.DiamondChest: return 1;
            case RewardType.DragonboneChest: return 2;
            default: return 0;
        }
    }

    /// <summary>
    /// Battle pack model: 0 common, 1 rare, 2 epic, 3 elite.
    /// </summary>
    public int BattlePackIndex(RewardType type)
    {
        return type - RewardType.BattlePackCommon;
    }

    public void PlayOpenChestParticle()
    {
        _openChestParticle.SetActive(false);
        _openChestParticle.SetActive(true);
    }

    public void OpenChest(RewardType type)
    {
        isOpeningChest = true;
        _isOpeningInPreview = true;
        _chestPreview.SetRewardModel(type);
        _chestPreview.PlayUnlockedAnim();
        _chestPreview.PlayOpenAnim();
    }

    /// <summary>
    /// What the opened chest gave, as the backend answers; it goes only to what is opening the chest.
    /// </summary>
    public void UnlockChest(int expGiven, int coinsGiven, int rubiesGiven, int[] cardGiven, string[] cardIdGiven, Obtainables[] obtainables)
    {
        if (_isOpeningInPreview)
        {
            _isOpeningInPreview = false;
            OnUnlockChest(expGiven, coinsGiven, rubiesGiven, cardGiven, cardIdGiven, obtainables);
        }
        else if (_openChestAnim && _openChestAnim.isActiveAndEnabled)
        {
            _openChestAnim.OnUnlockChest(expGiven, coinsGiven, rubiesGiven);
        }
    }
}
