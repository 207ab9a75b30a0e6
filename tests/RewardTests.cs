/*
 * Checks the chest reward screens. Build resets the host and wires a 3D chest preview, its unlock
 * dialog and a rewards window into static fields that every test reuses. Tests choose a reward
 * type or open a chest, then read private model arrays, animator triggers and dialog texts through
 * Field. They run the host so that the delayed dialog can appear after UnlockChest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class RewardTests
{
    static ChestPreview3D preview;
    static RewardsWindow window;

    static void Build()
    {
        Host.Reset();
        preview = Make("Chest Preview").AddComponent<ChestPreview3D>().Wire();
        preview.unlockDialog = Make("Unlock Dialog").AddComponent<RewardUnlockDialog>().Wire();
        preview.gameObject.SetActive(true);
        window = Make("Rewards").AddComponent<RewardsWindow>().Set("_chestPreview", preview).Set("_openChestParticle", new GameObject("Particle"));
        window.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads the animator's set of fired triggers by its field name.
    /// </summary>
    static bool Triggered(Animator animator, string trigger) => Field<HashSet<string>>(animator, "triggers").Contains(trigger);

    /// <summary>
    /// Active flags of the first four models in the named array.
    /// </summary>
    static bool[] Shown(string models) => Field<GameObject[]>(preview, models).Take(4).Select(m => m.activeSelf).ToArray();

    [Fact]
    public void PreviewShowsOnlyTheChosenChestOrPack()
    {
        Build();
        // selectedModel is not the array index: DiamondChest shows store model 1 but selects 5,
        // while the epic pack shows pack model 2 and selects 2.
        preview.SetRewardModel(RewardType.DiamondChest);
        Assert.Equal(new[] { false, true, false, false }, Shown("_storeChestModels"));
        Assert.Equal(5, preview.selectedModel);
        preview.SetRewardModel(RewardType.BattlePackEpic);
        Assert.Equal(new[] { false, false, false, false }, Shown("_storeChestModels"));
        Assert.Equal(new[] { false, false, true, false }, Shown("_battlePackModels"));
        Assert.Equal(2, preview.selectedModel);
        preview.ResetChestPreview();
        Assert.DoesNotContain(true, Shown("_battlePackModels"));
    }

    [Fact]
    public void OpeningPlaysTheAnimationsThenShowsWhatWasGiven()
    {
        Build();
        window.OpenChest(RewardType.DragonboneChest);
        // DragonboneChest drives the third store animator.
        var animator = Field<Animator[]>(preview, "_storeChestAnimators")[2];
        Assert.True(Triggered(animator, "unlock"));
        Assert.True(Triggered(animator, "play"));
        Assert.True(window.isOpeningChest);

        preview.OnOpenChestAnimeFinish();
        Assert.True(Field<GameObject>(window, "_openChestParticle").activeSelf);
        // 2.5 s after the animation ends, the dialog is still hidden; it appears only after
        // UnlockChest and a step.
        Host.Run(2.5f);
        Assert.False(preview.unlockDialog.gameObject.activeSelf);
        // The arguments match the texts the tests read: 100 shows as coins here, and the next test
        // shows 80 as exp and 12 as rubies. Card names pair with counts by position, and
        // obtainables follow after a comma.
        window.UnlockChest(50, 100, 5, new[] { 2 }, new[] { "card7" }, new[] { new Obtainables { name = "Gem", amount = 3 } });
        Host.Step();
        Assert.True(preview.unlockDialog.gameObject.activeSelf);
        Assert.False(window.isOpeningChest);
        Assert.Equal("100", Field<Text>(preview.unlockDialog, "_coinsText").text);
        Assert.Equal("card7 x2, Gem x3", Field<Text>(preview.unlockDialog, "_cardsText").text);
        // Null card arrays leave only the obtainables in the text.
        preview.unlockDialog.SetData(0, 0, 0, null, null, new[] { new Obtainables { name = "Gem", amount = 3 } });
        Assert.Equal("Gem x3", Field<Text>(preview.unlockDialog, "_cardsText").text);
    }

    [Fact]
    public void OpenChestAnimShowsTheDialogAndTheChestImageComesBack()
    {
        Build();
        var go = Make("Open Chest");
        var animator = go.AddComponent<Animator>();
        var dialog = Make("Dialog").AddComponent<RewardUnlockDialog>().Wire();
        var openAnim = go.AddComponent<OpenChestAnim>().Set("_unlockDialog", dialog);
        var image = Make("Chest Image", default, go.transform);
        image.AddComponent<CanvasGroup>().alpha = 0f;
        image.AddComponent<ChestImage>();
        image.SetActive(true);
        window.Set("_openChestAnim", openAnim);
        go.SetActive(true);
        Assert.True(animator.GetBool("play"));
        Assert.Equal(1f, image.GetComponent<CanvasGroup>().alpha);

        // With _openChestAnim set and the opening flag raised by hand, the unlock goes to the
        // animation's own dialog, and the preview's exp text stays empty.
        window.isOpeningChest = true;
        openAnim.OnOpenChestAnimeFinish();
        window.UnlockChest(80, 0, 12, null, null, null);
        Host.Run(2.1f);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("80", Field<Text>(dialog, "_expText").text);
        Assert.Equal("12", Field<Text>(dialog, "_rubiesText").text);
        Assert.False(animator.GetBool("play"));
        Assert.False(window.isOpeningChest);
        Assert.Equal("", Field<Text>(preview.unlockDialog, "_expText").text);

        // OpenChest routes the next unlock back to the preview's dialog, while the animation's
        // dialog keeps its 80.
        window.OpenChest(RewardType.GoldenChest);
        window.UnlockChest(7, 0, 0, null, null, null);
        Assert.Equal("7", Field<Text>(preview.unlockDialog, "_expText").text);
        Assert.Equal("80", Field<Text>(dialog, "_expText").text);
    }
}
