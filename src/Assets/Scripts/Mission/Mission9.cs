/*
 * Runs a rooftop jump mission in which the player first prepares the man and then uses the M9Box
 * item on him. Three flags change through the buttons: IsSafetyClasp is toggled by
 * Btn_SafetyClasp, IsHelmet is cleared by clicking the helmet with no matching item, and IsBD or
 * IsContributes are set by using the two other M9 items. When M9Box is used, the flags pick either
 * Succ or one of four DoFail endings. Each ending chains DOTween animations across Panel1 and
 * Panel3 and opens the result window after a fixed delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Takeout2
{
    public class Mission9 : MissionBase
    {
        /// <summary>
        /// Cached in Start; every button handler reads the current selection from it.
        /// </summary>
        private Window_Bag Bag;
        public Image Chat;
        public Image ChatNeed;
        public GameObject Panel1;
        public GameObject Panel3;

        public Image ManStand;
        public Image ManJump;

        public Image ManTie;
        public RectTransform ManTieLegLeft;
        public RectTransform ManTieLegRight;

        public Image ManJumpPanel3;
        public Image ManJumpPanel3Helmet;
        public Image ManJumpPanel3Body;
        public Image ManBlownAway;
        public Image ManFall;
        public Image ManSuccess;

        public Image[] HelmetImages;
        public Image[] BDImages;
        public Image[] ContributesImages;

        /// <summary>
        /// Starts true, and while it stays true, using M9Box always ends in "ManSuspension".
        /// </summary>
        bool IsSafetyClasp = true;
        public Image SafetyClasp;

        /// <summary>
        /// Starts true, so Start shows every HelmetImages entry; success needs it cleared.
        /// </summary>
        bool IsHelmet = true;

        /// <summary>
        /// Set by using M9BambooDragonfly and never cleared here; using M9Box without it ends in
        /// "ManDashed".
        /// </summary>
        bool IsBD;
        /// <summary>
        /// Set by using M9Contributes; once set, M9Box ends in "ManBlownAway" as soon as the clasp
        /// is open, whatever the other flags are.
        /// </summary>
        bool IsContributes;

        public Image Smoke;
        public Image DeadBox;
        public Image Wind;
        public RectTransform[] Cloud;

        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // Turns raycasts on for the loading background during the opening hint and turns them
            // off when the ChatNeed fade ends.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        
            // With two Yoyo loops, each hint fades to 1 over 1s and back over 1s, so input is
            // released after about 2s.
            Chat.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(()=> {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });

            RefreshHelmet();
        }

        public void Btn_SafetyClasp()
        {
            // Finishes any running rotation first, so fast toggles never start from a half-turned
            // clasp.
            SafetyClasp.rectTransform.DOComplete();
            if (IsSafetyClasp)
            {
                // Opening eases the clasp to 0 degrees over 1s and records the operation; closing
                // snaps it back to -75 degrees with no tween.
                IsSafetyClasp = false;
                SafetyClasp.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 1f);
                GameDataManager.SetOperation("OpenSafetyClasp");
            }
            else {
                IsSafetyClasp = true;
                SafetyClasp.rectTransform.DOLocalRotate(new Vector3(0, 0, -75f), 0f);
            }
        }

        /// <summary>
        /// Clicking the helmet runs the same item logic as Btn_Man. Only the no-item fallback
        /// differs: here it removes the helmet, which cannot be undone.
        /// </summary>
        public void Btn_Helmet()
        {
            // Outcome for M9Box, checked in this order: clasp still closed gives ManSuspension,
            // IsContributes gives ManBlownAway, no IsBD gives ManDashed, helmet still on gives
            // ManHelmetFly, and otherwise Succ. For example, clasp opened, M9BambooDragonfly used
            // and helmet clicked off gives Succ.
            if (Bag.IsSelect("M9Box"))
            {
                // The item is used before the outcome is chosen, so each M9Box attempt consumes
                // it, success or failure.
                Bag.UseItem(true);
                if (!IsSafetyClasp)
                {
                    if (IsContributes)
                    {
                        DoFail("ManBlownAway");
                    }
                    else
                    {
                        if (IsBD)
                        {
                            if (!IsHelmet)
                            {
                                Succ();
                            }
                            else
                            {
                                DoFail("ManHelmetFly");
                            }
                        }
                        else
                        {
                            DoFail("ManDashed");
                        }
                    }
                    
                }
                else {
                    DoFail("ManSuspension");
                    
                }
            }
            else if (Bag.IsSelect("M9BambooDragonfly"))
            {
                Bag.UseItem(true);
                IsBD = true;
                RefreshBD();
                GameDataManager.SetOperation("SetM9BambooDragonfly");
            }
            else if (Bag.IsSelect("M9Contributes"))
            {
                Bag.UseItem(true);
                IsContributes = true;
                RefreshContributes();
            }
            else {
                // Reached with any other selection or with none, so a wrong item click also strips
                // the helmet.
                IsHelmet = false;
                RefreshHelmet();
                GameDataManager.SetOperation("HelmetFalse");
            }
        }

        /// <summary>
        /// Clicking the man checks items in the same order and with the same outcomes as
        /// Btn_Helmet.
        /// </summary>
        public void Btn_Man()
        {
            // Ends any hint fade still running so the checks start from settled alpha values.
            Chat.DOComplete();
            ChatNeed.DOComplete();

            if (Bag.IsSelect("M9Box"))
            {
                Bag.UseItem(true);
                if (!IsSafetyClasp)
                {
                    if (IsContributes)
                    {
                        DoFail("ManBlownAway");
                    }
                    else
                    {
                        if (IsBD)
                        {
                            if (!IsHelmet)
                            {
                                Succ();
                            }
                            else
                            {
                                DoFail("ManHelmetFly");
                            }
                        }
                        else
                        {
                            DoFail("ManDashed");
                        }
                    }
                }
                else
                {
                    DoFail("ManSuspension");
                }
            }
            else if (Bag.IsSelect("M9BambooDragonfly"))
            {
                Bag.UseItem(true);
                IsBD = true;
                RefreshBD();
                GameDataManager.SetOperation("SetM9BambooDragonfly");
            }
            else if (Bag.IsSelect("M9Contributes"))
            {
                Bag.UseItem(true);
                IsContributes = true;
                RefreshContributes();
            }
            else
            {
                // No usable item selected: replays the 2s fade-in and fade-out hint instead of
                // changing any flag.
                Chat.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Shows or hides every image in the array to match the flag; an empty array changes
        /// nothing. RefreshBD and RefreshContributes follow the same pattern.
        /// </summary>
        void RefreshHelmet() {
            if (IsHelmet)
            {
                for (int i = 0; i < HelmetImages.Length; i++)
                {
                    HelmetImages[i].SetActive(true);
                }
            }
            else {
                for (int i = 0; i < HelmetImages.Length; i++)
                {
                    HelmetImages[i].SetActive(false);
                }
            }
        }

        void RefreshBD()
        {
            if (IsBD)
            {
                for (int i = 0; i < BDImages.Length; i++)
                {
                    BDImages[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < BDImages.Length; i++)
                {
                    BDImages[i].SetActive(false);
                }
            }
        }

        void RefreshContributes()
        {
            if (IsContributes)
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
        /// Second half of the "ManDashed" ending: called from DoFail only after ManJump's 1.5s drop
        /// has finished.
        /// </summary>
        void ManDash() {
            SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
            Panel3.SetActive(true);
            Panel1.SetActive(false);
            // Scale and move both last 2s and run side by side, so the figure shrinks while it
            // falls to y -300.
            ManJumpPanel3.rectTransform.DOScale(new Vector3(0.6f,0.6f,0.6f),2);
            ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0,-300),2).SetEase(Ease.InSine).OnComplete(()=> {
                ManJumpPanel3.SetActive(false);
                ManFall.SetActive(true);
                // Shakes the panel for 1.5s. The smoke and box swap comes 1s after the shake
                // starts, while it is still running.
                Panel3.GetComponent<RectTransform>().DOShakePosition(1.5f,new Vector2(30,30),10,90,false,true).SetEase(Ease.Linear);
                CoroutineManager.Instance.DelayStart(1f,()=> {
                    ManFall.SetActive(false);
                    Smoke.SetActive(true);
                    Smoke.DOFade(0,2f);
                    DeadBox.SetActive(true);
                });
            });
        }

        /// <summary>
        /// Plays the fail animation that matches operationName; any other name gets only the base
        /// handling and the raycast change. Each branch also adds its own M15Collect entry under
        /// Mission15 and opens Window_Result.Fail with its own number after a fixed delay that runs
        /// separately from the tween chain.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Turns on raycasts on the loading background for the ending; nothing in this class
            // turns them off again.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "ManSuspension")
            {
                SafetyClasp.SetActive(false);
                ManStand.SetActive(false);
                ManTie.SetActive(true);
                // Loops of -1 with Yoyo swing the legs and body back and forth without end until
                // the result window appears.
                ManTieLegLeft.DOLocalRotate(new Vector3(0,0,80),0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                ManTieLegRight.DOLocalRotate(new Vector3(0,0,40),0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                ManTie.rectTransform.DOLocalRotate(new Vector3(0,0,10),1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                GameDataManager.AddCollect("M15Collect1", MissionType.Mission15);
                // The tie pose needs no travel time, so the result opens after only 2.5s.
                CoroutineManager.Instance.DelayStart(2.5f, () => {
                    Window_Result.Fail(1);
                });
                
            }
            else if (operationName == "ManHelmetFly")
            {
                ManStand.SetActive(false);
                ManJump.SetActive(true);
                // Chain timing: 1.5s drop, 1s move on Panel3, 1s helmet and body split, then 1s to
                // the smoke, which fades over 2s. That totals about 6.5s, which fits within the 7s
                // delay before Fail(24).
                ManJump.rectTransform.DOAnchorPos(new Vector2(0,-900),1.5f).SetEase(Ease.InSine).OnComplete(()=> {
                    Panel3.SetActive(true);
                    Panel1.SetActive(false);
                    ManJumpPanel3.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1);
                    ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0, 250), 1).SetEase(Ease.InSine).OnComplete(() => {
                        // The helmet and body split apart at once: the helmet moves up to y 800
                        // and the body down to y -650, both over 1s.
                        ManJumpPanel3Helmet.rectTransform.DOAnchorPos(new Vector2(0, 800), 1);
                        ManJumpPanel3Helmet.rectTransform.DOScale(new Vector3(1.2f, 1.2f,1f), 1);
                        ManJumpPanel3Body.rectTransform.DOAnchorPos(new Vector2(0, -650), 1);
                        ManJumpPanel3Body.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 1f), 1).OnComplete(()=> {
                            ManJumpPanel3Body.SetActive(false);
                            ManFall.SetActive(true);
                            Panel3.GetComponent<RectTransform>().DOShakePosition(1.5f, new Vector2(30, 30), 10, 90, false, true).SetEase(Ease.Linear);
                            CoroutineManager.Instance.DelayStart(1f, () => {
                                ManFall.SetActive(false);
                                Smoke.SetActive(true);
                                Smoke.DOFade(0, 2f);
                                DeadBox.SetActive(true);
                            });
                        }) ;
                    });
                });
                // The 7s delay starts when DoFail is called, not when the chain finishes, so
                // longer tweens would run past the result window.
                GameDataManager.AddCollect("M15Collect2", MissionType.Mission15);
                CoroutineManager.Instance.DelayStart(7f, () => {
                    Window_Result.Fail(24);
                });
            }
            else if (operationName == "ManBlownAway")
            {
                ManStand.SetActive(false);
                ManJump.SetActive(true);
                ManJump.rectTransform.DOAnchorPos(new Vector2(0,-900),1.5f).SetEase(Ease.InSine).OnComplete(()=> {
                    Panel3.SetActive(true);
                    Panel1.SetActive(false);
                    ManJumpPanel3.rectTransform.DOScale(new Vector3(0.8f,0.8f,0.8f),1);
                    ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0, 250), 1).SetEase(Ease.InSine).OnComplete(()=> {
                        SoundManager.Instance.PlayEffect(SoundName.effect_wind);
                        ManJumpPanel3.SetActive(false);
                        ManBlownAway.SetActive(true);
                        Wind.SetActive(true);
                        // Moves only x to 420 and keeps the current y, over 4s. Together with the
                        // 1.5s and 1s steps before it, that ends at 6.5s, before Fail(25) at 7s.
                        ManBlownAway.rectTransform.DOAnchorPos(new Vector2(420,ManBlownAway.rectTransform.anchoredPosition.y),4);
                        for (int i = 0; i < Cloud.Length; i++)
                        {
                            // Each cloud drifts 80 units right from where it is now, over 3s, to
                            // show the wind.
                            Cloud[i].DOAnchorPos(new Vector2(Cloud[i].anchoredPosition.x+80f, Cloud[i].anchoredPosition.y), 3);
                        }
                       
                    });
                });
                GameDataManager.AddCollect("M15Collect3", MissionType.Mission15);
                CoroutineManager.Instance.DelayStart(7f, () => {
                    Window_Result.Fail(25);
                });
            }
            else if (operationName == "ManDashed")
            {
                ManStand.SetActive(false);
                ManJump.SetActive(true);
                // 1.5s drop plus ManDash's 2s fall and 1s wait reaches the smoke at about 4.5s;
                // Fail(2) follows at 7s.
                ManJump.rectTransform.DOAnchorPos(new Vector2(0,-900),1.5f).SetEase(Ease.InSine).OnComplete(()=> {
                    ManDash();
                });
                GameDataManager.AddCollect("M15Collect4", MissionType.Mission15);
                CoroutineManager.Instance.DelayStart(7f, () => {
                    Window_Result.Fail(2);
                });
            }
        }

        /// <summary>
        /// Uses the same 1.5s drop and 2s shrinking fall as ManDash, but ends on ManSuccess instead
        /// of the crash. The result opens at 5s, about 1.5s after the 3.5s chain has finished.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            ManStand.SetActive(false);
            ManJump.SetActive(true);
            ManJump.rectTransform.DOAnchorPos(new Vector2(0, -900), 1.5f).SetEase(Ease.InSine).OnComplete(() => {
                Panel3.SetActive(true);
                Panel1.SetActive(false);
                ManJumpPanel3.rectTransform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 2);
                ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0, -300), 2).SetEase(Ease.InSine).OnComplete(() => {
                    ManJumpPanel3.SetActive(false);
                    ManSuccess.SetActive(true);
                });
            });
            CoroutineManager.Instance.DelayStart(5f, () => {
                Window_Result.Succ();
            });
        }
    }
}
