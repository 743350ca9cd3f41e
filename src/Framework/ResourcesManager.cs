/*
 * Loads assets by path from Resources, which returns null for a missing path, and on scene change
 * frees assets that nothing references any more.
 */
using UnityEngine;

/// <summary>
/// 资源加载：全部走 Resources（没有 AssetBundle）
/// </summary>
public class ResourcesManager
{
    private static ResourcesManager mInstance;
    public static ResourcesManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ResourcesManager();
            }
            return mInstance;
        }
    }

    public Object GetResources(string path)
    {
        return Resources.Load(path);
    }

    /// <summary>
    /// 换场景时释放资源
    /// </summary>
    public void DestroyAssetBundle()
    {
        // Only unreferenced assets are freed, and the call returns without waiting for the unload
        // to finish.
        Resources.UnloadUnusedAssets();
    }
}
