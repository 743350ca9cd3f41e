/*
 * Fades bg to alpha 0 over 0.18 seconds, then loads the BeginGame scene.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {
    public GameObject bg;
    // Use this for initialization
    void Start() {
        EventDelegate.Add(TweenAlpha.Begin(bg, 0.18f, 0).onFinished, () =>
        {
            Application.LoadLevel("BeginGame");
        });
    }
}
