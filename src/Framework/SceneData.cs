/*
 * Describes a scene to load: its level name, the scene class to create, and an optional parameter.
 */
using System;

/// <summary>
/// 要加载的场景：关卡名、场景类型、参数
/// </summary>
public class SceneData
{
    public string FileName;
    public Type SceneType;
    public object Parameter;
}
