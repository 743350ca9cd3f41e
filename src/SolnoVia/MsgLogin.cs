using ProtoBuf;

namespace SolnoVia
{
    // 登录（本项目自定的交换：C→S LOGIN MsgLogin{账号, 密码}，S→C LOGIN MsgLoginRet）

    [ProtoContract]
    public class MsgLogin
    {
        [ProtoMember(1)] public string acc;
        [ProtoMember(2)] public string pwd;         // 微信登录没有密码
    }

    [ProtoContract]
    public class MsgLoginRet
    {
        [ProtoMember(1)] public MsgPlayerInfo player_info;
        [ProtoMember(2)] public long server_time;   // unix 秒
    }
}
