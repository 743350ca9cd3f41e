/*
 * Parses typed command strings and sends them to the server. IWantAddSomeThings splits the text on
 * '/'. "AddItem/id/count" becomes an MsgUpdateValue sent under "GM", and "AddMoney/amount" becomes
 * an MsgInt sent under "AM". Any other shape, or an empty field, shows MessageConfig string 40
 * instead.
 */
using SolnoVia;

public class GMModule : BaseObject
{
    public GMModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {

        base.OnLoad();
    }
    protected override void OnRelease()
    {


        base.OnRelease();
    }



    /// <summary>
    /// 复制标签的值
    /// </summary>
    /// <param name="str"></param>
    public void CopyLabelValue(string str)
    {

    }

    /// <summary>
    /// 我想添加点什么
    /// </summary>
    public void IWantAddSomeThings(string msg)
    {
        if (msg == null)
            return;
        // Example: "AddItem/0/20" splits into three parts and gives id 0 and count 20.
        // "AddMoney/5000" splits into two parts and gives money 5000. "AddItem//20" has an empty
        // id and shows the error message.
        string[] msgs = msg.Split('/');

        //AddItem/0/20
        if (msgs.Length == 3 && "AddItem" == msgs[0])
        {
            if (msgs[1].Length <= 0 || msgs[2].Length <= 0)
            {
                ShowErrorMessage();
                return;
            }

            // Only empty fields are rejected above, so non-numeric text reaches int.Parse, which
            // throws a FormatException.
            int id = int.Parse(msgs[1]);
            int num = int.Parse(msgs[2]);
            SendAddItem(msgs[0], id, num);
        }
        //AddMoney/5000
        else if (msgs.Length == 2 && "AddMoney" == msgs[0])
        {
            if (msgs[1].Length <= 0)
            {
                ShowErrorMessage();
                return;
            }
            long money = long.Parse(msgs[1]);
            SendAddMoney(money);
        }
        else {
            ShowErrorMessage();
        }

    }

    private void SendAddItem(string msg, int id, int num)
    {
        MsgUpdateValue sendMsg = new MsgUpdateValue();
        // The command word itself, "AddItem", travels in str_0 next to the id and count.
        sendMsg.str_0 = msg;
        sendMsg.ext32_0 = id;
        sendMsg.ext32_1 = num;
        Net.NetManager.GetInstance().SendMsgToServer("GM", sendMsg);
    }

    private void SendAddMoney(long money)
    {
        MsgInt sendMsg = new MsgInt();
        sendMsg.value = money;
        Net.NetManager.GetInstance().SendMsgToServer("AM", sendMsg);
    }

    private void ShowErrorMessage()
    {
        GameMessage.ShowMessage(MessageConfig.Instance.GetString(40));
    }

    public void TestAddItem()
    {
    }
}
