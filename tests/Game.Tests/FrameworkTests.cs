using GAMETimer;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void NotificationReachesItsObservers()
    {
        string first = null, second = null;
        ControllerHandler h1 = n => first = (string)n.Content;
        ControllerHandler h2 = n => second = (string)n.Content;
        MessageController.Instance.AddNotification("FWTEST_N", h1);
        MessageController.Instance.AddNotification("FWTEST_N", h2);

        new Notification("FWTEST_N", this, "hello").Send();
        MessageController.Instance.RemoveNotification("FWTEST_N", h1);
        new Notification("FWTEST_N", this, "again").Send();
        MessageController.Instance.RemoveNotification("FWTEST_N", h2);

        Assert.Equal("hello", first);
        Assert.Equal("again", second);
    }

    [Fact]
    public void ClickReachesTheButtonHandler()
    {
        GameObject button = new GameObject("FwTestButton");
        ButtonScript clicked = null;
        int p1 = 0, p2 = 0;
        object pressed = null;
        UIManager.SetButtonEventHandler(button, EnumButtonEvent.OnClick, (obj, args, a, b) => { clicked = obj; p1 = a; p2 = b; }, 3, 4);
        UIManager.SetButtonEventHandler(button, EnumButtonEvent.OnPress, (obj, args, a, b) => pressed = args);

        button.SendMessage("OnPress", true);
        button.SendMessage("OnClick");

        Assert.Same(button.GetComponent<ButtonScript>(), clicked);
        Assert.Equal(3, p1);
        Assert.Equal(4, p2);
        Assert.Equal(true, pressed);

        UIManager.RemoveButtonAllEventHandler(button);
        clicked = null;
        button.SendMessage("OnClick");
        Assert.Null(clicked);
        UnityEngine.Object.DestroyImmediate(button);
    }

    [Fact]
    public void TimerFiresOnTheFrameLoop()
    {
        int once = 0, repeat = 0;
        GlobalTimerTrigger.AddTimerEvent(() => once++, 1);
        int id = GlobalTimerTrigger.AddTimerEvent(() => repeat++, TimeUnit.Second, true);

        // 一秒多一点的帧
        float start = Time.time;
        while (Time.time - start < 2.05f)
        {
            Engine.Step();
        }
        GlobalTimerTrigger.RemoveTimerEvent(id);
        Engine.Step();

        Assert.Equal(1, once);
        Assert.Equal(2, repeat);
    }
}

/// <summary>
/// 界面要 Game（BaseUI 用 Game.Instance 跑协程）：用 ClientFixture 起好的客户端
/// </summary>
[Collection("Client")]
public class FrameworkScreenTests
{
    [Fact]
    public void ScreenOpensFromItsViewFileAndCloses()
    {
        UIManager.GetInstance().OpenUI(EnumUIType.RegisterGUI);
        RegisterGUI ui = UIManager.GetInstance().GetUI<RegisterGUI>(EnumUIType.RegisterGUI);
        Assert.NotNull(ui);
        Assert.True(UIManager.GetInstance().IsOPenState(EnumUIType.RegisterGUI));
        Assert.NotNull(ui.mButtonCancel);

        // SetUI 后一帧 OnLoadData 发 OPEN_UI，界面 Ready
        Engine.Step();
        Engine.Step();
        Assert.Equal(EnumObjectState.Ready, ui.State);

        // 取消按钮关闭界面，帧末销毁
        ui.mButtonCancel.SendMessage("OnClick");
        Assert.False(UIManager.GetInstance().IsOPenState(EnumUIType.RegisterGUI));
        Engine.Step();
        Assert.True(ui == null);
    }
}
