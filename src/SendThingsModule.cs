/*
 * Sends gift requests to the server and rebroadcasts the server's "TipItem" replies as a local
 * notification. It also animates a gift's spine object flying from one position to another, then
 * destroys it after its arrival time. For three special item IDs it destroys the object on arrival
 * and shows a follow-up effect. Otherwise the object stays for a configured lifetime and plays a
 * sound. At load it sorts interaction-flagged store items into a gift list and an interaction
 * list. A caller fills the recipient list through PIDlist before calling SendSendGift.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using SolnoVia;
using Net;

public class SendThingsModule : BaseObject
{
    public SendThingsModule()
    {
        AutoRegisterToModuleManager = true;
    }
    /// <summary>
    /// Store item IDs that are flagged for special interaction and can also be added to the bag;
    /// filled once at load.
    /// </summary>
    private List<int> mListGift = new List<int>();
    /// <summary>
    /// Store item IDs that are flagged for special interaction but cannot be added to the bag.
    /// </summary>
    private List<int> mListInteraction = new List<int>();

    private List<UInt64> mPIDlist = new List<UInt64>();
    /// <summary>
    /// Each read empties the shared recipient list and returns it, so a caller adds the PIDs right
    /// before SendSendGift; reading it again discards any earlier entries.
    /// </summary>
    public List<UInt64> PIDlist
    {
        get
        {
            mPIDlist.Clear();
            return mPIDlist;
        }
    }

    protected override void OnLoad()
    {
        // The reply handler is registered before the lists are built, so a reply that arrives
        // during initialisation is still handled.
        Net.NetManager.GetInstance().AddCallback("TipItem", RecvSendGift);
        InitGiftAndInteractionList();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }



    /// <summary>
    /// Always requests one unit, sent to every PID currently in mPIDlist; storeID and templateID
    /// are copied into the message unchanged.
    /// </summary>
    public void SendSendGift(UInt64 itemID, UInt32 storeID, UInt32 templateID)
    {
        var backPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        var playerData = ModuleManager.Instance.GetModule<PlayerData>();
        var msg = new MsgTipItem();
        msg.count = 1;
        
        // An itemID of 0 means no specific owned item, so item_id keeps its message default.
        if (itemID != 0)
        {
            msg.item_id = itemID;
        }
        msg.store_id = storeID;
        msg.template_id = templateID;
        // Copies the recipients but does not clear mPIDlist; the next PIDlist read clears it.
        msg.rec_pids.AddRange(mPIDlist);

        NetManager.GetInstance().SendMsgToServer("TipItem", msg);
    }

    private void RecvSendGift(Message msg)
    {
        // Reads the raw body bytes and deserializes them as MsgTipItemUpdate, then publishes the
        // packet under the same "TipItem" name with this module as sender.
        MemoryStream ms = new MemoryStream(msg.ReadBytes());

        MsgTipItemUpdate packet = Game.Serial.Deserialize(ms, null, typeof(MsgTipItemUpdate)) as MsgTipItemUpdate;
        Notification sendGift = new Notification("TipItem", this, packet);
        sendGift.Send();
    }

    /// <summary>
    /// Returns a new instance of the item's spine prefab, or null when the item has no spine string
    /// or the resource is missing.
    /// </summary>
    private GameObject GetGiftSpineByID(int ID)
    {
        var backPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        var spineString = backPackModule.GetItemSpineString(ID);
        if (string.IsNullOrEmpty(spineString))
        {
            return null;
        }
        GameObject gameObj = (GameObject)ResourcesManager.Instance.GetResources(spineString);
        if (null == gameObj)
        {
            return null;
        }
        GameObject goo = GameObject.Instantiate(gameObj) as GameObject;
        return goo;
    }

    public void PlayAnimation(Gift gift)
    {
        // A zero vector at either end counts as an unknown position, and no animation is played.
        if (Vector3.zero == gift.from || Vector3.zero == gift.to)
        {
            return;
        }
        GiftSpineData giftSpinedata = ClientConfig.Instance.GetGiftSpineData(gift.GameType);
        if (giftSpinedata == null)
        {
            return ;
        }

        
        GameObject spineGameObject = GetGiftSpineByID(gift.ItemID);
        if (null == spineGameObject)
        {
            return;
        }
        SkeletonAnimation spineAnimation = spineGameObject.GetComponent<SkeletonAnimation>();
        if (null == spineAnimation)
        {
            return;
        }
        // Prefers the "idle" animation, falls back to "play", and loops the choice on track 0.
        Spine.Animation animation = spineAnimation.skeleton.data.FindAnimation("idle");
        if (animation == null)
        {
            animation = spineAnimation.skeleton.data.FindAnimation("play");
        }
        if (animation == null)
        {
            return;
        }
        spineAnimation.state.SetAnimation(0, animation, true);


        spineGameObject.transform.localScale = new Vector3(giftSpinedata.scale, giftSpinedata.scale, giftSpinedata.scale);
        spineGameObject.transform.position = gift.from;
        // The target is shifted by the configured offset. The shifted point is used as the tween
        // end, and for special items also as the effect position.
        gift.to += new Vector3(giftSpinedata.offset_x, giftSpinedata.offset_y, 0);

        // The travel time is derived from the distance between the two points and the configured
        // speed, so the tween and the destroy coroutine end together.
        float arriveTime = Utilities.GetRunTime(gift.from, gift.to, giftSpinedata.speed);
        AudioManager.Instance.PlayGameAudio(10002014);
        TweenPosition.Begin(spineGameObject, arriveTime, gift.to);
        // Special items are destroyed as soon as they arrive so their effect can replace them; the
        // others linger for life_time seconds.
        if (CheckSpine(gift.ItemID))
        {
            Game.Instance.StartCoroutine(WaitDestroyGiftSpine(spineGameObject, arriveTime, gift));
            
        }
        else
        {
            Game.Instance.StartCoroutine(WaitDestroyGiftSpine(spineGameObject, arriveTime, giftSpinedata.life_time));
        }
    }

    IEnumerator WaitDestroyGiftSpine(GameObject spine, float arriveTime, Gift gift)
    {
        yield return new WaitForSeconds(arriveTime);
        // Unity objects that were already destroyed compare equal to null, so the follow-up effect
        // is skipped if the spine is gone.
        if (null != spine)
        {
            UnityEngine.GameObject.Destroy(spine);
            PlaySpecialSpine(gift.ItemID, gift.to, gift.GameType);
        }
    }

    /// <summary>
    /// After arrival, destruction is scheduled lifeTime seconds later and a sound is looked up by
    /// the instance's name; -1 means no sound.
    /// </summary>
    IEnumerator WaitDestroyGiftSpine(GameObject spine, float arriveTime, float lifeTime)
    {
        yield return new WaitForSeconds(arriveTime);
        if (null != spine)
        {
            UnityEngine.GameObject.Destroy(spine, lifeTime);
            int audioID = ClientConfig.Instance.GetAudioID(spine.name);
            if (-1 != audioID)
            {
                AudioManager.Instance.PlayGameAudio(audioID);
            }
            
        }
        
    }


    /// <summary>
    /// Returns the module's own list rather than a copy, so any change by a caller alters the
    /// module's state.
    /// </summary>
    public List<int> GetGiftList()
    {
        return mListGift;
    }

    public List<int> GetInteractionList()
    {
        return mListInteraction;
    }

    //初始化礼物和互动的前针对玩家商店ID的列表
    private void InitGiftAndInteractionList()
    {
        // Scans every StoreItemPrototype once. Entries of any other type are skipped. Only items
        // with the interaction attribute are kept.
        var shopItemModule = ModuleManager.Instance.GetModule<ShopItemModule>();
        var backPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        List<PrototypeData> prototypeDataList = PrototypeManager.GetInstance().GetDataListByType("StoreItemPrototype");
        for (int i = 0; i < prototypeDataList.Count; i ++)
        {
            var storeItemPrototractor = prototypeDataList[i] as StoreItemPrototype;
            if (storeItemPrototractor == null)
            {
                continue;
            }
            var IsCanInteraction = storeItemPrototractor.GetPrototypeValue<bool>(ATTRIB_TYPE.TAttribType.TATTRIB_TYPE_SIT_DOWN_SPECIAL_INTERACTION);  //检查互动属性
            if (IsCanInteraction)
            {
                var storeItemId = storeItemPrototractor.GetPrototypeValue<int>(ATTRIB_TYPE.TAttribType.TATTRIB_TYPE_ID);
                // The store ID is mapped to the common item ID, because the bag check works on
                // common item IDs; the result decides the target list.
                var commonItemId = shopItemModule.GetItemPrototypeIDByStoreItemPrototypeID(storeItemId);
                var IsShowInBackPack = backPackModule.GetIsCanAddToBag(commonItemId);
                if (IsShowInBackPack)   //普通商店礼物
                {
                    mListGift.Add(storeItemId);
                }
                else
                {
                    mListInteraction.Add(storeItemId);
                }
            }

        }
    }
    

    //检查是否为到达后需播放特效的特殊spine
    private bool CheckSpine(int itemID)
    {
        // Only these three enum values count as special.
        if (itemID == (int)StoreSpecialEffectID.eFlower1 || itemID == (int)StoreSpecialEffectID.eFlower2
            || itemID == (int)StoreSpecialEffectID.eRing)
        {
            return true;
        }
        return false;
    }

    private void PlaySpecialSpine(int itemID, Vector3 to, string GameType)
    {
        // The effect prefab is looked up by item ID, and the method stops silently if there is no
        // string, resource or instance.
        string effectString = ClientConfig.Instance.GetEffectString(itemID);
        if (string.IsNullOrEmpty(effectString))
        {
            return;
        }
        GameObject gameObj = (GameObject)ResourcesManager.Instance.GetResources(effectString);
        if (null == gameObj)
        {
            return;
        }
        GameObject goo = GameObject.Instantiate(gameObj) as GameObject;
        if (null == goo)
        {
            return;
        }
        int audioID = ClientConfig.Instance.GetAudioID(goo.name);
        if (audioID != -1)
        {
            AudioManager.Instance.PlayGameAudio(audioID);
        }
        
        GiftSpineData giftSpinedata = ClientConfig.Instance.GetGiftSpineData(GameType);
        if (giftSpinedata == null)
        {
            return;
        }
        goo.transform.localScale = new Vector3(giftSpinedata.scale, giftSpinedata.scale, giftSpinedata.scale);
        goo.transform.position = to;
        // The effect is placed at the gift's arrival point and removed after one second.
        UnityEngine.GameObject.Destroy(goo, 1); 
    }

}
