// Stand-in for the game server's web API: phone binding by SMS code (sms, sms_bind, sms_bind_check); the "SMS" is a console line.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public static class Sms
    {
        public static Dictionary<string, string> Codes = new Dictionary<string, string>();   // 手机号 → 发出的验证码
        public static Dictionary<string, string> Bound = new Dictionary<string, string>();   // pid → 绑定的手机号
        static Random mRandom = new Random();

        public static void Register()
        {
            WebApi.Pages["/sms"] = SendCode;
            WebApi.Pages["/sms_bind"] = BindPhone;
            WebApi.Pages["/sms_bind_check"] = CheckBind;
        }

        // pid, phone → "success"
        static string SendCode(NameValueCollection form)
        {
            string phone = form["phone"] ?? "";
            string code = mRandom.Next(100000, 1000000).ToString();
            Codes[phone] = code;
            Console.WriteLine("sms to " + phone + ": " + code);
            return "success";
        }

        // pid, phone, code → "success" 或 "fail"
        static string BindPhone(NameValueCollection form)
        {
            string phone = form["phone"] ?? "";
            string code;
            if (!Codes.TryGetValue(phone, out code) || code != form["code"])
            {
                return "fail";
            }
            Codes.Remove(phone);
            Bound[form["pid"] ?? ""] = phone;
            return "success";
        }

        // pid → "1" 已绑定，"0" 未绑定
        static string CheckBind(NameValueCollection form)
        {
            return Bound.ContainsKey(form["pid"] ?? "") ? "1" : "0";
        }
    }
}
