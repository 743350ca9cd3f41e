// Stand-in for the game server: the daily sign-in (SIGN).
using System;
using SolnoVia;

namespace GameServer
{
    public static class SignIn
    {
        public static readonly long[] Rewards = { 100, 200, 300, 400, 500, 600, 1000 };   // 连续第 1..7 天的金币

        public static void Register()
        {
            Server.Commands["SIGN"] = RevcSignIn;
        }

        // C→S SIGN，S→C SIGN MsgPlayerInfo{checkin_7day_count, reward_7day_time}；今天第一次签到时还带上加过奖励的 money
        static void RevcSignIn(Session session, byte[] body)
        {
            Account account = session.mAccount;
            uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long today = now / 86400;
            long lastDay = account.mSignInTime / 86400;
            MsgPlayerInfo ret = new MsgPlayerInfo();
            if (lastDay != today)
            {
                // 昨天签过就连续加一天，断了或满 7 天从第 1 天算
                account.mSignInCount = lastDay == today - 1 && account.mSignInCount < (ulong)Rewards.Length ? account.mSignInCount + 1 : 1;
                account.mSignInTime = now;
                account.mMoney += Rewards[account.mSignInCount - 1];
                ret.money = account.mMoney;
            }
            ret.checkin_7day_count = account.mSignInCount;
            ret.reward_7day_time = account.mSignInTime;
            session.Send("SIGN", ret);
        }
    }
}
