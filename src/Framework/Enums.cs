/// <summary>
/// 对象（模块、界面、场景）的状态
/// </summary>
public enum EnumObjectState
{
    None,
    Initial,
    Loading,
    Ready,
    Disabled,
    Closing,
}

/// <summary>
/// BaseAction 的执行状态
/// </summary>
public enum EnumActionState
{
    None,
    Start,
    Completed,
    Canceled,
}

/// <summary>
/// GameState 数据的变动方式
/// </summary>
public enum EnumOperation
{
    Add,
    Remove,
    Update,
    Clear,
}

/// <summary>
/// 按钮事件：ButtonScript 收到 NGUI 的 OnClick/OnPress/OnDoubleClick 时触发
/// </summary>
public enum EnumButtonEvent
{
    OnClick,
    /// <summary>页签的点击，也由 OnClick 触发</summary>
    OnClick4Tab,
    OnDoubleClick,
    OnPress,
}
