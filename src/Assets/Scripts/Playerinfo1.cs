/// <summary>
/// A plain data holder carrying one public integer field, actor.
/// </summary>
public class Playerinfo1
{
    public int actor;
}
