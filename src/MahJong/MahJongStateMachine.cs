/*
 * Drives the room's states: assigning State calls leave on the old state and enter on the new one,
 * and update runs the current state's execute on each call.
 */
namespace MahJong
{
    /// <summary>
    /// 麻将房间状态机：设置状态时先离开旧状态再进入新状态，update 每帧执行当前状态
    /// </summary>
    public class MahJongStateMachine
    {
        MahJongGameScenes mOwner;
        MahJongState mState;

        public MahJongStateMachine(MahJongGameScenes scenes)
        {
            mOwner = scenes;
            mState = null;
        }

        public MahJongState State
        {
            get { return mState; }
            // A null value throws at enter; assigning the same instance again runs its leave and
            // enter again.
            set
            {
                if (mState != null)
                {
                    mState.leave(mOwner);
                }
                mState = value;
                mState.enter(mOwner);
            }
        }

        public void update()
        {
            if (mState != null)
            {
                mState.execute(mOwner);
            }
        }
    }
}
