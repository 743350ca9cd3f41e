/*
 * Forwards game-scene calls to the effect components held in its fields: the waiting spinner, the
 * open-card animation and the banker animation, which is given the seat it should fly to. It keeps
 * no state of its own.
 */
using UnityEngine;
using SolnoVia;
using BiJi;


public class BiJiCommonEffect : MonoBehaviour {
    public MahJongWaitEffect mNiuNiuWaitEffect;
    public BiJiShowDownEffect mNiuNiuShowDownEffect;
    public BiJiBankerEffect mNiuNiuBankerEffect;
    public BiJiStartOpenCardEffect mBiJiStartOpenCardEffect;
    public void PlayWaitEffect()
    {
        mNiuNiuWaitEffect.PlaySpineEffect(MahJongGlobal.WaitGame);
    }
    public void StopWaitGameEffect()
    {
        mNiuNiuWaitEffect.StopSpineEffect();
    }

    public void PlayOpenCardEffect()
    {
        mBiJiStartOpenCardEffect.PlayOpenCardEffect();
    }

    public void PlayMahJongBankerEffect(BiJiBaseSeats seats)
    {
        mNiuNiuBankerEffect.PlayerBankerEffectEffect(seats);
    }

}
