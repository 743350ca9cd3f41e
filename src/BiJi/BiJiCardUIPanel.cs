/*
 * Drives the look of one card on the table: a face made of four sprites (hand, center, number and
 * background) plus an optional back sprite that is faded in when the face is hidden and out when
 * it is shown. The owner sets a target through ToMovePosition, then either tweens to it with
 * AddTPosition or snaps to it with AddToPos or RefreshPosition. Setters for selection, the raised
 * state and touchability restyle the sprites at once. SetCardInfo and the render methods look up
 * sprite names for the card's color and value in BiJiCardConfig.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace BiJi
{
	public class BiJiCardUIPanel : MonoBehaviour
	{
		public UISprite mHandZMSprite;
        public UISprite mCenterSprite;
		public UISprite mNumSprite;
		public UISprite mBGSprite;
		public int mIndex;
		private bool isUp;
		private BiJiHandCardGroup mCurCardGroup;
		private BiJiCard mCardInfo;
        private Vector3 mToMovePosition2;
		private bool mbIsSelected;
		public UISprite mBGBottomSprite;
		private int mCardindex;
		private bool mingPai;
		private bool mShowState;
		/// <summary>
		/// Depths of the four face sprites, recorded by the render methods in the order hand,
		/// center, number, background; each starts at 98.
		/// </summary>
		private int[] marrSpriteDepth = new int[]
		{
			98,
			98,
			98,
			98
		};
		private Vector3 mToMovePosition = default(Vector3);
		private bool mIsCanTouch = true;
		private bool canuseNow = true;
		/// <summary>
		/// Also enables or disables the card's BoxCollider, if it has one, so setting this false
		/// stops the card from taking touches.
		/// </summary>
		public bool canUseNow
		{
			get
			{
				return canuseNow;
			}
			set
			{
				canuseNow = value;
				BoxCollider component = base.gameObject.GetComponent<BoxCollider>();
				if (component != null)
				{
					component.enabled = canuseNow;
				}
			}
		}
		public Vector3 ToMovePosition
		{
			get
			{
				return this.mToMovePosition;
			}
			set
			{
				this.mToMovePosition = value;
			}
		}
        public Vector3 ToMovePosition2
        {
            get
            {
                return this.mToMovePosition2;
            }
            set
            {
                this.mToMovePosition2 = value;
            }
        }
		public BiJiCard CardInfo
		{
			get
			{
				return this.mCardInfo;
			}
		}
		public BiJiHandCardGroup CurCardGroup
		{
			get
			{
				return this.mCurCardGroup;
			}
			set
			{
				this.mCurCardGroup = value;
			}
		}
		public bool MingPai
		{
			get
			{
				return this.mingPai;
			}
			set
			{
				this.mingPai = value;
			}
		}
		/// <summary>
		/// Writing this recolors the face through SetSpriteColor, which leaves colors alone while
		/// the card is not touchable.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this.mbIsSelected;
			}
			set
			{
				this.mbIsSelected = value;
				this.SetSpriteColor(this.mbIsSelected);
			}
		}
		/// <summary>
		/// Writing this moves the card at once: y becomes 31 when raised and 0 otherwise, with x
		/// and z kept.
		/// </summary>
		public bool IsUp
		{
			get
			{
				return this.isUp;
			}
			set
			{
				this.isUp = value;
				this.SetSpritePos(this.isUp);
			}
		}
		/// <summary>
		/// Writing this toggles the collider and tints the face grey or white through
		/// SetCardCanTouch.
		/// </summary>
		public bool IsCanTouch
		{
			get
			{
				return this.mIsCanTouch;
			}
			set
			{
				this.mIsCanTouch = value;
				this.SetCardCanTouch(this.mIsCanTouch);
			}
		}
		public int CardIndex
		{
			get
			{
				return this.mCardindex;
			}
			set
			{
				this.mCardindex = value;
			}
		}
		/// <summary>
		/// Does nothing when no card is attached; the ints are cast to uint, so a negative value
		/// such as -1 is stored as 4294967295.
		/// </summary>
		public void SetCardLayoutInfo(int row, int column)
		{
			if (this.CardInfo == null)
			{
				return;
			}
			this.CardInfo.row = (uint)row;
			this.CardInfo.column = (uint)column;
		}
		/// <summary>
		/// Skips the tween when the card is already within 0.1 of the target on both x and y; z is
		/// not compared. Otherwise a 0.2 second TweenPosition runs to the target.
		/// </summary>
		public void AddTPosition()
		{
			if (Mathf.Abs(base.transform.localPosition.x - this.mToMovePosition.x) < 0.1f && Mathf.Abs(base.transform.localPosition.y - this.mToMovePosition.y) < 0.1f)
			{
				return;
			}
			TweenPosition.Begin(base.gameObject, 0.2f, this.mToMovePosition);
		}
		public void AddToPos()
		{
			base.transform.localPosition = this.mToMovePosition;
		}
		public void ResetCardInfo()
		{
			this.mCardInfo = null;
		}
		/// <summary>
		/// Null clears the card and draws nothing; otherwise the face is redrawn and SetCardRender
		/// hides the back sprite.
		/// </summary>
		public void SetCardInfo(BiJiCard info)
		{
			this.mCardInfo = info;
			if (this.mCardInfo == null)
			{
				return;
			}
			this.SetCardRender();
		}
		/// <summary>
		/// Same as SetCardInfo, but SetCardRender1 leaves the back sprite's alpha as it is.
		/// </summary>
		public void SetCardInfo1(BiJiCard info)
		{
			this.mCardInfo = info;
			if (this.mCardInfo == null)
			{
				return;
			}
			this.SetCardRender1();
		}
		/// <summary>
		/// True activates the object and draws as SetCardInfo does; false draws through
		/// SetCardsRender without activating it, which needs a non-null info and all four face
		/// sprites assigned.
		/// </summary>
		public void SetCardInfo(BiJiCard info, bool state)
		{
			this.mCardInfo = info;
			if (state)
			{
				base.gameObject.SetActive(true);
				this.SetCardRender();
                return;
			}
			this.SetCardsRender();
		}
		/// <summary>
		/// Shows only the back: the back sprite takes the background's depth and full alpha while
		/// the four face sprites go transparent.
		/// </summary>
		public void SetFirstCardAlpha()
		{
			base.gameObject.SetActive(true);
			this.mHandZMSprite.alpha = 0f;
			this.mCenterSprite.alpha = 0f;
			this.mNumSprite.alpha = 0f;
			this.mBGSprite.alpha = 0f;
			if (this.mBGBottomSprite != null)
			{
				this.mBGBottomSprite.depth = this.mBGSprite.depth;
				this.mBGBottomSprite.alpha = 1f;
			}
		}
		/// <summary>
		/// True reveals the face, hides the back and makes the card usable again; false shows the
		/// back with a fixed sprite name and hides the face, leaving the collider as it was.
		/// </summary>
		public void SetBottomAlpha(bool state)
		{
			if (state)
			{
                this.mHandZMSprite.alpha = 1f;
                this.mCenterSprite.alpha = 1f;
                this.mNumSprite.alpha = 1f;
                this.mBGSprite.alpha = 1f;
				if (this.mBGBottomSprite != null)
				{
					this.mBGBottomSprite.alpha = 0f;
				}
                this.canUseNow = true;
                BoxCollider component = base.gameObject.GetComponent<BoxCollider>();
                if (component != null)
                {
                    component.enabled = true;
                }
            }
			else
			{
                this.mHandZMSprite.alpha = 0f;
                this.mCenterSprite.alpha = 0f;
                this.mNumSprite.alpha = 0f;
                this.mBGSprite.alpha = 0f;
				if (this.mBGBottomSprite != null)
				{
					this.mBGBottomSprite.alpha = 1f;
					this.mBGBottomSprite.spriteName = "94";
				}
			}
		}
		/// <summary>
		/// Unlike SetBottomAlpha, false hides the back sprite too, so the card becomes invisible
		/// while its object stays active.
		/// </summary>
		public void SetCardAlpha(bool state)
		{
			if (state)
			{
                this.mHandZMSprite.alpha = 1f;
                this.mCenterSprite.alpha = 1f;
                this.mNumSprite.alpha = 1f;
                this.mBGSprite.alpha = 1f;
				if (this.mBGBottomSprite != null)
				{
					this.mBGBottomSprite.alpha = 0f;
				}
			}
			else
			{
                this.mHandZMSprite.alpha = 0f;
                this.mCenterSprite.alpha = 0f;
                this.mNumSprite.alpha = 0f;
                this.mBGSprite.alpha = 0f;
				if (this.mBGBottomSprite != null)
				{
					this.mBGBottomSprite.alpha = 0f;
				}
			}
		}
		/// <summary>
		/// Without a BoxCollider the method returns before changing any color. Otherwise an
		/// untouchable card is tinted grey (0.6, 0.6, 0.6) and a touchable one white.
		/// </summary>
		public void SetCardCanTouch(bool State)
		{
			BoxCollider component = base.gameObject.GetComponent<BoxCollider>();
			if (null == component)
			{
				return;
			}
			Color white = Color.white;
			if (!State)
			{
                white = new Color(0.6f, 0.6f, 0.6f);
			}
			component.enabled = State;
            this.mHandZMSprite.color = white;
            this.mCenterSprite.color = white;
			this.mNumSprite.color = white;
			this.mBGSprite.color = white;
		}
		/// <summary>
		/// Applies the looked-up sprite names to each assigned face sprite, records their depths
		/// and hides the back sprite; mCardInfo must be set.
		/// </summary>
		public void SetCardRender()
		{
			BiJicardInfo cardinfo = BiJiCardConfig.Instance.GetCardinfo(this.mCardInfo.color, this.mCardInfo.value);
			if (this.mHandZMSprite != null)
			{
				this.mHandZMSprite.spriteName = cardinfo.colTex;
			}
			if (this.mCenterSprite != null)
			{
				this.mCenterSprite.spriteName = cardinfo.cenTex;
			}
			if (this.mNumSprite != null)
			{
				this.mNumSprite.spriteName = cardinfo.numTex;
			}
            if (this.mHandZMSprite != null)
            {
                this.marrSpriteDepth[0] = this.mHandZMSprite.depth;
            }
            if (this.mCenterSprite != null)
            {
                this.marrSpriteDepth[1] = this.mCenterSprite.depth;
            }
			if (this.mNumSprite != null)
			{
				this.marrSpriteDepth[2] = this.mNumSprite.depth;
			}
			if (this.mBGSprite != null)
			{
				this.marrSpriteDepth[3] = this.mBGSprite.depth;
			}
			if (this.mBGBottomSprite != null)
			{
				this.mBGBottomSprite.alpha = 0f;
			}
		}
        public void SetCardRender1()
        {
            BiJicardInfo cardinfo = BiJiCardConfig.Instance.GetCardinfo(this.mCardInfo.color, this.mCardInfo.value);
            if (this.mHandZMSprite != null)
            {
                this.mHandZMSprite.spriteName = cardinfo.colTex;
            }
            if (this.mCenterSprite != null)
            {
                this.mCenterSprite.spriteName = cardinfo.cenTex;
            }
            if (this.mNumSprite != null)
            {
                this.mNumSprite.spriteName = cardinfo.numTex;
            }
            if (this.mHandZMSprite != null)
            {
                this.marrSpriteDepth[0] = this.mHandZMSprite.depth;
            }
            if (this.mCenterSprite != null)
            {
                this.marrSpriteDepth[1] = this.mCenterSprite.depth;
            }
            if (this.mNumSprite != null)
            {
                this.marrSpriteDepth[2] = this.mNumSprite.depth;
            }
            if (this.mBGSprite != null)
            {
                this.marrSpriteDepth[3] = this.mBGSprite.depth;
            }
        }
		/// <summary>
		/// Unlike SetCardRender, this has no null checks on the sprites and leaves the back sprite
		/// untouched.
		/// </summary>
		public void SetCardsRender()
		{
			BiJicardInfo cardinfo = BiJiCardConfig.Instance.GetCardinfo(this.mCardInfo.color, this.mCardInfo.value);
            this.mHandZMSprite.spriteName = cardinfo.colTex;
            this.mCenterSprite.spriteName = cardinfo.cenTex;
            this.mNumSprite.spriteName = cardinfo.numTex;
            this.marrSpriteDepth[0] = this.mHandZMSprite.depth;
            this.marrSpriteDepth[1] = this.mCenterSprite.depth;
            this.marrSpriteDepth[2] = this.mNumSprite.depth;
            this.marrSpriteDepth[3] = this.mBGSprite.depth;
		}
		/// <summary>
		/// Each card gets a band of 8 depth values from 98, so higher indices draw above lower
		/// ones. For index 2 the background gets 114, the three face sprites 117 and the back 118,
		/// which puts the back above the face.
		/// </summary>
		public void SetSpriteDepthByIndex(int index)
		{
			this.mIndex = index;
            this.mHandZMSprite.depth = 98 + index * 8 + 3;
            this.mCenterSprite.depth = 98 + index * 8 + 3;
			this.mNumSprite.depth = 98 + index * 8 + 3;
			this.mBGSprite.depth = 98 + index * 8;
			if (this.mBGBottomSprite != null)
			{
				this.mBGBottomSprite.depth = 98 + index * 8 + 4;
			}
		}
		/// <summary>
		/// Enter and leave both flip IsSelected, so an enter followed by a leave restores the
		/// earlier selection.
		/// </summary>
		public void MouserEnter()
		{
			this.IsSelected = !this.IsSelected;
		}
		public void DestoryObject()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		public void MouserLeave()
		{
			this.IsSelected = !this.IsSelected;
		}
		/// <summary>
		/// Returns early on untouchable cards so the grey tint from SetCardCanTouch is kept;
		/// otherwise a selected card turns BiJiGlobal.LightBlue and an unselected one white.
		/// </summary>
		public void SetSpriteColor(bool state)
		{
			if (!this.mIsCanTouch)
			{
				return;
			}
			Color white = Color.white;
			if (state)
			{
                white = BiJiGlobal.LightBlue;
			}
            this.mHandZMSprite.color = white;
            this.mCenterSprite.color = white;
			this.mNumSprite.color = white;
			this.mBGSprite.color = white;
		}
		public void SetSpritePos(bool state)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, (!state) ? 0f : 31f, base.transform.localPosition.z);
		}
		public void RefreshPosition()
		{
			base.transform.localPosition = this.ToMovePosition;
		}
		/// <summary>
		/// The one null check on mHandZMSprite also stands for the center and number sprites.
		/// </summary>
		public void RefreshCardState(bool state)
		{
			this.mShowState = state;
			base.gameObject.SetActive(state);
			float num = (!state) ? BiJiGlobal.MinAlpha : BiJiGlobal.MaxAlpha;
			if (this.mHandZMSprite != null)
            {
                this.mHandZMSprite.alpha = num;
                this.mCenterSprite.alpha = num;
				this.mNumSprite.alpha = num;
			}
			if (this.mBGSprite != null)
			{
				this.mBGSprite.alpha = num;
			}
		}
		/// <summary>
		/// The face sprites get MinAlpha whatever the state; the flag only decides whether the
		/// object is active.
		/// </summary>
		public void RefreshButtomState(bool state)
		{
			this.mShowState = state;
			base.gameObject.SetActive(state);
			if (this.mHandZMSprite != null)
            {
                this.mHandZMSprite.alpha = BiJiGlobal.MinAlpha;
                this.mCenterSprite.alpha = BiJiGlobal.MinAlpha;
                this.mNumSprite.alpha = BiJiGlobal.MinAlpha;
			}
			if (this.mBGSprite != null)
			{
				this.mBGSprite.alpha = BiJiGlobal.MinAlpha;
			}
		}
		/// <summary>
		/// Face at MaxAlpha and back at MinAlpha; the object is active only when state is true.
		/// </summary>
		public void RefreshMingPaiButtomState(bool state)
		{
			this.mShowState = state;
			base.gameObject.SetActive(state);
			if (this.mHandZMSprite != null)
            {
                this.mHandZMSprite.alpha = BiJiGlobal.MaxAlpha;
                this.mCenterSprite.alpha = BiJiGlobal.MaxAlpha;
                this.mNumSprite.alpha = BiJiGlobal.MaxAlpha;
			}
			if (this.mBGSprite != null)
			{
				this.mBGSprite.alpha = BiJiGlobal.MaxAlpha;
			}
			if (this.mBGBottomSprite != null)
			{
				this.mBGBottomSprite.alpha = BiJiGlobal.MinAlpha;
			}
		}
		/// <summary>
		/// Runs only when bottom is false and a back sprite exists: the back starts at alpha 0.6
		/// and DOTween.ToAlpha raises it to 1 over 0.06 seconds through the getter and setter
		/// lambdas.
		/// </summary>
		public void PlayerAlphaAnimation(bool bottom = true)
		{
			if (!bottom && this.mBGBottomSprite != null)
			{
				this.mBGBottomSprite.alpha = 0.6f;
				DOTween.ToAlpha(() => this.mBGBottomSprite.color, delegate(Color x)
				{
					this.mBGBottomSprite.color = x;
				}, 1f, 0.06f);
			}
		}
		/// <summary>
		/// Starts all four face sprites at alpha 0.6 and tweens each to 1 over 0.06 seconds; the
		/// null check on mHandZMSprite stands for the other three.
		/// </summary>
		public void PlayerMingPaiAlphaAnimation()
		{
			if (null != this.mHandZMSprite)
			{
                this.mHandZMSprite.alpha = 0.6f;
                this.mBGSprite.alpha = 0.6f;
                this.mCenterSprite.alpha = 0.6f;
                this.mNumSprite.alpha = 0.6f;
                DOTween.ToAlpha(() => this.mHandZMSprite.color, delegate(Color x)
				{
                    this.mHandZMSprite.color = x;
				}, 1f, 0.06f);
                DOTween.ToAlpha(() => this.mBGSprite.color, delegate(Color x)
                {
                    this.mBGSprite.color = x;
                }, 1f, 0.06f);
                DOTween.ToAlpha(() => this.mCenterSprite.color, delegate(Color x)
                {
                    this.mCenterSprite.color = x;
                }, 1f, 0.06f);
                DOTween.ToAlpha(() => this.mNumSprite.color, delegate(Color x)
				{
					this.mNumSprite.color = x;
				}, 1f, 0.06f);
			}
		}
	}
}
