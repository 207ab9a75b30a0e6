using System;

/// <summary>
/// Anything else a reward gives, by name and amount.
/// </summary>
[Serializable]
public class Obtainables
{
    public string name;
    public int amount;
}
