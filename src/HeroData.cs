using System;

/// <summary>
/// The hero the player has chosen, with its level and medals.
/// </summary>
public class HeroData
{
    public static HeroData Instance = new HeroData();

    public static Action<int> OnLevelUp = level => { };

    public int classId;
    public int level = 1;
    public int medals;

    public void SetLevel(int newLevel)
    {
        bool levelUp = newLevel > level;
        level = newLevel;
        if (levelUp)
        {
            OnLevelUp(newLevel);
        }
    }
}
