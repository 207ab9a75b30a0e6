using UnityEngine;

/// <summary>
/// A skill cast at a point, shown to players by a telegraph of aimRadius.
/// </summary>
public abstract class AimedSkill : SkillComponent
{
    public float aimRadius = 3f;
    public Texture telegraphImage;
    public Color telegraphColor = Color.white;
}
