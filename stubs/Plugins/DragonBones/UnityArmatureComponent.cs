// Stand-in for DragonBones' UnityArmatureComponent: the armature's animation player (no art headless).
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        readonly Animation mAnimation = new Animation();
        public Animation animation { get { return mAnimation; } }
    }

    public class Animation
    {
        public string lastAnimationName { get; private set; }

        /// <summary>Plays the animation playTimes times (0 is for ever).</summary>
        public void Play(string animationName, int playTimes)
        {
            lastAnimationName = animationName;
        }
    }
}
