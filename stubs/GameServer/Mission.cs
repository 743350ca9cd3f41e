// Stand-in for the game server: mission data (MISSION); there are no missions.
namespace GameServer
{
    public static class Mission
    {
        public static void Register()
        {
            Server.Commands["MISSION"] = RevcAskMissionData;
        }

        // C→S MISSION（空），S→C MISSION（空）
        static void RevcAskMissionData(Session session, byte[] body)
        {
            if (session.mAccount == null)
            {
                return;
            }
            session.Send("MISSION", new byte[0]);
        }
    }
}
