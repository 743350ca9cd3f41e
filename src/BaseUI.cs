/*
 * Gives NGUI panels a shared lifecycle: Unity's Awake, Start, Update and OnDestroy call the
 * virtual hooks OnLoad, OnStart, OnUpdate and OnRelease, which subclasses override and chain to
 * base. The State property moves from Initial (Awake) to Loading (OnLoad or SetUI) to Ready, and
 * fires StateChanged on each real change. Ready is set only at the end of the OnLoadData
 * coroutine, which SetUIWhenOpening or LoadData starts on Game.Instance after it posts an OPEN_UI
 * notification carrying the panel. OnUpdate receives frames only in Ready. Optional NGUI tweens
 * slide or scale MainPanel, adding a tween component and destroying it once it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

/// <summary>
/// desc：基础UI Class
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    public bool isFullScreen = false;
    /// <summary>
    /// Target of every open and close tween and of SetAnimationPos; when null they all skip their
    /// work, and CloseTween still runs its callback at once.
    /// </summary>
    public UIPanel MainPanel = null;

    /// <summary>
    /// 是否有开启动画
    /// </summary>
    public bool isTweenOpen = true;

    /// <summary>
    /// 这个界面撒时开启的
    /// </summary>
    protected EnumObjectState state = EnumObjectState.None;

    public abstract EnumUIType GetUIType();

    /// <summary>
    /// Local position saved by SetAnimationPos that ClosePosTween slides back to; it stays the zero
    /// vector if SetAnimationPos never ran.
    /// </summary>
    private Vector3 m_OpenUITweenAnimationPos = Vector3.zero;
    /// <summary>
    /// 左 右 上 下 面板弹出和关闭的移动位置
    /// </summary>
    protected Vector3 m_Top = new Vector3(0, 110, 0);
    protected Vector3 m_Dowm = new Vector3(0, -110, 0);
    protected Vector3 m_Left = new Vector3(-110, 0, 0);
    protected Vector3 m_Right = new Vector3(110, 0, 0);
    protected Vector3 m_Origin = new Vector3(0, 0, 0);
    #region Hander

    /// <summary>
    /// Raised by the State setter with the panel, the new state and the old state, in that order.
    /// </summary>
    public event StateChangedHandler StateChanged;

    #endregion // Hander


    #region 属性

    public EnumObjectState State
    {
        get
        {
            return state;
        }
        protected set
        {
            // Assigning the current value does nothing, so listeners hear only real transitions;
            // for example, OnLoad sets Loading and a later SetUI sets Loading again, which fires
            // no second event.
            if (state != value)
            {
                EnumObjectState oldState = state;
                state = value;

                if (StateChanged != null)
                {
                    StateChanged(this, state, oldState); //通知界面状态发生变换
                }
            }
        }
    }
    #endregion

    #region METHODS
    /// <summary>
    /// Awake函数
    /// </summary>
    void Awake()
    {
        // Initial is set before OnLoad runs, so a subclass's OnLoad starts in Initial and its
        // base.OnLoad call moves the panel to Loading.
        State = EnumObjectState.Initial;
        //初始化框架物体
        InitBase();
        //执行加载
        OnLoad();
    }


    /// <summary>
    /// 初始化预设中定义的物体
    /// </summary>
    void InitBase()
    {
    }

    void Start()
    {
        // Slides MainPanel to the origin on its first frame, before the subclass's OnStart hook
        // runs.
        if (isTweenOpen && MainPanel != null)
        {
            OpenUIPosTween();
        }
        OnStart();
    }

    void Update()
    {
        // Frames that arrive while the panel is Initial or Loading are dropped until OnLoadData
        // finishes.
        if (State == EnumObjectState.Ready)
        {
            OnUpdate(Time.deltaTime);
        }
    }

    /// <summary>
    /// 释放
    /// </summary>
    public void Release()
    {
        // Closing reaches listeners before Destroy; Unity then calls OnDestroy, which runs
        // OnRelease and drops the state to None.
        State = EnumObjectState.Closing;

        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        OnRelease();
    }
    #endregion METHODS

    #region Event Handler

    /// <summary>
    /// 添加这个UI时执行的事件，可以使用这个来加载数据
    /// </summary>
    protected virtual void OnLoad()
    {
        State = EnumObjectState.Loading;
    }

    protected virtual void OnStart()
    {

    }

    /// <summary>
    /// 获取每帧，并且的I执行
    /// </summary>
    protected virtual void OnUpdate(float deltaTime)
    {

    }

    /// <summary>
    /// 当界面已经被构建时调用次方法  设置界面传递参数的数据
    /// </summary>
    /// <param name="uiParams"></param>
    public void SetUIWhenOpening(params object[] uiParams)
    {
        SetUI(uiParams);
    }

    /// <summary>
    /// 模态窗口
    /// </summary>
    /// <param name="handler"></param>
    public void SetModalEvent(OnTouchButtonHandler handler)
    {
    }

    /// <summary>
    /// 要做的任务，要在OnLoad之后，OnUpdate之前执行
    /// </summary>
    protected virtual void SetUI(params object[] uiParams)
    {
        State = EnumObjectState.Loading;
        // The coroutine runs on Game.Instance, so its lifetime follows that object rather than
        // this panel; it ends by setting Ready.
        Game.Instance.StartCoroutine(OnLoadData());
    }

    /// <summary>
    /// 删除并释放UI界面资源
    /// </summary>
    protected virtual void OnRelease()
    {
        State = EnumObjectState.None;
    }


    public void SetAnimationPos(Vector3 pos)
    {
        if (MainPanel == null)
            return;
        // Only x and y come from pos, and they are world coordinates; the panel keeps its own
        // world z. The resulting local position is stored for the close slide.
        float mainPanelPosZ = MainPanel.transform.position.z;
        MainPanel.transform.position = new Vector3(pos.x, pos.y, mainPanelPosZ);
        m_OpenUITweenAnimationPos = MainPanel.transform.localPosition;
    }

    public void LoadData()
    {
        Game.Instance.StartCoroutine(OnLoadData());
    }

    protected virtual IEnumerator OnLoadData()
    {
        // Waiting zero seconds still resumes on a later frame, so Ready is never reached in the
        // same frame that started the load.
        yield return new WaitForSeconds(0);

        //////发送通知消息
        Notification nc = new Notification("OPEN_UI", this, null);
        // The panel is both the sender and the Content of the OPEN_UI notification.
        nc.Content = this;
        nc.Send(false);

        State = EnumObjectState.Ready;
    }

    public virtual bool Hello(string command, object parameter)
    {
        return true;
    }



    /// <summary>
    /// 缩放动画开始
    /// </summary>
    protected virtual void OpenTween()
    {
        if (isTweenOpen && MainPanel != null)
        {
            // NGUI samples the curve and mixes from and to by its value. The curve starts at 0.5,
            // so the first frame shows 0.9. It peaks near 1.02 (0.8 + 0.2 × 1.1) at 80% of the
            // 0.25 s and settles at 1.
            TweenScale ts = MainPanel.gameObject.AddComponent<TweenScale>();
            ts.from = new Vector3(0.8f, 0.8f, 0.8f);
            ts.to = new Vector3(1f, 1f, 1f);
            ts.animationCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(0.8f, 1.1f), new Keyframe(1f, 1f));
            ts.duration = 0.25f;
            ts.method = UITweener.Method.Linear;
            ts.Play(true);
            EventDelegate.Add(ts.onFinished, () =>
            {
                // Removing the finished tween keeps repeated opens from piling TweenScale
                // components onto the panel.
                Destroy(ts);
            });
        }
    }

    protected virtual void OpenUIPosTween()
    {
        if (isTweenOpen && MainPanel != null)
        {
            TweenPosition tweenPosition = MainPanel.gameObject.AddComponent<TweenPosition>();
            tweenPosition.from = new Vector3(MainPanel.transform.localPosition.x, MainPanel.transform.localPosition.y, MainPanel.transform.localPosition.z);
            // Keeps z and uses the same overshooting curve; from y = -110 the panel appears at
            // -55, passes +11 at 80% of the time, and ends at 0.
            tweenPosition.to = new Vector3(0, 0, MainPanel.transform.localPosition.z);
            tweenPosition.animationCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(0.8f, 1.1f), new Keyframe(1f, 1f));
            tweenPosition.duration = 0.25f;
            tweenPosition.method = UITweener.Method.Linear;
            tweenPosition.Play(true);
            EventDelegate.Add(tweenPosition.onFinished, () =>
            {
                Destroy(tweenPosition);
            });
        }
    }


    /// <summary>
    /// Scales MainPanel from 1 to 0.8 in 0.2 s and starts the position slide alongside. The
    /// callback runs after the scale tween finishes, or immediately when no tween is played.
    /// </summary>
    void CloseTween(EventHandler callback)
    {
        if (isTweenOpen && MainPanel != null)
        {
            TweenScale ts = MainPanel.gameObject.AddComponent<TweenScale>();
            ts.from = new Vector3(1f, 1f, 1f);
            ts.to = new Vector3(0.8f, 0.8f, 0.8f);
            ts.animationCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(1.11f, 0.672f), new Keyframe(0, 0.37f));
            ts.duration = 0.2f;
            ts.method = UITweener.Method.Linear;
            ts.Play(true);
            EventDelegate.Add(ts.onFinished, () =>
            {
                if (callback != null)
                {
                    callback(this, null);
                }
                Destroy(ts);

            });
            ClosePosTween();
        }
        else if (callback != null)
        {
            callback(this, null);
        }
    }

    void ClosePosTween()
    {
        if (isTweenOpen && MainPanel != null)
        {
            TweenPosition tweenPosition = MainPanel.gameObject.AddComponent<TweenPosition>();
            // Starts from the local position of this component's own transform and ends at the
            // position saved by SetAnimationPos.
            tweenPosition.from = transform.localPosition;
            tweenPosition.to = m_OpenUITweenAnimationPos;
            tweenPosition.animationCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(1.11f, 0.672f), new Keyframe(0, 0.37f));
            tweenPosition.duration = 0.2f;
            tweenPosition.method = UITweener.Method.Linear;
            tweenPosition.Play(true);
            EventDelegate.Add(tweenPosition.onFinished, () =>
            {
                Destroy(tweenPosition);

            });
        }
    }
    #endregion Event Handler
}
