/*
 * Runs a puzzle scene in which the player uses selected bag items on a man, a cave and a spot here
 * called the iron light, until the mission is won or ends in one of four named failures. Each
 * click handler checks the selected item with Bag.IsSelect, then consumes it with UseItem or just
 * deselects it with UnSelect. Progress is recorded as operation flags through
 * GameDataManager.SetOperation, and later clicks branch on GetOperation, so the order of actions
 * matters. Timed steps use DOTween and CoroutineManager.DelayStart; during them the loading
 * background's raycastTarget is on so that image takes pointer input, and it is turned off when
 * the sequence ends. DoFail and Succ add scene animation after the base handling and open the
 * result window after a delay.
 */
using UnityEngine;
using DG.Tweening;
using Takeout2;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission11 : MissionBase
    {

        /// <summary>
        /// Set once in Start and used by every click handler, so no handler should run before
        /// Start.
        /// </summary>
        private Window_Bag Bag;

        public Image Chat;
        public Image ChatNeed;
        public Image ChatNeed1;
        public Image Man;
        public Image ManHelmet;
        public Image ManKnockGrating;
        /// <summary>
        /// Taken from ManKnockGrating in Start and used in Btn_Cave to play and stop the knock
        /// animation.
        /// </summary>
        private ExchangeImage KnockGrating;
        public Image ManKnockTired;
        public Image ManFaint;
        public PlayFrameBySprites ManForgingIron;
        public PlayFrameBySprites ManForgingIronCry;
        public Image IronManBreak;
        public Image IronManFly;
        public Image IronManWithMan;
        public Image IronManNoTakeMan;
        public Image IronManTakeMan;
        public Image Grating;
        public Image GratingBreak;
        public Image CaveBoom;
        public Image Smoke;
        public Image Boom;
        public Image WoodenBox;
        public Image Reactor;
        public Image OilDrum;
        public Image Armor;

        /// <summary>
        /// Counts finished hammer knocks on the cave. The class never resets it, so the second
        /// knock in a scene always fails.
        /// </summary>
        private int TiredNumber;
        /// <summary>
        /// Counts calls to PickTwoItem.
        /// </summary>
        private int Pick;

        void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            KnockGrating = ManKnockGrating.GetComponent<ExchangeImage>();

            // A yoyo tween with two loops fades in over 1 second and back out over 1 second, so
            // input is released about 2 seconds after Start, when ChatNeed1's tween completes.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed1.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        /// <summary>
        /// Uses the helmet if it is selected. Otherwise it shows a hint bubble: ChatNeed once the
        /// armor flag is set, ChatNeed1 before that.
        /// </summary>
        public void Btn_Man()
        {
            // DOComplete snaps any running hint fade to its end, so a new fade starts from a
            // settled state and two bubbles do not overlap.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            ChatNeed1.DOComplete();
            if (Bag.IsSelect("M11Helmet"))
            {
                Bag.UseItem(true);
                ManHelmet.Visiable();
                // Setting the helmet flag is the precondition for hammering at the iron light in
                // Btn_IronLight.
                GameDataManager.SetOperation("SetM11Helmet");
            }
            else if (GameDataManager.GetOperation("SetM11Armor"))
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed1.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Items used on the cave: the armor sets a flag, the reactor wins or fails depending on
        /// that flag, and the hammer knocks on the grating. Any other click shows the same hints as
        /// Btn_Man.
        /// </summary>
        public void Btn_Cave()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();
            ChatNeed1.DOComplete();
            if (Bag.IsSelect("M11Armor"))
            {
                Bag.UseItem(true);
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                GameDataManager.SetOperation("SetM11Armor");
            }
            else if (Bag.IsSelect("M11Reactor"))
            {
                Bag.UseItem(true);
                // The armor has to be used on the cave before the reactor. If the reactor comes
                // first, the reactor is consumed and "ReactorBoom" ends the mission.
                if (GameDataManager.GetOperation("SetM11Armor"))
                {
                    Succ();
                }
                else
                {
                    DoFail("ReactorBoom");
                }
            }
            else if (Bag.IsSelect("M11Hummer"))
            {
                // The hammer is only deselected, not consumed. The man is swapped for the knock
                // animation for 2 seconds while input is blocked.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                Bag.UnSelect();
                Man.SetActive(false);
                ManKnockGrating.SetActive(true);
                KnockGrating.PlayAnim();
                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    KnockGrating.StopAnim();
                    ManKnockGrating.SetActive(false);
                    // Worked example: on the first knock TiredNumber becomes 1, so the man returns
                    // and input is released. On the second it becomes 2, which is greater than 1,
                    // so "ManTired" fails and input stays blocked.
                    TiredNumber += 1;
                    if (TiredNumber > 1)
                    {
                        DoFail("ManTired");
                    }
                    else
                    {
                        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                        Man.SetActive(true);
                    }
                });
            }
            else if (GameDataManager.GetOperation("SetM11Armor"))
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed1.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Placing the box swaps out a visible oil drum or armor and returns it to the bag. Placing
        /// the oil drum swaps out a visible box or reactor. The hammer transforms whatever is
        /// shown, and any other click picks up what is shown.
        /// </summary>
        public void Btn_IronLight()
        {
            if (Bag.IsSelect("M10Box"))
            {
                Bag.UseItem(true);
                WoodenBox.SetActive(true);
                GameDataManager.SetOperation("SetM10Box");
                // Because this is else-if, at most one item comes back per placement, and oil drum
                // is checked before armor.
                if (OilDrum.isActiveAndEnabled)
                {
                    OilDrum.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M10OilDrum"), true);
                }
                else if (Armor.isActiveAndEnabled)
                {
                    Armor.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M11Armor"), true);
                }
            }
            else if (Bag.IsSelect("M10OilDrum"))
            {
                Bag.UseItem(true);
                OilDrum.SetActive(true);
                GameDataManager.SetOperation("SetM10OilDrum");
                if (WoodenBox.isActiveAndEnabled)
                {
                    WoodenBox.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M10Box"), true);
                }
                else if (Reactor.isActiveAndEnabled)
                {
                    Reactor.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M11Reactor"),true);
                }
            }
            else if (Bag.IsSelect("M11Hummer"))
            {
                // The hammer only works once the helmet flag is set. Without it the mission fails
                // with "ManBlindEyesFlash".
                if (GameDataManager.GetOperation("SetM11Helmet"))
                {
                    // Checked in order box, reactor, oil drum. Hitting the box turns it into the
                    // reactor, hitting the oil drum turns it into the armor, and hitting the
                    // reactor fails.
                    if (WoodenBox.isActiveAndEnabled)
                    {
                        UIRoot.Instance.m_LoadingBg.raycastTarget = true;

                        ForgingIron();
                        // The swap at 0.3 seconds falls inside ForgingIron's animation. Releasing
                        // input at 0.6 seconds lines up with ForgingIron bringing the man back at
                        // the same moment.
                        CoroutineManager.Instance.DelayStart(0.3f, () =>
                        {
                            Bag.UnSelect();
                            SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                            WoodenBox.SetActive(false);
                            Reactor.SetActive(true);
                        });
                        CoroutineManager.Instance.DelayStart(0.6f, () =>
                        {
                            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                        });
                        // The flag is recorded at once, before the delayed swap has run.
                        GameDataManager.SetOperation("KnockM10Box");
                    }
                    else if (Reactor.isActiveAndEnabled)
                    {
                        DoFail("ReactorBreak");
                    }
                    else if (OilDrum.isActiveAndEnabled)
                    {
                        UIRoot.Instance.m_LoadingBg.raycastTarget = true;

                        ForgingIron();
                        CoroutineManager.Instance.DelayStart(0.3f, () =>
                        {
                            Bag.UnSelect();
                            SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                            OilDrum.SetActive(false);
                            Armor.SetActive(true);
                        });
                        CoroutineManager.Instance.DelayStart(0.6f, () =>
                        {
                            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                        });
                        GameDataManager.SetOperation("KnockM10OilDrum");
                    }
                }
                else
                {
                    DoFail("ManBlindEyesFlash");
                }
            }
            else
            {
                // These are separate ifs, so one click can collect every visible item. The reactor
                // and armor come back through PopAddItem, and the reactor also sets its own flag.
                // The box and oil drum come back through GetItem.
                if (WoodenBox.isActiveAndEnabled)
                {
                    WoodenBox.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M10Box"), true);
                }
                if (Reactor.isActiveAndEnabled)
                {
                    Reactor.SetActive(false);
                    Bag.PopAddItem("M11Reactor", true, true);
                    GameDataManager.SetOperation("GetM11Reactor");
                }
                if (OilDrum.isActiveAndEnabled)
                {
                    OilDrum.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M10OilDrum"), true);
                }
                if (Armor.isActiveAndEnabled)
                {
                    Armor.SetActive(false);
                    Bag.PopAddItem("M11Armor", true, true);
                }
            }
        }

        /// <summary>
        /// Hides the man and plays the forging frames, starts the smoke at 0.25 seconds with a
        /// 2-second fade, and restores the man at 0.6 seconds. Callers schedule their own item swap
        /// and input release around these times.
        /// </summary>
        private void ForgingIron()
        {
            Man.SetActive(false);
            ManForgingIron.gameObject.SetActive(true);
            ManForgingIron.Play();
            CoroutineManager.Instance.DelayStart(0.25f, () =>
            {
                Smoke.color = new Color(255, 255, 255, 1);
                Smoke.DOFade(0, 2);
            });
            CoroutineManager.Instance.DelayStart(0.6f, () =>
            {
                ManForgingIron.gameObject.SetActive(false);
                Man.SetActive(true);
            });
        }

        /// <summary>
        /// Sets the flag on the second call and again on every later call, since Pick keeps
        /// growing.
        /// </summary>
        public void PickTwoItem()
        {
            Pick += 1;
            if (Pick > 1)
            {
                GameDataManager.SetOperation("PickTwoItem");
            }
        }

        /// <summary>
        /// Runs the base handling first, then plays the animation for the named failure. Each known
        /// name adds its own collect entry for Mission24 and opens Window_Result.Fail with a
        /// branch-specific code after a delay. Unknown names get only the base handling.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "ManBlindEyesFlash")
            {
                Man.SetActive(false);
                ManForgingIronCry.gameObject.SetActive(true);
                ManForgingIronCry.Play();
                // The smash sound and smoke start 0.2 seconds into the crying animation, and the
                // result window opens 2 seconds after the failure.
                CoroutineManager.Instance.DelayStart(0.2f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                    Smoke.color = new Color(255, 255, 255, 1);
                    Smoke.DOFade(0, 2);
                });
                GameDataManager.AddCollect("M24Collect1", MissionType.Mission24);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(40);
                });
            }
            else if (operationName == "ReactorBreak")
            {
                Man.SetActive(false);
                ManForgingIron.gameObject.SetActive(true);
                ManForgingIron.Play();
                // At 0.3 seconds the forging animation is replaced by the explosion and the
                // fainted man, who stays on screen until the result window at 2 seconds.
                CoroutineManager.Instance.DelayStart(0.3f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);
                    Boom.SetActive(true);
                    ManForgingIron.gameObject.SetActive(false);
                    ManFaint.SetActive(true);
                });
                GameDataManager.AddCollect("M24Collect2", MissionType.Mission24);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(41);
                });
            }
            else if (operationName == "ReactorBoom")
            {
                // Has no staged delay. The cave blast, broken grating and fainted man all appear
                // at once, and the result follows after 1.5 seconds.
                CaveBoom.SetActive(true);
                Grating.SetActive(false);
                GratingBreak.SetActive(true);
                Man.SetActive(false);
                ManFaint.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);
                GameDataManager.AddCollect("M24Collect3", MissionType.Mission24);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(42);
                });
            }
            else if (operationName == "ManTired")
            {
                ManKnockTired.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_ManTired);
                GameDataManager.AddCollect("M24Collect4", MissionType.Mission24);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(43);
                });
            }
        }

        /// <summary>
        /// Chains tweens: a 0.5-second scale, then a 1-second flight, then a 1-second move with the
        /// man. The man is swapped 0.6 seconds into that move, which is about 2.1 seconds after
        /// Succ starts.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            IronManBreak.SetActive(true);
            IronManBreak.rectTransform.DOScale(new Vector3(0.8f, 0.8f), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Grating.SetActive(false);
                GratingBreak.SetActive(true);
                IronManBreak.SetActive(false);
                IronManFly.SetActive(true);
                IronManFly.rectTransform.DOAnchorPos(new Vector2(460, -62), 1, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    IronManFly.SetActive(false);
                    IronManWithMan.SetActive(true);
                    IronManWithMan.rectTransform.DOAnchorPos(new Vector2(-480, 100), 1, false).SetEase(Ease.Linear);
                    CoroutineManager.Instance.DelayStart(0.6f, () =>
                    {
                        IronManTakeMan.SetActive(true);
                        IronManNoTakeMan.SetActive(false);
                        Man.SetActive(false);
                    });
                });
                // Scheduled inside the scale's OnComplete, so the result window opens about 3.5
                // seconds after Succ starts, after the last move ends at about 2.5 seconds.
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Succ();
                });
            });
        }
    }
}
