/*
 * Base for skill behaviours whose Action returns an IEnumerator; GetSkillData returns the skill's
 * data whatever the caster.
 */
using System.Collections;
using UnityEngine;

public abstract class SkillComponent : MonoBehaviour
{
    public Skill skill;

    public abstract IEnumerator Action(Hero caster, object[] castData, double timestamp);

    public SkillData GetSkillData(Hero caster)
    {
        return skill.skillData;
    }
}
