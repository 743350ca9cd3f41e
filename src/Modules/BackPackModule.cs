/*
 * Caches item counts reported by the server. A caller sends ITEM with an item id. Each ITEM reply
 * overwrites that id's count in the dictionary and raises SICU with the id, so listeners can read
 * the new value through GetItemCount.
 */
using System.Collections.Generic;
using System.IO;
using SolnoVia;

/// <summary>
/// 背包：向服务器要道具数量（ITEM MsgInt{道具 id}，回 ITEM MsgTipItem{item_id, count}），收到后发 SICU。
/// 房卡是道具 5009001。
/// </summary>
public class BackPackModule : BaseObject
{
    private Dictionary<int, int> mItemDic = new Dictionary<int, int>();

    public BackPackModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        Net.NetManager.GetInstance().AddCallback("ITEM", RevcRefreshItem);
        base.OnLoad();
    }

    public void SendRefreshItem(int itemID)
    {
        MsgInt msg = new MsgInt();
        msg.value = itemID;
        Net.NetManager.GetInstance().SendMsgToServer("ITEM", msg);
    }

    public int GetItemCount(int itemID)
    {
        int count;
        // TryGetValue leaves count at 0 when the id is missing, so an item that has never been
        // reported reads as 0.
        mItemDic.TryGetValue(itemID, out count);
        return count;
    }

    /// <summary>
    /// 道具的 Spine 动画：没有道具表，用 ClientConfig 里这个道具的特效（effect 行），没有这一行时为空
    /// </summary>
    public string GetItemSpineString(int itemID)
    {
        string effect = ClientConfig.Instance.GetEffectString(itemID);
        return effect == "未知" ? string.Empty : effect;
    }

    /// <summary>
    /// 道具能否放进背包（没有道具表，都不能）
    /// </summary>
    public bool GetIsCanAddToBag(int itemID)
    {
        return false;
    }

    private void RevcRefreshItem(Net.Message msg)
    {
        MemoryStream ms = new MemoryStream(msg.ReadBytes());
        MsgTipItem item = Game.Serial.Deserialize(ms, null, typeof(MsgTipItem)) as MsgTipItem;
        // A later reply for the same id replaces the earlier count instead of adding to it.
        mItemDic[(int)item.item_id] = item.count;
        Notification notify = new Notification("SICU", this, (int)item.item_id);
        notify.Send();
    }
}
