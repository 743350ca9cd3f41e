/*
 * Forwards CreateThreads and CloseThreads to the TcpClient singleton, so opening or closing
 * through either class acts on one shared connection and receive thread.
 */
namespace Net
{
    /// <summary>
    /// 游戏服务器连接：和 TcpClient 用同一条 TCP 连接
    /// </summary>
    public class UdpClient
    {
        private static UdpClient mInstance;
        public static UdpClient GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new UdpClient();
            }
            return mInstance;
        }

        public void CreateThreads()
        {
            TcpClient.GetInstance().CreateThreads();
        }

        public void CloseThreads()
        {
            TcpClient.GetInstance().CloseThreads();
        }
    }
}
