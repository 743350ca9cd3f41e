/// <summary>
/// 游戏主体（Game）
/// </summary>
public interface IGame
{
}

/// <summary>
/// 游戏配置数据集合（GameState）
/// </summary>
public interface IGameState
{
    event StateChangedHandler StateChanged;

    void Load();

    object this[string key] { get; set; }
}

/// <summary>
/// 每帧更新的对象，Game 按 Order 从小到大调用
/// </summary>
public interface IUpdate
{
    int Order { get; }

    void OnUpdate(float deltaTime);
}

/// <summary>
/// 可加载、释放的对象
/// </summary>
public interface ILoad
{
}

/// <summary>
/// 可交互的对象
/// </summary>
public interface IInteract
{
}

/// <summary>
/// 动作
/// </summary>
public interface IAction
{
}

/// <summary>
/// 命令
/// </summary>
public interface ICommand
{
}
