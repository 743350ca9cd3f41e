// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch and gesture events; a tap of the player stand-in raises the touch ones.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>What a touch event carries.</summary>
    public class Gesture { }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void GestureHandler(Gesture gesture);

        public static event GestureHandler On_TouchStart;
        public static event GestureHandler On_TouchDown;
        public static event GestureHandler On_TouchUp;
#pragma warning disable CS0067 // a tap has no swipe or drag
        public static event GestureHandler On_Swipe;
        public static event GestureHandler On_SwipeEnd;
        public static event GestureHandler On_DragStart;
        public static event GestureHandler On_Drag;
        public static event GestureHandler On_DragEnd;
#pragma warning restore CS0067

        static bool mTouchEnabled = true;

        /// <summary>Turns the touch events on or off.</summary>
        public static void SetEnabled(bool enable) { mTouchEnabled = enable; }

        /// <summary>A finger put down and lifted at the screen point: the pointer moves there, then start, down, up.</summary>
        public static void Tap(Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
            if (!mTouchEnabled) return;
            Gesture gesture = new Gesture();
            if (On_TouchStart != null) On_TouchStart(gesture);
            if (On_TouchDown != null) On_TouchDown(gesture);
            if (On_TouchUp != null) On_TouchUp(gesture);
        }
    }
}
