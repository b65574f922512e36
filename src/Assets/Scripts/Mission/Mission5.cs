/*
 * Runs one puzzle scene in which a man must get a takeout item to a window. Each button checks
 * which bag item is selected and either advances the scene or calls DoFail with a named branch. A
 * DoFail branch plays tweens and delayed calls, records a collectible and ends on a numbered fail
 * screen. Hair grows one stage per tap, and two single wooden frames merge into a double frame
 * that winds the fullest hair. After the jump, the man and background swing in a loop while Update
 * replays the winding animation, and success needs the takeout selected near the window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
	public class Mission5 : MissionBase
	{
		private Window_Bag Bag;
		public RectTransform BG;
		public Image Chat;
		public Image ChatNeed;
		public Cat Man;
		public Image ManClimb;
		public ExchangeImage Climb;
		public Image ManFright;
		public Image ManFall;
		public RectTransform ManTakeoff;
		public RectTransform ManJump;
		public RectTransform Window;
		public Image ChatA;
		public Image ChatAngry;
		public Image ManCutHair;
		public Image ManDrownedRat;
		public Image Water;
		public Image WaterClimb;
		public Image Hair;
		public Image HairLittle;
		public Image HairMid;
		public Image HairMuch;
		public Image HairWinding;
		public Image WoodenFrameLeft;
		public Image WoodenFrameRight;
		public PlayFrameBySprites HairWindingAnim;
		public Image CutHair;
		public Image CutHair1;
		public Image CutHair2;
		public Image CutHair3;
		public Image ReceiveTakeOut;
		/// <summary>
		/// Counts Btn_Double taps; only the second and later taps schedule the frame merge.
		/// </summary>
		private int PickNumber;
		/// <summary>
		/// Seconds until the winding animation replays. It stays at zero, and so inactive, until
		/// Btn_Jump sets it.
		/// </summary>
		private float m_Timer;
		private int Pick;

		private void Start()
		{
			Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
			// Blocks taps through the loading background until ChatNeed's fade finishes: one
			// second in, then one second back out.
			UIRoot.Instance.m_LoadingBg.raycastTarget = true;
			Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
			ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
			{
				UIRoot.Instance.m_LoadingBg.raycastTarget = false;
			});
			Bag.GetItem(GameDataManager.GetItemInfo("M4Takeout"), false);
			// Transparent pixels below 0.1 alpha ignore taps, so only the visible hair shape
			// responds.
			HairMid.alphaHitTestMinimumThreshold = 0.1f;
			HairMuch.alphaHitTestMinimumThreshold = 0.1f;
		}

		public override void DoFail(string operationName)
		{
			base.DoFail(operationName);
			if (operationName == "HairLoss")
			{
				ChatA.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				ChatAngry.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				// Water appears at 2 seconds and the fail screen at 3.5, so the drowned image
				// shows for 1.5 seconds.
				CoroutineManager.Instance.DelayStart(2f, delegate
				{
					SoundManager.Instance.PlayEffect(SoundName.effect_Water);
					Water.SetActive(true);
					Man.SetActive(false);
					ManDrownedRat.SetActive(true);
				});
				GameDataManager.AddCollect("M11Collect1", MissionType.Mission11);
				CoroutineManager.Instance.DelayStart(3.5f, delegate
				{
					Window_Result.Fail(16);
				});
			}
			else if (operationName == "CutHair")
			{
				Man.SetActive(false);
				ManCutHair.SetActive(true);
				CutHair.SetActive(true);
				// Picks the cut image by current hair stage: Hair and HairLittle map to CutHair1,
				// HairMid to CutHair2 and HairMuch to CutHair3. With HairWinding showing, none
				// matches and only CutHair appears.
				if (Hair.isActiveAndEnabled)
				{
					Hair.SetActive(false);
					CutHair1.SetActive(true);
				}
				else if (HairLittle.isActiveAndEnabled)
				{
					HairLittle.SetActive(false);
					CutHair1.SetActive(true);
				}
				else if (HairMid.isActiveAndEnabled)
				{
					HairMid.SetActive(false);
					CutHair2.SetActive(true);
				}
				else if (HairMuch.isActiveAndEnabled)
				{
					HairMuch.SetActive(false);
					CutHair3.SetActive(true);
				}
				ChatA.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				ChatAngry.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				CoroutineManager.Instance.DelayStart(2f, delegate
				{
					SoundManager.Instance.PlayEffect(SoundName.effect_Water);
					Water.SetActive(true);
					ManCutHair.SetActive(false);
					ManDrownedRat.SetActive(true);
				});
				GameDataManager.AddCollect("M11Collect2", MissionType.Mission11);
				CoroutineManager.Instance.DelayStart(3.5f, delegate
				{
					Window_Result.Fail(17);
				});
			}
			else if (operationName == "WomanAngry")
			{
				// The callbacks chain a 0.8 s run, a 3 s climb, a 2 s delay, a 1 s fall and a 1 s
				// shake, about 7.8 s in all. The 9 s fail timer below starts at the call,
				// separately from this chain.
				Man.CatRun(new Vector2(-75f, -863f), 0.8f, delegate
				{
					Man.SetActive(false);
					ManClimb.SetActive(true);
					Climb.PlayAnim();
					BG.DOAnchorPos(new Vector2(0f, 500f), 1.5f, false).SetEase(Ease.Linear);
					ManClimb.rectTransform.DOAnchorPos(new Vector2(8f, -300f), 3f, false).SetEase(Ease.Linear).OnComplete(delegate
					{
						Climb.StopAnim();
						ChatA.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
						ChatAngry.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
						SoundManager.Instance.PlayEffect(SoundName.effect_WomanAngry);
						CoroutineManager.Instance.DelayStart(2f, delegate
						{
							ManClimb.SetActive(false);
							WaterClimb.SetActive(true);
							ManFright.SetActive(true);
							ManFright.rectTransform.DOAnchorPos(new Vector2(-8f, -1000f), 1f, false).OnComplete(delegate
							{
								BG.DOShakePosition(1f, new Vector2(50f, 30f), 10, 90f, false, true).SetEase(Ease.Linear);
								ManFright.SetActive(false);
								ManFall.SetActive(true);
							});
						});
					});
				});
				GameDataManager.AddCollect("M11Collect3", MissionType.Mission11);
				CoroutineManager.Instance.DelayStart(9f, delegate
				{
					Window_Result.Fail(18);
				});
			}
		}

		public override void Succ()
		{
			base.Succ();
			// Pausing the looping swing keeps the man at the window during the one second before
			// the result screen.
			ManJump.DOPause();
			BG.DOPause();
			ReceiveTakeOut.SetActive(true);
			CoroutineManager.Instance.DelayStart(1f, delegate
			{
				Window_Result.Succ();
			});
		}

		public void Btn_Man()
		{
			// Finishing any running chat fade lets the next fade start from its end state.
			Chat.DOComplete();
			ChatNeed.DOComplete();
			// Handing over the takeout at the door starts the WomanAngry failure; otherwise the
			// request chat replays.
			if (Bag.IsSelect("M4Takeout"))
			{
				Bag.UseItem(true);
				this.DoFail("WomanAngry");
			}
			else
			{
				Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
			}
		}

		public void Btn_Hair()
		{
			if (Bag.IsSelect("M4Scissors"))
			{
				Bag.UseItem(true);
				this.DoFail("CutHair");
			}
			// The double frame works only on the fullest hair, turning it into HairWinding and
			// recording SetM4DoubleWoodenFrame.
			if (Bag.IsSelect("M4DoubleWoodenFrame") && this.HairMuch.isActiveAndEnabled)
			{
				Bag.UseItem(true);
				this.HairMuch.SetActive(false);
				this.HairWinding.SetActive(true);
				this.WoodenFrameLeft.SetActive(true);
				this.WoodenFrameRight.SetActive(true);
				GameDataManager.SetOperation("SetM4DoubleWoodenFrame");
			}
			else if (this.HairMuch.isActiveAndEnabled)
			{
				this.DoFail("HairLoss");
			}
			else if (this.Hair.isActiveAndEnabled)
			{
				this.Hair.SetActive(false);
				this.HairLittle.SetActive(true);
			}
			else if (this.HairLittle.isActiveAndEnabled)
			{
				this.HairLittle.SetActive(false);
				this.HairMid.SetActive(true);
			}
			else if (this.HairMid.isActiveAndEnabled)
			{
				this.HairMid.SetActive(false);
				this.HairMuch.SetActive(true);
				GameDataManager.SetOperation("HairMuchDown");
				// If the frames were set earlier, the hair that just grew to full winds at once.
				if (GameDataManager.GetOperation("SetM4DoubleWoodenFrame") && this.HairMuch.isActiveAndEnabled)
				{
					this.HairMuch.SetActive(false);
					this.HairWinding.SetActive(true);
				}
			}
		}

		public void Btn_Double()
		{
			this.PickNumber++;
			// For example, the first tap leaves PickNumber at 1 and does nothing. The second tap
			// makes it 2 and swaps two single frames for a double one after 0.6 s.
			if (this.PickNumber > 1)
			{
				CoroutineManager.Instance.DelayStart(0.6f, delegate
				{
					Bag.DeleteItem("M4OneWoodenFrame");
					Bag.DeleteItem("M4OneWoodenFrame");
					Bag.PopAddItem("M4DoubleWoodenFrame", true, true);
					GameDataManager.SetOperation("SetTwoScissors");
					Debug.Log("11-4");
				});
			}
		}

		public void Btn_Jump()
		{
			GameDataManager.SetOperation("ManJump");
			Man.SetActive(false);
			ManTakeoff.gameObject.SetActive(true);
			// Jumps to y = -810 with height 50 in one hop over 0.8 s, then hands off to the swing.
			this.ManTakeoff.DOJumpAnchorPos(new Vector2(0f, -810f), 50f, 1, 0.8f, false).OnComplete(delegate
			{
				ManTakeoff.gameObject.SetActive(false);
				this.HairWindingAnim.Play();
				this.m_Timer = 5.9f;
				this.ManJump.gameObject.SetActive(true);
				// A loop count of -1 with Yoyo swings the man and background back and forth every
				// 3 s until Succ pauses them.
				this.ManJump.DOAnchorPos(new Vector2(0f, 0f), 3f, false).SetEase(Ease.OutCubic).SetLoops(-1, LoopType.Yoyo);
				this.BG.DOAnchorPos(new Vector2(17.5f, 0f), 3f, false).SetEase(Ease.OutCubic).SetLoops(-1, LoopType.Yoyo);
			});
		}

		public void Btn_Window()
		{
			// Success needs the takeout selected and the swinging man's anchor within 400 units of
			// the window's anchor.
			if (this.Bag.IsSelect("M4Takeout") && Vector2.Distance(this.ManJump.anchoredPosition, this.Window.anchoredPosition) < 400f)
			{
				this.Bag.UseItem(true);
				this.Succ();
			}
		}

		private void Update()
		{
			// Counts down only while positive. Once it dips below zero, it resets to 5.9 s and
			// replays, repeating indefinitely.
			if (this.m_Timer > 0f)
			{
				this.m_Timer -= Time.deltaTime;
			}
			if (this.m_Timer < 0f)
			{
				this.m_Timer = 5.9f;
				this.HairWindingAnim.Play();
			}
		}

		public void SetTwoScissors()
		{
		}
	}
}
