using System.Collections;
using System.Linq;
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
        StartCoroutine(Cast(skill, castData, ActiveCastInstance));
    }

    /// <summary>
    /// Casts this hero's skill component of that skill id, aimed at the hero's own position.
    /// </summary>
    public void CastSkill(int skillId)
    {
        SkillComponent skill = GetComponents<SkillComponent>().FirstOrDefault(s => s.skill.skillData.id == skillId);
        if (skill != null)
        {
            CastSkill(skill, null, transform.position);
        }
    }

    /// <summary>
    /// The cast ends once the skill's action has finished.
    /// </summary>
    private IEnumerator Cast(SkillComponent skill, object[] castData, SkillCastInstance cast)
    {
        yield return skill.Action(this, castData, PhotonNetwork.time);
        cast.EndCastSafe(true);
    }

    /// <summary>
    /// The local hero's death ends its kill streak.
    /// </summary>
    public override void Death()
    {
        base.Death();
        if (this == LocalHero)
        {
            KillstreakManager.ResetKillstreak();
        }
        PlayDieSpeech();
        Hero killer = AIPlayerManager.Instance.GetCharacter(currentAttackerID) as Hero;
        if (killer && killer != this)
        {
            killer.OnKill();
        }
    }

    /// <summary>
    /// When the local hero's kills reach the current streak's count, that streak is used and its skill
    /// cast.
    /// </summary>
    private void OnKill()
    {
        kills++;
        if (this == LocalHero)
        {
            int killCount = ++GameManager.Instance.killstreakCount;
            Killstreak killstreak = KillstreakManager.GetCurrentKillstreak(killCount);
            if (killstreak != null && killCount >= killstreak.KillCount)
            {
                killstreak.Use(killCount);
                CastSkill(killstreak.SkillID);
            }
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
