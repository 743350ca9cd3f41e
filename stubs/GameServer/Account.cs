// Stand-in for the game server: an account, kept in memory only.
using System.Collections.Generic;
using SolnoVia;

namespace GameServer
{
    public class Account
    {
        public const uint ROOM_CARD = 5009001;   // 房卡道具

        public string mAccountId;                // 账号（微信 openid，或 LoginGUI 输入的账号）
        public string mPassword;                 // 第一次登录时的密码（微信登录为空），登录前为 null
        public ulong mPid;
        public string mName;
        public long mMoney = 1000;
        public uint mSex = 1;
        public ulong mRoomId;
        public ulong mSignInCount;               // 连续签到天数
        public uint mSignInTime;                 // 上次签到时间（unix 秒）
        public string mInviter = "";             // 邀请人 ID（邀请界面提交的）
        public uint mLastIp;                     // 登录的地址（IPv4，高位在前）
        public Dictionary<uint, ulong> mItems = new Dictionary<uint, ulong>();   // 背包：道具 id → 数量

        public Account(string accountId, ulong pid)
        {
            mAccountId = accountId;
            mPid = pid;
            mName = "玩家" + pid;
            mItems[ROOM_CARD] = 10;
        }

        /// 玩家信息，每个字段都带上
        public MsgPlayerInfo ToPlayerInfo()
        {
            MsgPlayerInfo info = new MsgPlayerInfo();
            info.pid = mPid;
            info.uid = (uint)mPid;
            info.name = mName;
            info.username = mAccountId;
            info.money = mMoney;
            info.sex = mSex;
            info.level = 1;
            info.exp = 0;
            info.rmb = 0;
            info.safe_box = 0;
            info.last_ip = mLastIp;
            info.vip_time = 0;
            info.vip_level = 0;
            info.vip_exp = 0;
            info.flag_bit = 0;
            info.channel_id = 0;
            info.dynamic_msg = mInviter;
            info.create_time = 0;
            info.head_portrait = 0;
            info.get_bonus_count = 0;
            info.reward_7day_time = mSignInTime;
            info.checkin_7day_count = mSignInCount;
            info.last_get_bonus_time = 0;
            info.like = 0;
            info.room_id = mRoomId;
            return info;
        }
    }
}
