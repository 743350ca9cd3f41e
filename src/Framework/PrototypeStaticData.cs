/// <summary>
/// 定表（Data/static_table/ 下的表）的基类，子类自己读表
/// </summary>
public abstract class PrototypeStaticData
{
    public int m_nGlobalID;

    public abstract void OnLoadData(string fileDir);
}
