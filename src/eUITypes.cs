/// <summary>
/// Two UI kinds with explicit values 0 and 1.
/// </summary>
public enum eUITypes
{
    trainingBuilding = 0,
    boat = 1,
}
