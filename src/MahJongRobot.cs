/// <summary>
/// Public static mahjong sizing values, such as GAME_PLAYER 4, MAX_INDEX 34 and MAX_REPERTORY 108.
/// They are writable fields, not constants.
/// </summary>
public class MahJongRobot
{
    public static int KIND_ID = 302;
    public static int GAME_PLAYER = 4;
    public static int MAX_WEAVE = 4;
    public static int MAX_INDEX = 34;
    public static int MAX_COUNT = 14;
    public static int MAX_REPERTORY = 108;
    public static int HEAP_FULL_COUNT = 26;
    public static int MAX_RIGHT_COUNT = 1;
}
