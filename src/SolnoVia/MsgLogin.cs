using ProtoBuf;

namespace SolnoVia
{
    // 登录（本项目自定的交换：C→S LOGIN MsgString{账号}，S→C LOGIN MsgLoginRet）

    [ProtoContract]
    public class MsgLoginRet
    {
        [ProtoMember(1)] public MsgPlayerInfo player_info;
        [ProtoMember(2)] public long server_time;   // unix 秒
    }
}
