/// <summary>
/// Part of a match snapshot kept for the 2v2 mode.
/// </summary>
[System.Serializable]
public class TwoVTwoGameStateSave
{
}
