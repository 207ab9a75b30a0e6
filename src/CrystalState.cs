/// <summary>
/// The three states a middle crystal can be in.
/// </summary>
public enum CrystalState
{
    Loading,
    Ready,
    Standby
}
