/*
 * Skill definitions read with Newtonsoft; skillIcon is skipped by JSON, so only the icon name in
 * icon comes from the data.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class Skill
{
    public SkillData skillData;
}

[Serializable]
public class SkillData
{
    public int id;
    public string skillName;
    public string icon;
    [JsonIgnore] public Sprite skillIcon;
    public int skillPoints;
    public float duration;
    public int skillDamage;
    public int requiredLevel;
    public int nextSkillId;
}
