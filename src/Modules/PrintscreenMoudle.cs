/*
 * Once the frame has ended, builds a screen-sized texture and keeps it for GetTexture. It writes
 * the texture as PNG to ShareModule.mPath, replacing any file there, and then opens
 * ShareGameOverGUI.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 截图：截下相机画面，存成分享用的图片（ShareModule.mPath），再打开截图分享界面
/// </summary>
public class PrintscreenMoudle : BaseObject
{
    private Texture2D mTexture;

    public PrintscreenMoudle()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// 最近一次截图
    /// </summary>
    public Texture2D GetTexture()
    {
        return mTexture;
    }

    public IEnumerator CaptureByCamera(Camera camera, int index)
    {
        // 等这一帧画完再截
        yield return new WaitForEndOfFrame();
        // 这里没有相机画面：截图是一张屏幕大小的空白图
        mTexture = new Texture2D(Screen.width, Screen.height);
        // The file is written before the share UI opens, so that UI can read it.
        File.WriteAllBytes(ModuleManager.Instance.GetModule<ShareModule>().mPath, mTexture.EncodeToPNG());
        UIManager.GetInstance().OpenUI(EnumUIType.ShareGameOverGUI);
    }
}
