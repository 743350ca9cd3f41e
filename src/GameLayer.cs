/// <summary>
/// Unity layer indices, all between 0 and 31, plus a default name string. layerTower and sprite
/// both use layer 11, so the two cannot be told apart by layer.
/// </summary>
public class GameLayer
{
    public const int Nothing = 0;
    public const int UI = 8;
    public const int UI_3D = 9;
    public const int layerTower = 11;
    public const int sprite = 11;
    public const int Mpw = 12;
    public const int Hero = 13;
    public const int CicleLayer = 14;
    public const int MoveBlock = 15;
    public const int CullObjLayer = 18;
    public const int layerOverlay = 25;
    public const int layerTerrain = 27;
    public const int layerPlatform = 28;
    public const int castleInfoLayer = 29;
    public const int othersLayer = 31;
    public const string Default = "default";
}
