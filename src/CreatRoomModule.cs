/// <summary>
/// Exposes ten create-room settings as properties that read and write straight through to the table
/// returned by db.UnityDBCS.GetInstance().GetCreatRoomTable(), fetching that table again on every
/// get and set. The class holds none of the setting values itself, so whatever storage or
/// persistence that table has applies to every change. A value set here is visible to any other
/// code reading the same table, and the reverse also holds. IPControl maps onto the table's
/// IpControl member, and every other property maps onto the member with its own name. The
/// constructor opts the module into automatic registration with ModuleManager. OnLoad caches the
/// PlayerData module in mPlayerData before base.OnLoad runs.
/// </summary>
public class CreatRoomModule : BaseObject
{
    public PlayerData mPlayerData;
    public CreatRoomModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        
        base.OnLoad();
    }
    protected override void OnRelease()
    {
        
        base.OnRelease();
    }

    public bool AAPay
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().AAPay = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().AAPay;
        }
    }

    public int ConsumID
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().ConsumID = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().ConsumID;
        }
    }

    public int GameType
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().GameType = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().GameType;
        }
    }

    public int QiPai
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().QiPai = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().QiPai;
        }
    }

    public int Multiple
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().Multiple = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().Multiple;
        }
    }

    public int PaiXu
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().PaiXu = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().PaiXu;
        }
    }

    public bool ShunQing
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().ShunQing = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().ShunQing;
        }
    }

    public bool SanQing
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().SanQing = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().SanQing;
        }
    }

    public bool IPControl
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().IpControl = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().IpControl;
        }
    }

    public int SetTime
    {
        set
        {
            db.UnityDBCS.GetInstance().GetCreatRoomTable().SetTime = value;
        }
        get
        {
            return db.UnityDBCS.GetInstance().GetCreatRoomTable().SetTime;
        }
    }

}
