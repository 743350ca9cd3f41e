// Stand-in for the game server's web API (server list, marquee, WeChat info, feedback, payment) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public static class WebApi
    {
        // 跑马灯列表，时间都是字符串；运营后台 /hl 往里加（PaoMaDeng.cs）
        public static List<Dictionary<string, string>> HorseLamps = new List<Dictionary<string, string>>();

        public static Dictionary<string, Func<NameValueCollection, string>> Pages = new Dictionary<string, Func<NameValueCollection, string>>();   // 其他文件登记的地址 → 回答

        public static int mHttpPort;
        static int mTcpPort;
        static readonly byte[] mBlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");
        static readonly JsonSerializerOptions mJson = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Start(int httpPort, int tcpPort)
        {
            mHttpPort = httpPort;
            mTcpPort = tcpPort;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        Handle(context);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("web " + e.Message);
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                }
            }) { IsBackground = true }.Start();
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HasEntityBody)
            {
                form.Add(HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()));
            }
            string path = request.Url.AbsolutePath;
            Console.WriteLine("web << " + path + " " + string.Join("&", Array.ConvertAll(form.AllKeys, k => k + "=" + form[k])));

            if (path.StartsWith("/head/"))
            {
                Answer(context, "image/png", mBlankPng);
                return;
            }
            string text;
            switch (path)
            {
                case "/server_cfg":
                    if (form["cmd"] == "hl")
                    {
                        lock (Server.Lock)
                        {
                            text = JsonSerializer.Serialize(HorseLamps, mJson);
                        }
                    }
                    else
                    {
                        ServerList list = new ServerList { serverName = "本地服务器", serverVersion = "1.0.0", serverState = "1", showNotify = "0" };
                        list.list.Add(new ServerInfo { host = "127.0.0.1", port = mTcpPort.ToString() });
                        text = JsonSerializer.Serialize(list, mJson);
                    }
                    break;
                case "/wechat_info":
                    text = WeChatInfo(form["openid"] ?? "");
                    break;
                case "/retmsg":
                    // 留言只打在控制台上（上面的 web << 行）
                    text = "sucess";
                    break;
                case "/alipay":
                case "/wechat_pay":
                    // 未支付：交给支付替身的订单文本
                    text = "unpaid";
                    break;
                default:
                    Func<NameValueCollection, string> page;
                    if (Pages.TryGetValue(path, out page))
                    {
                        lock (Server.Lock)
                        {
                            text = page(form);
                        }
                        break;
                    }
                    context.Response.StatusCode = 404;
                    text = "";
                    break;
            }
            Answer(context, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        static string WeChatInfo(string openid)
        {
            string nickname = openid;
            uint sex = 1;
            lock (Server.Lock)
            {
                Account account;
                if (Server.Accounts.TryGetValue(openid, out account))
                {
                    nickname = account.mName;
                    sex = account.mSex;
                }
            }
            Dictionary<string, object> res = new Dictionary<string, object>
            {
                { "nickname", nickname },
                { "sex", sex },
                { "headimgurl", "http://127.0.0.1:" + mHttpPort + "/head/" + Uri.EscapeDataString(openid) },
            };
            return JsonSerializer.Serialize(res, mJson);
        }

        static void Answer(HttpListenerContext context, string type, byte[] body)
        {
            Console.WriteLine("web >> " + context.Request.Url.AbsolutePath + " " + body.Length);
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
