/*
 * Runs an in-game tips window that pauses the game while open and pages through tip images for the
 * current mission. Open derives the mission id and calls ShowTyep, which picks one of three
 * panels: already-unlocked tips, an offer to unlock a first tip, or a no-tips notice. Tips are
 * unlocked either free (when the "BuyAllTips" setting or IsWhiteBag is true) or after a successful
 * rewarded ad, through SaveTipData followed by NowUnlockImage. nowMisAreadyBuyTipIDs and nowIndex
 * are the shared paging state; Close resets both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
	public class Window_AlreadyBuyTip : WindowBase
	{
		/// <summary>
		/// Tip IDs shown in the pager; EnterTip replaces and sorts it, NowUnlockImage appends to
		/// it, and nowIndex indexes into it.
		/// </summary>
		private List<string> nowMisAreadyBuyTipIDs = new List<string>();

		public Image m_TipImage;

		public RectTransform m_TipImageConent;

		public Image m_BtnPreImage;

		public Image m_BtnNextImage;

		public Image m_MaskImage;

		public Text m_titleText;

		private GameObject tipPanel;

		private GameObject firstBuyPanel;

		public Text firstBuyPanelYes;

		public Text firstBuyPanelNo;

		public Text NoBuyPanelYes;

		public Text m_firstBuyText;

		private GameObject noTipPanel;

		public Image m_videoImage;

		public GameObject BtnShopFirstPanel;

		public GameObject BtnShopNextPanel;

		public Text BtnShopTextFirst;

		public Text BtnShopTextNext;

		private AspectRatioFitter m_AspectRatioFitter;

		/// <summary>
		/// Index into nowMisAreadyBuyTipIDs of the tip on screen; OnBtnPreTouch can leave it at -1,
		/// after which the next OnBtnNextTouch brings it back to 0.
		/// </summary>
		private int nowIndex = 0;

		private int infoCount;

		private Vector2 initPos;

		private int m_MissionId;

		/// <summary>
		/// All three panels start hidden so that only the branch ShowTyep picks becomes visible.
		/// </summary>
		private void Awake()
		{
			initPos = ((RectTransform)base.transform).anchoredPosition;
			initPos.y += 50f;
			tipPanel = base.transform.Find("TipsPanel").gameObject;
			firstBuyPanel = base.transform.Find("FirstBuyPanel").gameObject;
			noTipPanel = base.transform.Find("NoBuyPanel").gameObject;
			tipPanel.SetActive(value: false);
			firstBuyPanel.SetActive(value: false);
			noTipPanel.SetActive(value: false);
			m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
		}

		public override void Init(WindowName Name)
		{
			base.Init(Name);
		}

		public override void Open()
		{
			base.Open();
			firstBuyPanelYes.text = LanguageManager.Instance.GetText("124");
			firstBuyPanelNo.text = LanguageManager.Instance.GetText("125");
			NoBuyPanelYes.text = LanguageManager.Instance.GetText("124");
			// The shop buttons appear only on the Ios and Google platforms.
			if (GameDataManager.m_Platform == GamePlatform.Ios || GameDataManager.m_Platform == GamePlatform.Google)
			{
				BtnShopFirstPanel.SetActive(value: true);
				BtnShopNextPanel.SetActive(value: true);
			}
			else
			{
				BtnShopFirstPanel.SetActive(value: false);
				BtnShopNextPanel.SetActive(value: false);
			}
			// Pauses with argument 0 here; Close resumes with argument 1, so the two calls must
			// stay paired.
			GameDataManager.GamePause(0, true);
			// The mission id is the current mission enum value plus one, e.g. an enum value of 2
			// gives id 3.
			m_MissionId = (int)(MissionManager.Instance.m_MissionNow.m_MissionName + 1);
			ShowTyep();
		}

		public override void Close()
		{
			base.Close();
			GameDataManager.GamePause(1, true);
			nowIndex = 0;
			infoCount = 0;
			nowMisAreadyBuyTipIDs.Clear();
		}

		private bool IsNowMissionAreadyBuyTip()
		{
			return TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId).Count > 0;
		}

		/// <summary>
		/// Chooses the visible panel; ShowReward calls back into this method after each unlock, so
		/// the panel state is recomputed every time a tip is added.
		/// </summary>
		private void ShowTyep()
		{
			if (IsNowMissionAreadyBuyTip())
			{
				tipPanel.SetActive(value: true);
				firstBuyPanel.SetActive(value: false);
				noTipPanel.SetActive(value: false);
				if (GameDataManager.GetSetttingData("BuyAllTips", defaultValue: false))
				{
					ShowReward();
				}
				EnterTip();
				return;
			}
			// EnterFisrtTip ignores unlock state, so it returns null only when no tip of the
			// mission is purchasable at all.
			if (EnterFisrtTip() == null)
			{
				tipPanel.SetActive(value: false);
				firstBuyPanel.SetActive(value: false);
				noTipPanel.SetActive(value: true);
				return;
			}
			noTipPanel.SetActive(value: false);
			// Free unlock path: one tip is unlocked immediately instead of showing the offer panel
			// with text "191".
			if (GameDataManager.GetSetttingData("BuyAllTips", defaultValue: false) || GameDataManager.IsWhiteBag)
			{
				ShowReward();
				tipPanel.SetActive(value: true);
				firstBuyPanel.SetActive(value: false);
			}
			else
			{
				tipPanel.SetActive(value: false);
				firstBuyPanel.SetActive(value: true);
				m_firstBuyText.text = LanguageManager.Instance.GetText("191");
			}
		}

		/// <summary>
		/// Rebuilds the pager from the mission's unlocked tips and positions it on the first tip
		/// whose conditions are not yet met, or on the last tip if all are met; an empty list
		/// closes the window.
		/// </summary>
		private void EnterTip()
		{
			m_videoImage.SetActive(isActive: false);
			infoCount = 0;
			nowMisAreadyBuyTipIDs.Clear();
			nowMisAreadyBuyTipIDs = TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId);
			// Exchange sort into ascending string order, not numeric: ["9","10","2"] becomes
			// ["10","9","2"] at i=1, then ["10","2","9"] at i=2.
			for (int i = 1; i < nowMisAreadyBuyTipIDs.Count; i++)
			{
				for (int j = 0; j < i; j++)
				{
					if (string.Compare(nowMisAreadyBuyTipIDs[i], nowMisAreadyBuyTipIDs[j]) < 0)
					{
						string id = nowMisAreadyBuyTipIDs[j];
						nowMisAreadyBuyTipIDs[j] = nowMisAreadyBuyTipIDs[i];
						nowMisAreadyBuyTipIDs[i] = id;
					}
				}
			}
			if (nowMisAreadyBuyTipIDs.Count > 0)
			{
				// With a single tip there is nothing to page through, so Next and the video marker
				// only appear when another tip can still be unlocked.
				if (nowMisAreadyBuyTipIDs.Count == 1)
				{
					m_BtnPreImage.gameObject.SetActive(value: false);
					m_BtnNextImage.gameObject.SetActive(value: false);
					m_videoImage.SetActive(isActive: false);
					ShowLastImage();
					if (IsCheckOk(nowMisAreadyBuyTipIDs[0]))
					{
						if (CheckBuy() != null)
						{
							m_BtnNextImage.SetActive(isActive: true);
							m_videoImage.SetActive(isActive: true);
						}
						else
						{
							m_BtnPreImage.gameObject.SetActive(value: false);
							m_BtnNextImage.gameObject.SetActive(value: false);
							firstBuyPanel.SetActive(value: false);
						}
					}
					else
					{
						if (CheckBuy() != null)
						{
							m_BtnNextImage.SetActive(isActive: true);
							m_videoImage.SetActive(isActive: true);
						}
					}
				}
				else
				{
					m_BtnPreImage.gameObject.SetActive(value: false);
					m_videoImage.SetActive(isActive: false);
					// Stays -1 when every tip's conditions are already met.
					int uncheckedIndex = -1;
					for (int k = 0; k < nowMisAreadyBuyTipIDs.Count; k++)
					{
						string id = nowMisAreadyBuyTipIDs[k];
						if (!IsCheckOk(id))
						{
							ShowImageById(id);
							uncheckedIndex = k;
							break;
						}
					}
					if (uncheckedIndex > -1)
					{
						if (uncheckedIndex + 1 == nowMisAreadyBuyTipIDs.Count)
						{
							m_videoImage.SetActive(isActive: false);
							m_BtnNextImage.gameObject.SetActive(value: false);
							if (CheckBuy() != null)
							{
								m_videoImage.SetActive(isActive: true);
								m_BtnNextImage.gameObject.SetActive(value: true);
							}
							if (nowMisAreadyBuyTipIDs.Count == 1)
							{
								m_BtnPreImage.gameObject.SetActive(value: false);
							}
							else
							{
								m_BtnPreImage.gameObject.SetActive(value: true);
							}
							ShowLastImage();
						}
						else
						{
							// The first tip has nothing before it, so Previous is hidden.
							if (uncheckedIndex == 0)
							{
								m_BtnPreImage.gameObject.SetActive(value: false);
								if (uncheckedIndex + 1 == nowMisAreadyBuyTipIDs.Count)
								{
									if (CheckBuy() != null)
									{
										m_videoImage.SetActive(isActive: true);
										m_BtnNextImage.gameObject.SetActive(value: true);
									}
									else
									{
										m_BtnNextImage.gameObject.SetActive(value: false);
										firstBuyPanel.SetActive(value: false);
									}
								}
							}
							else
							{
								m_BtnPreImage.gameObject.SetActive(value: true);
							}
							m_BtnNextImage.gameObject.SetActive(value: true);
						}
					}
					else
					{
						// All tips satisfied: show the last one, and keep Next only if CheckBuy
						// finds another tip to unlock.
						ShowLastImage();
						m_BtnPreImage.gameObject.SetActive(value: true);
						m_BtnNextImage.gameObject.SetActive(value: true);
						if (CheckBuy() != null)
						{
							m_videoImage.SetActive(isActive: true);
							m_BtnNextImage.gameObject.SetActive(value: true);
						}
						else
						{
							m_BtnNextImage.gameObject.SetActive(value: false);
							firstBuyPanel.SetActive(value: false);
						}
					}
				}
				RefreshToalGold();
			}
			else
			{
				Close();
			}
		}

		private bool isShowLast(int index)
		{
			if (index + 1 == nowMisAreadyBuyTipIDs.Count)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// On an empty list nowIndex becomes -1 and ShowImage does nothing; the mask alpha is set
		/// to 100/255, about 0.39.
		/// </summary>
		public void ShowLastImage()
		{
			nowIndex = nowMisAreadyBuyTipIDs.Count - 1;
			ShowImage(nowIndex);
			Color color = m_MaskImage.color;
			color.a = 100f / 255f;
			m_MaskImage.color = color;
		}

		/// <summary>
		/// Appends the new ID but redraws the current index, so the view only moves to the new tip
		/// when the user presses Next.
		/// </summary>
		public void NowUnlockImage(string ID)
		{
			nowMisAreadyBuyTipIDs.Add(ID);
			ShowImage(nowIndex);
			if (nowMisAreadyBuyTipIDs.Count > 0)
			{
				m_BtnPreImage.gameObject.SetActive(value: true);
			}
		}

		/// <summary>
		/// Out-of-range indexes are ignored. The aspect ratio comes from the sprite rect, e.g. 800
		/// by 600 gives 1.333.
		/// </summary>
		private void ShowImage(int index)
		{
			if (nowMisAreadyBuyTipIDs.Count > 0 && index > -1 && index < nowMisAreadyBuyTipIDs.Count)
			{
				TipsInfo tipInfoByID = TipManager.Instance.GetTipInfoByID(nowMisAreadyBuyTipIDs[index]);
				m_titleText.text = LanguageManager.Instance.GetText(tipInfoByID.TipLanguage);
				Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.takeout2textures, tipInfoByID.PicName);
				m_TipImage.sprite = sprite;
				m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
			}
		}

		/// <summary>
		/// Shows the first matching ID and moves nowIndex to it; an unknown ID changes nothing.
		/// </summary>
		private void ShowImageById(string id)
		{
			for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
			{
				if (nowMisAreadyBuyTipIDs[i].Equals(id))
				{
					ShowImage(i);
					nowIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// Going below 0 shows nothing; at index 0 Previous is hidden.
		/// </summary>
		public void OnBtnPreTouch()
		{
			nowIndex--;
			if (nowIndex >= 0)
			{
				m_BtnNextImage.gameObject.SetActive(value: true);
				ShowImage(nowIndex);
				if (nowIndex == 0)
				{
					m_BtnPreImage.gameObject.SetActive(value: false);
				}
				m_videoImage.SetActive(isActive: false);
			}
		}

		/// <summary>
		/// Inside the list it pages forward. Past the end it tries to unlock the next purchasable
		/// tip: free when BuyAllTips or IsWhiteBag is set, otherwise after a successful rewarded
		/// ad. Up to two tips are added per press.
		/// </summary>
		public void OnBtnNextTouch()
		{
			nowIndex++;
			if (nowMisAreadyBuyTipIDs.Count > 1)
			{
				m_BtnPreImage.gameObject.SetActive(value: true);
			}
			if (nowIndex < nowMisAreadyBuyTipIDs.Count)
			{
				ShowImage(nowIndex);
				// On the last tip, Next stays visible only while CheckBuy reports a tip that can
				// still be unlocked, so the following press takes the unlock path below.
				if (nowIndex + 1 >= nowMisAreadyBuyTipIDs.Count)
				{
					if (CheckBuy() != null)
					{
						m_videoImage.SetActive(isActive: true);
						m_BtnNextImage.SetActive(isActive: true);
					}
					else
					{
						m_BtnNextImage.SetActive(isActive: false);
					}
				}
				else
				{
					Debug.Log("===========OnBtnNextTouch===========1");
				}
				return;
			}
			TipsInfo nextTip = CheckBuy();
			if (nextTip != null)
			{
				if (GameDataManager.GetSetttingData("BuyAllTips", defaultValue: false) || GameDataManager.IsWhiteBag)
				{
					SaveTipData(nextTip.ID);
					NowUnlockImage(nextTip.ID);
					TipsInfo secondTip = CheckBuy();
					if (secondTip != null)
					{
						SaveTipData(secondTip.ID);
						NowUnlockImage(secondTip.ID);
						m_videoImage.SetActive(isActive: false);
						Debug.Log("添加第二次提示");
					}
					else
					{
						m_videoImage.SetActive(isActive: false);
						m_BtnNextImage.gameObject.SetActive(value: false);
					}
				}
				else if (AdManager.Instance.IsRewardAdOk())
				{
					// The unlock runs only inside the ad callback and only when isSucceed is true,
					// so a failed or skipped ad leaves nowIndex past the end of the list.
					AdManager.Instance.ShowRewardAd(delegate(bool isSucceed)
					{
						if (isSucceed)
						{
							SaveTipData(nextTip.ID);
							NowUnlockImage(nextTip.ID);
							Debug.Log("看广告成功 " + isSucceed);
							StartTalkingData.TalkingDataWatchAd();
							TipsInfo secondTip = CheckBuy();
							if (secondTip != null)
							{
								SaveTipData(secondTip.ID);
								NowUnlockImage(secondTip.ID);
								m_videoImage.SetActive(isActive: false);
								Debug.Log("添加第二次提示");
							}
							else
							{
								m_videoImage.SetActive(isActive: false);
								m_BtnNextImage.gameObject.SetActive(value: false);
							}
						}
					}, NotReadyMessage: false);
				}
				else
				{
					WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
				}
			}
			else
			{
				// Nothing left to unlock: step back onto the last valid index and hide Next.
				nowIndex--;
				m_BtnNextImage.gameObject.SetActive(value: false);
				firstBuyPanel.SetActive(value: false);
				m_BtnPreImage.gameObject.SetActive(value: true);
			}
		}

		/// <summary>
		/// Returns the first tip, in the order of the mission's tip list, that is purchasable and
		/// not yet unlocked, or null if there is none or the list is null.
		/// </summary>
		private TipsInfo CheckBuy()
		{
			TipsInfo tipsInfo = null;
			List<TipsInfo> nowMissionAllTipsInfo = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
			if (nowMissionAllTipsInfo != null)
			{
				for (int i = 0; i < nowMissionAllTipsInfo.Count; i++)
				{
					if (IsCanBuy(nowMissionAllTipsInfo[i].ID) && !TipManager.Instance.IsUnLock(nowMissionAllTipsInfo[i].ID))
					{
						tipsInfo = nowMissionAllTipsInfo[i];
						break;
					}
				}
			}
			return tipsInfo;
		}

		/// <summary>
		/// Condition is a comma-separated list of operation names, and the result is true only if
		/// GetOperation is true for every name; all names are evaluated with no early exit.
		/// </summary>
		private bool IsCheckOk(string id)
		{
			string[] operationNames = TipManager.Instance.GetTipInfoByID(id).Condition.Split(',');
			bool result = true;
			for (int i = 0; i < operationNames.Length; i++)
			{
				if (!GameDataManager.GetOperation(operationNames[i]))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// A tip counts as purchasable only while its conditions are not all satisfied.
		/// </summary>
		private bool IsCanBuy(string ID)
		{
			return !IsCheckOk(ID);
		}

		private void SaveTipData(string ID)
		{
			TipManager.AddUnLockTip(ID);
		}

		private void RefreshToalGold()
		{
		}

		public void Btn_GoStore()
		{
			WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
			Close();
		}

		public void Btn_FirstPanelClose()
		{
			Close();
		}

		public void Btn_FirstPanelBuyTip()
		{
		}

		/// <summary>
		/// Like CheckBuy but without the unlock check, so it can return a tip that is already
		/// unlocked.
		/// </summary>
		private TipsInfo EnterFisrtTip()
		{
			TipsInfo result = null;
			List<TipsInfo> nowMissionAllTipsInfo = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
			if (nowMissionAllTipsInfo != null)
			{
				for (int i = 0; i < nowMissionAllTipsInfo.Count; i++)
				{
					if (IsCanBuy(nowMissionAllTipsInfo[i].ID))
					{
						result = nowMissionAllTipsInfo[i];
						break;
					}
				}
			}
			return result;
		}

		public void OnBtnBuyPuzzles()
		{
			EnterFisrtTip();
		}

		public static Window_AlreadyBuyTip OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
		}

		public static Window_AlreadyBuyTip GetWindow()
		{
			return WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
		}

		/// <summary>
		/// Accepting the offer unlocks one tip, then a second one if CheckBuy still finds another:
		/// free under BuyAllTips or IsWhiteBag, otherwise after a successful rewarded ad.
		/// </summary>
		public void OnClickYesButton()
		{
			if (GameDataManager.GetSetttingData("BuyAllTips", defaultValue: false) || GameDataManager.IsWhiteBag)
			{
				ShowReward();
				if (CheckBuy() != null)
				{
					ShowReward();
				}
			}
			else if (AdManager.Instance.IsRewardAdOk())
			{
				AdManager.Instance.ShowRewardAd(delegate(bool isSucceed)
				{
					if (isSucceed)
					{
						ShowReward();
						Debug.Log("第一次看广告成功 " + isSucceed);
						StartTalkingData.TalkingDataWatchAd();
						if (CheckBuy() != null)
						{
							ShowReward();
						}
					}
				}, NotReadyMessage: false);
			}
			else
			{
				// When no rewarded ad is ready, a message window is shown instead and nothing is
				// unlocked.
				WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
			}
		}

		/// <summary>
		/// Unlocks the next purchasable tip, adds it to the pager and re-runs ShowTyep; it does
		/// nothing when CheckBuy returns null.
		/// </summary>
		public void ShowReward()
		{
			TipsInfo tipsInfo = CheckBuy();
			if (tipsInfo != null)
			{
				SaveTipData(tipsInfo.ID);
				NowUnlockImage(tipsInfo.ID);
				ShowTyep();
				Debug.Log("添加提示");
			}
		}

		public void OnClickNoButton()
		{
			Btn_CloseWindow();
		}

		/// <summary>
		/// Opens the message window with one of two texts, depending on whether "BuyAllTips" is
		/// already set.
		/// </summary>
		public void Btn_Shop()
		{
			if (!GameDataManager.GetSetttingData("BuyAllTips", defaultValue: false))
			{
				WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTips();
			}
			else
			{
				WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTipsSucc();
			}
		}
	}
}
