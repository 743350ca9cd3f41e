/// <summary>
/// Holds a level number together with an experience total.
/// </summary>
public class LvData
{
    public int level;
    public long exp;
}
