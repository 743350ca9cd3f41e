// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch and gesture events; headless, no touch raises them.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>What a touch event carries.</summary>
    public class Gesture { }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void GestureHandler(Gesture gesture);

#pragma warning disable CS0067 // nothing touches the screen headless
        public static event GestureHandler On_TouchStart;
        public static event GestureHandler On_TouchDown;
        public static event GestureHandler On_TouchUp;
        public static event GestureHandler On_Swipe;
        public static event GestureHandler On_SwipeEnd;
        public static event GestureHandler On_Drag;
        public static event GestureHandler On_DragEnd;
#pragma warning restore CS0067

        static bool mTouchEnabled = true;

        /// <summary>Turns the touch events on or off.</summary>
        public static void SetEnabled(bool enable) { mTouchEnabled = enable; }
    }
}
