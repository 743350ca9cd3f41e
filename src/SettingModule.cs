/*
 * Exposes the player's settings as properties that read and write fields of the settings table
 * held by UnityDBCS, which is queried for the player's PID at load. The setters here call no save;
 * SaveSettingState stamps the PID and persists the table. Two setters have side effects:
 * ManDaRinState pushes the value to AudioManager, and BG sends a refresh notification. The help
 * tab type lives only in this module.
 */
using UnityEngine;
using db;

/// <summary>模块类，负责设置的参数信息。</summary>
public class SettingModule : BaseObject
{
    /// <summary>玩家的数据信息模块对象。</summary>
    public PlayerData mPlayerData;

    /// <summary>
    /// Stays JingDianGDY until TABTPYE is set; it is not stored in the settings table.
    /// </summary>
    private EnumGameHelpTab enumTabTpye = EnumGameHelpTab.JingDianGDY;            //点击帮助弹出框要显示的字牌类型
    /// <summary>构造函数。</summary>
    public SettingModule()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>模块加载初始化方法。</summary>
    protected override void OnLoad()
    {
        // PlayerData must already be registered, because its PID selects which settings row is
        // queried.
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        UnityDBCS.GetInstance().QuerySettingTable(mPlayerData.PID);
        base.OnLoad();
    }

    /// <summary>模块释放清理方法。</summary>
    protected override void OnRelease()
    {
        base.OnRelease();
    }
    //**************************** 业务逻辑方法 ****************************
    /// <summary>获取设置面板中的音乐音量值。</summary>
    public float MusicVolum
    {
        get
        {
            // Every accessor goes through GetInstance().GetSetingTable() on each use, so it always
            // reflects whatever table is current.
            return UnityDBCS.GetInstance().GetSetingTable().MusicVolum;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().MusicVolum = value;
        }
    }

    /// <summary>获取设置面板中的音效音量值。</summary>
    public float SoundVolum
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().SoundVolum;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().SoundVolum = value;
        }
    }

    /// <summary>获取设置面板中的音乐开关状态信息。</summary>
    public bool MusicSettingState
    {
        get
        {
            // The music switch is backed by the Sound field, while the sound-effect switch uses
            // EffectSound.
            return UnityDBCS.GetInstance().GetSetingTable().Sound;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().Sound = value;
        }
    }

    /// <summary>获取设置面板中的音效开关状态。</summary>
    public bool SoundEffictSettingState
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().EffectSound;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().EffectSound = value;
        }
    }

    public bool ManDaRinState
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().ManDaRin;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().ManDaRin = value;
            // The value is read back through the getter after the write, so AudioManager receives
            // the stored value.
            AudioManager.Instance.ManDaRinState = ManDaRinState;
        }
    }

    public bool PaoMaDengSettingState
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().PaoMaDeng;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().PaoMaDeng = value;
        }
    }

    /// <summary>获取设置面板中表情的开关状态信息。</summary>
    public bool SpeakSettingState
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().Speak;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().Speak = value;
        }
    }

    /// <summary>获取设置面板中的震动开关状态信息。</summary>
    public bool ShakeSettingState
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().Shake;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().Shake = value;
        }
    }

    public bool FriendApplySettingState
    {
        get
        {
            // Backed by MaskFriendApply, so true corresponds to the mask field being set.
            return UnityDBCS.GetInstance().GetSetingTable().MaskFriendApply;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().MaskFriendApply = value;
        }
    }

    public ulong RoomID
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().RoomID;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().RoomID = value;
        }
    }

    public string BG
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().bg;
        }
        set
        {
            // The notification is sent after the write, so listeners that read BG see the new
            // value.
            UnityDBCS.GetInstance().GetSetingTable().bg = value;
            Notification notificationRefreshBG = new Notification("BiJi_GUI_REFRESHBG", this, null);
            notificationRefreshBG.Send();
        }
    }

    public string RoomTypeSettingState
    {
        get
        {
            return UnityDBCS.GetInstance().GetSetingTable().RoomType;
        }
        set
        {
            UnityDBCS.GetInstance().GetSetingTable().RoomType = value;
        }
    }

    /// <summary>保存玩家的设置信息。</summary>
    public void SaveSettingState()
    {
        // The ID is set to the current PID before saving, so the saved row belongs to this player
        // even if the table was loaded without one.
        UnityDBCS.GetInstance().GetSetingTable().ID = mPlayerData.PID;
        UnityDBCS.GetInstance().OnSaveSettingTable();
    }

    /// <summary>帮助弹出框要显示类型的Get和Set方法</summary>
    public EnumGameHelpTab TABTPYE
    {
        set { this.enumTabTpye = value; }
        get { return enumTabTpye; }
    }
}
