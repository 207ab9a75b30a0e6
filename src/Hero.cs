using UnityEngine;

public class Hero : Character
{
    /// <summary>
    /// The hero this client plays.
    /// </summary>
    public static Hero LocalHero;

    public SkillCastInstance ActiveCastInstance;
    public int kills;

    protected override void Awake()
    {
        base.Awake();
        if (photonView && photonView.isMine && !IsCharacterBot())
        {
            LocalHero = this;
        }
    }

    public void CastSkill(SkillComponent skill, params object[] castData)
    {
        ActiveCastInstance = new SkillCastInstance(this);
        StartCoroutine(skill.Action(this, castData, PhotonNetwork.time));
    }

    public override void Death()
    {
        base.Death();
        PlayDieSpeech();
        Hero killer = AIPlayerManager.Instance.GetCharacter(currentAttackerID) as Hero;
        if (killer && killer != this)
        {
            killer.OnKill();
        }
    }

    private void OnKill()
    {
        kills++;
        if (this == LocalHero)
        {
            GameManager.Instance.killstreakCount++;
        }
        PlayKillSpeech();
    }

    public override void DestroyedMiddleCrystal()
    {
        // The crystal charges the ultimate of the hero who broke it.
        if (this == LocalHero)
        {
            UltimateSkillManager.FillUltimate(1f);
        }
    }

    [PunRPC]
    public void MasterPlayAudioShot(int shot)
    {
        SoundManager.Instance.PlayAudioShot(shot);
    }

    protected virtual void PlayDieSpeech()
    {
    }

    protected virtual void PlayKillSpeech()
    {
    }

    public virtual void PlayMoveSpeech()
    {
    }
}
