/*
 * Row type for the t_setting table, keyed by ID, which QuerySettingTable matches against a role
 * ID. The field defaults apply until a stored row replaces the cached object.
 */
using System;

namespace db
{
    //设置界面数据库结构
    public class SettingTable
    {
        public UInt64 ID = 0;//唯一主键
        public UInt64 RoomID = 0;
        public bool Sound = true;//是否静音
        public bool EffectSound = true;//是否开启游戏效果音乐
        public bool Speak = true;
        public bool PaoMaDeng = true;//跑马灯开关
        public bool Shake = true;//是否开启摇一摇开关
        public bool MaskFriendApply = true;//是否开启屏蔽好友申请开关
        public string RoomType = string.Empty;
        public float MusicVolum = 1f;
        public float SoundVolum = 1f;
        public string bg = "bg1";
        public bool ManDaRin = true;
    }
}
