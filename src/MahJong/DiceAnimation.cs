/*
 * Plays the dice roll. ShowAnimation starts a coroutine and the roll sound. The coroutine shows a
 * looping sprite animation, then after 0.5 s sends "MJ_BK_ET", removes the animation and shows the
 * two static dice from the current MahJongGameScenes' CurrDicelist. After 3 more seconds it clears
 * and hides all three sprites and sends "MJ_DE_FN".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SolnoVia;
using UnityEngine;
using GAMEAudio;

namespace MahJong
{
    public class DiceAnimation : MonoBehaviour
    {
        public UISprite mSpriteDiceAnimation;
		public UISprite mSpriteDiceLeft;
		public UISprite mSrpiteDiceRight;

        public void ShowAnimation(TMahJongState state)
        {
            StartCoroutine(CallAnimation());

			AudioManager.Instance.PlayGameAudio(10002003);
        }

		//动画效果
		IEnumerator CallAnimation()
		{
			//开始动画
			StartAnimation();
			//等待0.5秒
			yield return new WaitForSeconds(0.5f);
			//结束动画
			EndAnimation();
			//等待3秒
			yield return new WaitForSeconds(3);
			//隐藏骰子背景
			MaskAnimation();
		}

		//开始动画
        void StartAnimation()
        {
            mSpriteDiceAnimation.gameObject.SetActive(true);

            // A new UISpriteAnimation is added on each roll, and EndAnimation destroys it, so
            // rolls do not stack animations on the sprite.
            UISpriteAnimation playerAnimation = mSpriteDiceAnimation.gameObject.AddComponent<UISpriteAnimation>();
            if (null == playerAnimation)
            {
                return;
            }

			playerAnimation.loop = true;

            // The frame name prefix and speed come from DynamicDiceData in MahJongCardConfig.
            playerAnimation.namePrefix = MahJongCardConfig.Instance.DynamicDiceData.tex;
            playerAnimation.framesPerSecond = MahJongCardConfig.Instance.DynamicDiceData.speed;
        }

		//结束动画, 显示骰子点数
		void EndAnimation()
		{
            // "MJ_BK_ET" is sent before any of the checks below, so it goes out even when no dice
            // faces are shown.
            Notification notify = new Notification("MJ_BK_ET", this, null);
            notify.Send();

			//删除骰子动画特效
			UISpriteAnimation playerAnimation = mSpriteDiceAnimation.GetComponent<UISpriteAnimation>();

			if(null != playerAnimation)
			{
				GameObject.Destroy(playerAnimation);
			}

			MahJongGameScenes gameScenes = Game.Instance.CurScene as MahJongGameScenes;

			// Without a mahjong scene or dice values, the rolling sprite stays visible until
			// MaskAnimation hides it.
			if(null == gameScenes)
			{
				return;
			}

			//如果骰子的点数列表为空
			if(gameScenes.CurrDicelist.Count <= 0)
			{
				return;
			}

			mSpriteDiceAnimation.spriteName = string.Empty;
			
			mSpriteDiceAnimation.gameObject.SetActive(false);

			mSpriteDiceLeft.gameObject.SetActive(true);
			mSrpiteDiceRight.gameObject.SetActive(true);

			//获得骰子左边点数
			mSpriteDiceLeft.spriteName = MahJongCardConfig.Instance.GetStaticDiceTexture(gameScenes.CurrDicelist[0]);

			//获得骰子右边点数
			mSrpiteDiceRight.spriteName = MahJongCardConfig.Instance.GetStaticDiceTexture(gameScenes.CurrDicelist[1]);

			AudioManager.Instance.StopEffectAudio(10002003);
		}

		//骰子动画结束后, 隐藏骰子背景
		void MaskAnimation()
		{
			mSpriteDiceLeft.spriteName = string.Empty;
			mSrpiteDiceRight.spriteName = string.Empty;
			mSpriteDiceAnimation.spriteName = string.Empty;
			
			mSpriteDiceAnimation.gameObject.SetActive(false);
			mSpriteDiceLeft.gameObject.SetActive(false);
			mSrpiteDiceRight.gameObject.SetActive(false);

			//发送消息
			Notification notify = new Notification("MJ_DE_FN", this, null);
			notify.Send();
		}

		// 获取骰子的点数
		uint RandomDice()
		{
			// Range with int arguments excludes the upper bound, so this returns 1 to 6.
			return (uint)UnityEngine.Random.Range(1, 7);
		}
    }
}
