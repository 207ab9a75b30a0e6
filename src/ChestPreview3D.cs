/*
 * Shows a 3D chest or battle-pack model for a reward and drives its open and unlock animations.
 * SetRewardModel picks which model is visible and records in selectedModel which animator the Play
 * methods trigger. Unlock results arrive through the static OnUnlockChest events of RewardManager
 * and RewardsWindow, which fill the unlock dialog and raise a flag. After the open animation
 * finishes, a coroutine waits two seconds, then polls each frame for that flag before showing the
 * dialog and clearing RewardsWindow's isOpeningChest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestPreview3D : MonoBehaviour
{
    [SerializeField] private Animator[] _battlePackAnimators;
    [SerializeField] private GameObject[] _battlePackModels;
    [SerializeField] private Animator[] _storeChestAnimators;
    [SerializeField] private GameObject[] _storeChestModels;

    public RewardUnlockDialog unlockDialog;
    public int selectedModel;

    /// <summary>
    /// Flat animator table: slots 0 to 3 hold the four battle-pack animators and slots 4 to 6 the
    /// three store-chest animators; selectedModel indexes into it.
    /// </summary>
    private Animator[] anims;
    private bool _isOpening;
    private bool _isOpeningUnlock;
    
    private void Awake()
    {
        // Needs at least four battle-pack and three store-chest animators assigned, or building
        // the table throws here.
        anims = new Animator[]{ _battlePackAnimators[0], _battlePackAnimators[1], _battlePackAnimators[2],
                            _battlePackAnimators[3],  _storeChestAnimators[0], _storeChestAnimators[1],
                            _storeChestAnimators[2]};
        selectedModel = 0;
        
        // These are static events, so the matching removal in OnDestroy keeps them from calling
        // into a destroyed object.
        RewardManager.OnUnlockChest += OnUnlockChest;
        RewardsWindow.OnUnlockChest += OnUnlockChest;
    }

    private void OnDestroy()
    {
        RewardManager.OnUnlockChest -= OnUnlockChest;
        RewardsWindow.OnUnlockChest -= OnUnlockChest;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetRewardModel(RewardType type)
    {
        gameObject.SetActive(true);
        // Every model is hidden first so only the one chosen below stays visible; a type in
        // neither group leaves all models hidden and selectedModel at its previous value.
        foreach(var model in _storeChestModels)
        {
            model.SetActive(false);
        }
        foreach (var model in _battlePackModels)
        {
            model.SetActive(false);
        }
        // Golden, achievement, daily and free chests share animator 4, diamond uses 5 and
        // dragonbone 6; e.g. DiamondChest sets selectedModel 5, which is _storeChestAnimators[1].
        // Which mesh is shown comes separately from RewardsWindow's index.
        if (type == RewardType.GoldenChest || type == RewardType.DiamondChest || type == RewardType.DragonboneChest
            || type == RewardType.Achievement || type == RewardType.DailyChest || type == RewardType.FreeChest)
        {
            if (type == RewardType.GoldenChest || type == RewardType.Achievement || type == RewardType.DailyChest || type == RewardType.FreeChest)
            {
                selectedModel = 4;
            }
            else if(type == RewardType.DiamondChest)
            {
                selectedModel = 5;
            }
            else if(type == RewardType.DragonboneChest)
            {
                selectedModel = 6;
            }
            _storeChestModels[RewardsWindow.Instance.StoreChestIndex(type)].SetActive(true);
        }
        else if(type == RewardType.BattlePackCommon || type == RewardType.BattlePackRare ||
            type == RewardType.BattlePackEpic || type == RewardType.BattlePackElite)
        {
            if(type == RewardType.BattlePackCommon)
            {
                selectedModel = 0;
            }
            else if(type == RewardType.BattlePackRare)
            {
                selectedModel = 1;
            }
            else if(type == RewardType.BattlePackEpic)
            {
                selectedModel = 2;
            }
            else
            {
                selectedModel = 3;
            }            
            _battlePackModels[RewardsWindow.Instance.BattlePackIndex(type)].SetActive(true);
        }
    }
    
    public void ResetChestPreview()
    {
        foreach (var model in _storeChestModels)
        {
            model.SetActive(false);
        }
        foreach (var model in _battlePackModels)
        {
            model.SetActive(false);
        }
    }

    public void PlayUnlockedAnim()
    {
        anims[selectedModel].SetTrigger("unlock");
    }

    public void PlayOpenAnim(bool openingReward = false, int selectType = 0)
    {
        Debug.Log("Play open anime!" + selectedModel);
        anims[selectedModel].SetTrigger("play");
        print("> " + selectedModel+ " :" + anims[selectedModel]);
        _isOpening = true;
    }

    public void OnOpenChestAnimeFinish()
    {
        RewardsWindow.Instance.PlayOpenChestParticle();
        StartCoroutine(CoRtnShowUnlockDialog(true));
    }
    
    public void OnUnlockChest(int expGiven, int coinsGiven, int rubiesGiven, int[] cardGiven = null, 
                              string[] cardIdGiven = null, Obtainables[] obtainables = null)
    {
        unlockDialog.SetData(expGiven, coinsGiven, rubiesGiven, cardGiven, cardIdGiven, obtainables);
        _isOpeningUnlock = true;
    }
    
    /// <summary>
    /// Runs in two phases: with isStart true it waits two seconds and starts a fresh copy with
    /// false, which waits one frame and restarts itself until OnUnlockChest has set
    /// _isOpeningUnlock. Once set, it shows the dialog only if not already active and clears both
    /// flags.
    /// </summary>
    private IEnumerator CoRtnShowUnlockDialog(bool isStart)
    {
        if (isStart)
        {
            yield return new WaitForSeconds(2);
            StartCoroutine(CoRtnShowUnlockDialog(false));
        }
        else
        {
            yield return 0;

            if (!_isOpeningUnlock)
            {
                StartCoroutine(CoRtnShowUnlockDialog(false));
            }
            else
            {
                if (!unlockDialog.gameObject.activeSelf)
                {
                    unlockDialog.Show(true);
                }
                _isOpeningUnlock = false;
                RewardsWindow.Instance.isOpeningChest = false;
            }
        }
    }
}
