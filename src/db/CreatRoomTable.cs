using System;

namespace db
{   // 创建房间界面 管理器 
    public class CreatRoomTable
    {
        /// <summary>
        /// Key for t_creatroom. It is looked up by role ID.
        /// </summary>
        public UInt64 ID = 0;//唯一主键
        public bool AAPay = true;//是否aa支付
        public int ConsumID = 1080;//游戏消耗局数
        public int GameType = 1;//游戏类型
        public int QiPai = 1;	//起牌方式
        public int Multiple = 1;	//牌型倍数（番型）
        public int PaiXu = 1;	//排序方式
        public bool ShunQing = true;
        public bool SanQing = true;
        public bool IpControl = true;

        /// <summary>
        /// Defaults apply until QuerCreatRoomTable finds a saved row.
        /// </summary>
        public int SetTime = 3;	//出牌时间
    }
}
