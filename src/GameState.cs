/*
 * A string-keyed store of configuration values that reports each change. The indexer adds or
 * updates an entry and raises GameStateDataChanged with the key, the new value, the old value and
 * the operation. Remove and Clear raise the same event. IGameState.StateChanged is routed to the
 * StateChanged event this class inherits.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏配置数据
/// </summary>
public class GameState : BaseObject, IGameState, ILoad
{
    public event DataChangedHandler GameStateDataChanged;

    private Dictionary<string, object> dicData = new Dictionary<string, object>(); //数据的集合

    /// <summary>
    /// 载入
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void Clear()
    {
        dicData.Clear();
        if (GameStateDataChanged != null)
        {
            GameStateDataChanged(string.Empty, null, null, EnumOperation.Clear);
        }
    }

    /// <summary>
    /// 获得自定义属性
    /// </summary>
    /// <param name="Key"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public object GetCustomValue(string Key, object DefaultValue)
    {
        return dicData.ContainsKey(Key) ? dicData[Key] : DefaultValue;
    }

    /// <summary>
    /// 移除Key
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public bool Remove(string Key)
    {
        // When the key was absent, this returns true and still raises the Remove event.
        var result = true;
        if (dicData.ContainsKey(Key))
        {
            result = dicData.Remove(Key);
        }

        if (GameStateDataChanged != null)
        {
            GameStateDataChanged(Key, null, null, EnumOperation.Remove);
        }

        return result;
    }

    /// <summary>
    /// 读写游戏数据
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public object this[string Key]
    {
        get
        {
            // Throws KeyNotFoundException for a missing key; GetCustomValue returns a default
            // value instead.
            return dicData[Key];
        }
        set
        {
            EnumOperation operation;
            // The old value stays null on Add. For example, the first write of VerSion raises
            // (VerSion, 0.0, null, Add).
            object oldVal = null;
            if (!dicData.ContainsKey(Key))
            {
                operation = EnumOperation.Add;
                dicData.Add(Key, value);
            }
            else
            {
                operation = EnumOperation.Update;
                oldVal = dicData[Key];
                dicData[Key] = value;
            }
            if (GameStateDataChanged != null)
            {
                GameStateDataChanged(Key, value, oldVal, operation);
            }
        }
    }

    /// <summary>
    /// An explicit implementation that forwards subscribers to the inherited StateChanged, which is
    /// how Game learns that the state is Ready.
    /// </summary>
    event StateChangedHandler IGameState.StateChanged
    {
        add
        {
            StateChanged += value;
        }
        remove
        {
            StateChanged -= value;
        }
    }

}
