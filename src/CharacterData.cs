/*
 * Serializable record of one hero class, as read from the data files.
 */
using System;

[Serializable]
public class CharacterData
{
    public int classId;
    public string className;
    public int classPrice;
    public string classHeroName;
}
