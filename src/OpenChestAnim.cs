/*
 * Plays a chest-opening animation while the object is enabled and, after the finish callback,
 * shows the reward unlock dialog once unlock data has arrived through OnUnlockChest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenChestAnim : MonoBehaviour 
{
    [SerializeField] private RewardUnlockDialog _unlockDialog;

    private Animator _animator;
    private bool _isOpeningUnlock;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    private void OnDestroy()
    {
        
    }

    private void OnEnable()
    {
        _animator.SetBool("play", true);
        _isOpeningUnlock = false;
    }

    private void OnDisable()
    {
        _animator.SetBool("play", false);
    }

    public void OnOpenChestAnimeFinish()
    {
        RewardsWindow.Instance.PlayOpenChestParticle();
        StartCoroutine(CoRtnShowUnlockDialog(true));
    }

    public void OnUnlockChest(int expGiven, int coinsGiven, int rubiesGiven)
    {
        // Only experience, coins and rubies are passed; card and obtainable data go to the dialog
        // as null.
        _unlockDialog.SetData(expGiven, coinsGiven, rubiesGiven, null, null, null);
        _isOpeningUnlock = true;
    }

    /// <summary>
    /// Waits two seconds, then re-checks one frame at a time until OnUnlockChest sets
    /// _isOpeningUnlock; then shows the dialog if hidden, stops the play animation and clears
    /// RewardsWindow's isOpeningChest.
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
                if (!_unlockDialog.gameObject.activeSelf)
                {
                    _unlockDialog.Show(true);
                }
                _isOpeningUnlock = false;
                _animator.SetBool("play", false);
                RewardsWindow.Instance.isOpeningChest = false;
            }
        }
    }
}
