/*
 * Both paths return the same persistentDataPath, so files are read from where they were saved.
 */
using UnityEngine;

/// <summary>
/// 本地文件的目录（分享用的图片读写都在可写目录下）
/// </summary>
public class FileTools
{
    public static string ReadFilePath()
    {
        return Application.persistentDataPath;
    }

    public static string SaveFilePath()
    {
        return Application.persistentDataPath;
    }
}
