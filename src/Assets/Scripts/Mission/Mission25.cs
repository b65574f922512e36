/*
 * Runs a parachute-jump mission in which the player uses bag items on a standing man, and the
 * outcome depends on two flags. One flag is set by the safety-clasp button and the other by
 * applying the suit item. Start fades in two hint bubbles and keeps the loading background
 * catching raycasts until the second fade ends, which blocks input during the intro. Btn_Man reads
 * both flags when the box item is used. It either calls Succ for the jump-and-land sequence or
 * DoFail for a hanging or crashing sequence, and each of these schedules a result window. KeyDown
 * and KeyUp are driven by pointer events from PointDown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Takeout2
{
    public class Mission25 : MissionBase
    {
        public Image Chat;
        public Image ChatNeed;
        public Image[] ContributesImages;
        public Image Panel1;
        public Image Panel3;
        public Image ManStand;
        public Image ManJump;
        public Image ManTie;
        public RectTransform ManTieLegLeft;
        public RectTransform ManTieLegRight;
        public Image ManJumpPanel3;
        public Image ManSuccess;
        public Image ManBlownAway;
        public Image ManBlownAway2;
        public Image ManLanding;
        public RectTransform TargetPoint;
        public Image ManFall;
        public Image SafetyClasp;
        public Image Smoke;
        public Image DeadBox;
        public Image Wind;
        public RectTransform[] Cloud;
        /// <summary>
        /// True while the clasp is still attached. Btn_Man treats true as the hanging failure.
        /// </summary>
        bool IsSafetyClasp = true;
        bool IsContributes;
        private Window_Bag Bag;
        private bool IsWindStopped;
        void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => { UIRoot.Instance.m_LoadingBg.raycastTarget = false; });            
        }
        public void Btn_SafetyClasp()
        {
            // Finishes any running rotation first, so a quick second press starts from the final
            // angle rather than from mid-tween.
            SafetyClasp.rectTransform.DOComplete();
            if (IsSafetyClasp == true)
            {
                IsSafetyClasp = false;
                // Opening rotates over 1 s and records the operation, while closing snaps back to
                // -75° with zero duration.
                SafetyClasp.rectTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f);
                GameDataManager.SetOperation("OpenSafetyClasp");
            }
            else
            {
                IsSafetyClasp = true;
                SafetyClasp.rectTransform.DOLocalRotate(new Vector3(0f, 0f, -75f), 0f);
            }
        }
        public void Btn_Man()
        {
            // Jumps any running hint fades to their end state before a new outcome or a new fade
            // starts.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            // Box with clasp open and suit on leads to success, box with clasp open and no suit
            // leads to ManDashed, and box with clasp attached leads to ManSuspension. The suit
            // must therefore be applied in an earlier tap.
            if (Bag.IsSelect("M9Box"))
            {
                Bag.UseItem(true);
                if (IsSafetyClasp == false)
                {
                    //判断是否穿了连体服
                    if (IsContributes == true)
                    {
                        Succ();
                        GameDataManager.SetOperation("SetM9Box");
                    }
                    else
                    {
                        DoFail("ManDashed");
                    }
                }
                else
                {
                    DoFail("ManSuspension");
                }
            }
            else if (Bag.IsSelect("M9Contributes"))
            {
                Bag.UseItem(true);
                IsContributes = true;
                RefreshContributes();
                GameDataManager.SetOperation("SetM9Contributes");
            }
            else
            {
                // No relevant item is selected, so the hint bubbles fade in and out again.
                ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
                Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
            }
        }
        /// <summary>
        /// Sets every suit overlay's visibility to match IsContributes. Here it is only called
        /// right after the flag becomes true.
        /// </summary>
        void RefreshContributes()
        {
            if (IsContributes == true)
            {
                for (int i = 0; i < ContributesImages.Length; i++)
                {
                    ContributesImages[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < ContributesImages.Length; i++)
                {
                    ContributesImages[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Crash sequence, started from the ManDashed jump's OnComplete, 1.5 s into DoFail. It
        /// switches to Panel3, shrinks and drops the man over 2 s, then swaps in the fall image and
        /// shakes the panel. One second later it shows smoke fading over 2 s and the box.
        /// </summary>
        void ManDash()
        {
            Panel3.SetActive(true);
            Panel1.SetActive(false);
            ManJumpPanel3.rectTransform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 2f);
            SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
            ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0f, -300f), 2f).SetEase(Ease.InSine).
                OnComplete(() =>
                {
                    ManJumpPanel3.SetActive(false);
                    ManFall.SetActive(true);
                    Panel3.GetComponent<RectTransform>().DOShakePosition(1.5f, new Vector2(30f, 30f), 10, 90).SetEase(Ease.Linear);
                    CoroutineManager.Instance.DelayStart(1f, () => 
                    {
                        ManFall.SetActive(false);
                        Smoke.SetActive(true);
                        Smoke.DOFade(0f, 2f);
                        DeadBox.SetActive(true);
                    });
                });

        }
        /// <summary>
        /// Pauses whatever tweens are running on the blown-away image while the pointer is held.
        /// </summary>
        public void KeyDown()
        {
            ManBlownAway.rectTransform.DOPause();
        }

        /// <summary>
        /// On release, the blown-away tweens resume when IsWindStopped is true, and otherwise Succ
        /// is called.
        /// </summary>
        public void KeyUp()
        {
            if (IsWindStopped)
                ManBlownAway.rectTransform.DOPlay();
            else
                Succ();
        }
        public override void DoFail(string operationName)
        {
            // The base class handles shared failure work before the scene-specific animation.
            base.DoFail(operationName);
            if (operationName == "ManSuspension")
            {
                SafetyClasp.SetActive(false);
                ManStand.SetActive(false);
                ManTie.SetActive(true);
                // The two legs swing to different angles every 0.3 s, and the body sways over 1 s.
                // All three loop forever (-1 loops), so they keep running until the scene changes.
                ManTieLegLeft.DOLocalRotate(new Vector3(0, 0, 80f), 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                ManTieLegRight.DOLocalRotate(new Vector3(0, 0, 40f), 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                ManTie.rectTransform.DOLocalRotate(new Vector3(0, 0, 10f), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

                GameDataManager.AddCollect("M3Collect1", MissionType.Mission3);
                // Result after 2.5 s, which leaves the hanging animation on screen first.
                CoroutineManager.Instance.DelayStart(2.5f, () => { Window_Result.Fail(1); });
            }
            else if (operationName == "ManDashed")
            {
                ManStand.SetActive(false);
                ManJump.SetActive(true);
                ManJump.rectTransform.DOAnchorPos(new Vector2(0f, -900f), 1.5f).SetEase(Ease.InSine).OnComplete(() => { ManDash(); });

                GameDataManager.AddCollect("M3Collect2", MissionType.Mission3);
                // The 7 s delay covers the whole crash: a 1.5 s jump, a 2 s drop in ManDash, 1 s
                // to the smoke, and a 2 s smoke fade, which ends at 6.5 s.
                CoroutineManager.Instance.DelayStart(7f, () => { Window_Result.Fail(2); });
            }
        }
        /// <summary>
        /// Success chain: the jump off Panel1 (1.5 s), the rise on Panel3 (1 s), then the landing
        /// glide (1.5 s), ending with ManSuccess at 4 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            ManStand.SetActive(false);
            ManJump.SetActive(true);
            ManJump.rectTransform.DOAnchorPos(new Vector2(0f, -900f), 1.5f).SetEase(Ease.InSine).
                OnComplete(() =>
                {                    
                    Panel3.SetActive(true);
                    Panel1.SetActive(false);
                    ManJumpPanel3.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1f);
                    ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0f, 250f), 1f).SetEase(Ease.InSine).
                        OnComplete(() =>
                        {
                            ManJumpPanel3.SetActive(false);
                            ManLanding.SetActive(true);
                            ManLanding.rectTransform.DOScale(new Vector3(0.6f, 0.6f), 1.5f);
                            ManLanding.rectTransform.DOAnchorPos(new Vector2(-15f, -150f), 1.5f).SetEase(Ease.Linear)
                                .OnComplete(() => { ManLanding.SetActive(false);ManSuccess.SetActive(true); });
                        });
                });
            // The timer starts together with the animation, so the result shows 2 s after the
            // landing finishes.
            CoroutineManager.Instance.DelayStart(6f, () => { Window_Result.Succ(); });

        }
    }
}
