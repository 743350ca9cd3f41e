// Stand-in for the game server's web API: the activity configuration (activity); this server has no activity.
namespace GameServer
{
    public static class Activity
    {
        public static void Register()
        {
            // 活动配置：<r><view><url>图片地址</url><open_notice>1 弹出公告</open_notice></view></r>
            WebApi.Pages["/activity"] = form => "<r/>";
        }
    }
}
