/*
 * Plays the armature's "aapeople" animation on start with a play count of 0, which DragonBones
 * loops endlessly.
 */
using UnityEngine;

public class HallEffect : MonoBehaviour {
    DragonBones.UnityArmatureComponent mUnityArmatureComponent;

    // Use this for initialization
    void Start ()
    {
        mUnityArmatureComponent = GetComponent<DragonBones.UnityArmatureComponent>();
        mUnityArmatureComponent.animation.Play("aapeople", 0);

    }
}
