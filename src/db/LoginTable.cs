/*
 * Row type for the t_login table, keyed by ID and cached by UnityDBCS.
 */
using System;

namespace db
{
    //登录界面数据库结构
    public class LoginTable
    {
        public int ID = 0;//唯一主键
        public string Acc = String.Empty;//账号密码
        public string Pwd = string.Empty;
        public int ChannelID = 0;//登录渠道
        public int BindType = 0;
    }
}
