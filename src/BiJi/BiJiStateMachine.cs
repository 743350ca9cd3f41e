/*
 * Drives the scene's state objects: assigning State enters the new state at once, and update runs
 * its execute each time it is called.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateMachine
    {
        BiJiGameBaseScene mOwner;
        BiJiState mState;
        ulong mActionID;
        public BiJiStateMachine(BiJiGameBaseScene scenes)
        {
            //default state
            mOwner = scenes;
            mState = null;
        }

        public BiJiState State
        {
            get { return mState; }
            // The value must be non-null. No leave is called on the outgoing state.
            set
            {
                mState = value;
                mState.enter(mOwner);
            }
        }

        public void update()
        {
            if (State != null)
            {
                State.execute(mOwner);
            }
        }
    }
}
