/// <summary>
/// 状态变化：发送者、新状态、旧状态
/// </summary>
public delegate void StateChangedHandler(object sender, EnumObjectState newState, EnumObjectState oldState);

/// <summary>
/// GameState 数据变化：键、新值、旧值、操作
/// </summary>
public delegate void DataChangedHandler(string key, object value, object oldValue, EnumOperation operation);

/// <summary>
/// BaseAction 状态变化
/// </summary>
public delegate void ActionHandler(object sender, EnumActionState state);

/// <summary>
/// 按钮事件回调：按钮、事件参数（OnPress 时是否按下）、注册时的两个参数
/// </summary>
public delegate void OnTouchButtonHandler(ButtonScript obj, object args, int param1, int param2);
