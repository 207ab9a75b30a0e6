/// <summary>
/// A cast in progress; the animator shows casting until it ends.
/// </summary>
public class SkillCastInstance
{
    private readonly Hero caster;
    public bool isCasting = true;

    public SkillCastInstance(Hero source)
    {
        caster = source;
        if (caster.characterAnimator)
        {
            caster.characterAnimator.SetBool("Casting", true);
        }
    }

    /// <summary>
    /// Ends the cast once; later calls do nothing.
    /// </summary>
    public void EndCastSafe(bool castSucceeded)
    {
        if (!isCasting)
        {
            return;
        }
        isCasting = false;
        if (caster.characterAnimator)
        {
            caster.characterAnimator.SetBool("Casting", false);
            if (!castSucceeded)
            {
                caster.characterAnimator.SetTrigger("CastCancel");
            }
        }
    }
}
