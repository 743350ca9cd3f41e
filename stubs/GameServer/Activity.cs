// Stand-in for the game server's web API: the activity configuration (activity): one activity with the blank image, the notice and invite texts.
namespace GameServer
{
    public static class Activity
    {
        // 文字里的 \n 两个字符由界面换成换行
        public const string NOTICE = "欢迎来到比鸡麻将！\\n新玩家的邮箱里有一封送房卡的欢迎邮件，记得领取。";
        public const string INVITE = "输入邀请你的好友的 ID，提交后成为他邀请的玩家。";

        public static void Register()
        {
            // 活动配置：<r><view><url>图片地址</url><open_notice>1 弹出公告</open_notice></view><notice>公告</notice><invite>邀请</invite></r>
            WebApi.Pages["/activity"] = form => "<r><view><url>http://127.0.0.1:" + WebApi.mHttpPort + "/head/activity</url></view><notice>" + NOTICE + "</notice><invite>" + INVITE + "</invite></r>";
        }
    }
}
