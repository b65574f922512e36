/*
 * Runs a single puzzle scene in which the player uses bag items on a man, a rocket and a row of
 * stars, and each choice plays a tween sequence that ends in success or in one of several failure
 * endings. Button handlers read which bag item is selected and record progress through
 * GameDataManager operation flags ("SetM17PaintBucket", "SetSpaceSuit"), which the later launch
 * sequence checks to pick its outcome. The loading background's raycastTarget is switched on while
 * a sequence plays and switched off again only where the rocket launch succeeds. DoFail and Succ
 * share the inherited IsEnd flag, so only the first ending requested ever runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission17 : MissionBase
    {
        /// <summary>
        /// Hint bubbles; each fades in and back out over two seconds at start and whenever the man
        /// is clicked with no usable item.
        /// </summary>
        public Image Chat;
        public Image ChatNeed;

        public RectTransform Panel1;
        public GameObject Panel2;

        /// <summary>
        /// Looked up in Start, so every handler depends on Start having run first.
        /// </summary>
        private Window_Bag Bag;

        public Image Man;
        public Cat ManWalk;
        public Image ManPaintBucket;
        public RectTransform ManDrop;
        public Image ManFall;

        public Image Smoke;
        public Image SpaceMan;
        public RectTransform SpaceManShadow;
        public RectTransform SpaceManDrop;
        public Image SpaceManFall;
        public Image ManFaint;
        public Image SpaceManMove;

        public Image Panel2IceMan;

        public Image SpaceSuitBreak;
        public RectTransform SpaceSuit;

        public RectTransform Panel1Meteorites;
        public Image Explosion;

        public RectTransform[] Star;

        public Image RocketsLimitLeft;
        public Image RocketsLimitRight;
        public Image RocketsOld;
        public Image RocketsOldImage;
        public Image RocketsOldFire;
        public Image RocketsOldAnim;
        public Image RocketsNew;
        public Image RocketsNewFire;
        public Image RocketsNewEffect;
        public Image RocketsFlyEffect;

        /// <summary>
        /// Set by both DoFail and Succ before their IsEnd check, so it becomes true even on a
        /// repeated ending request that is ignored.
        /// </summary>
        public bool IsRun;
        
        public Image M_Anim;
        /// <summary>
        /// Counts every star click, including the one that drops the suit, and is never reset.
        /// </summary>
        private int ClickNumber;
        /// <summary>
        /// Keeps the suit drop from happening more than once.
        /// </summary>
        private bool SpaceSuitDrop;

        void Start()
        {
            // The bag window is fetched once and reused for every IsSelect and UseItem check
            // below.
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Bag.GetItem(GameDataManager.GetItemInfo("M4Takeout"), false);
            // SetLoops(2, Yoyo) fades to full alpha over one second and back over the next, so the
            // hint is gone again after two seconds.
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                // The loading background stops catching clicks only after the opening hint has
                // finished.
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        public void Btn_Star(int Index)
        {
            // The increment happens before any branch, so the suit-dropping click also counts
            // toward the meteorite ending.
            ClickNumber++;
            // The first click on star 0 takes this branch even when it is the fourth click,
            // because this test comes before the count check.
            if (Index == 0 && !SpaceSuitDrop)
            {
                SpaceSuitDrop = true;
                Star[Index].DOShakeAnchorPos(2, 5, 4, 0, false, true);
                SpaceSuit.DOLocalRotate(new Vector3(0, 0, -60), 1);
                SpaceSuit.DOScale(new Vector3(1.2f, 1.2f, 1f), 1);
                // The suit tilts, grows and moves to (-100, -82) over one second, and only when it
                // arrives does its image accept clicks.
                SpaceSuit.DOAnchorPos(new Vector3(-100, -82), 1).OnComplete(() =>
                {
                    SpaceSuit.GetComponent<Image>().raycastTarget = true;
                });
            }
            else if (ClickNumber == 4)
            {
                DoFail("Meteorites");
            }
            else
            {
                Star[Index].DOShakeAnchorPos(2, 5, 4, 0, false, true);
            }
        }

        public void Btn_Rockets()
        {
            // Only the paint bucket has an effect on the rocket; any other selection does nothing.
            if (Bag.IsSelect("M17PaintBucket"))
            {
                Bag.UseItem(true);
                // This flag is what the launch sequences in Btn_Man check to choose between flying
                // and the broken-rocket ending.
                GameDataManager.SetOperation("SetM17PaintBucket");
                RocketsOld.SetActive(false);
                RocketsNew.SetActive(true);
                RocketsNewEffect.DOFade(1, 0.5f).SetLoops(4, LoopType.Yoyo);
                SoundManager.Instance.PlayEffect(SoundName.effect_ManSucces);
            }
        }

        public void Btn_Man()
        {
            // Finishes any running hint fade at once, so a new click never stacks fades on a
            // half-faded bubble.
            Chat.DOComplete();
            ChatNeed.DOComplete();

            if (Bag.IsSelect("M4Takeout"))
            {
                Bag.UseItem(true);

                // An active space man means the suit was already put on, so the suit check is
                // implied on this path and only the paint is tested.
                if (SpaceMan.isActiveAndEnabled)
                {
                    GameDataManager.SetOperation("SetTakeout");

                    // Clicks are held off for the length of the jump and launch.
                    UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                    Man.SetActive(false);
                    // Six yoyo loops of 0.5 seconds make three seconds, which matches the
                    // three-second, three-hop jump below, so the shadow grows and dips once per
                    // hop.
                    SpaceManShadow.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.5f).SetEase(Ease.Linear).SetLoops(6, LoopType.Yoyo);
                    SpaceManShadow.DOAnchorPos(new Vector2(SpaceManShadow.anchoredPosition.x, SpaceManShadow.anchoredPosition.y - 50), 0.5f).SetLoops(6, LoopType.Yoyo);
                    SpaceMan.rectTransform.DOScale(new Vector3(0.6f, 0.6f, 1f), 3).SetEase(Ease.Linear);
                    SpaceMan.rectTransform.DOJumpAnchorPos(new Vector2(18, 14), 50, 3, 3).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_RocketLaunch);
                        SpaceMan.SetActive(false);
                        RocketsLimitLeft.SetActive(false);
                        RocketsLimitRight.SetActive(false);

                        if (GameDataManager.GetOperation("SetM17PaintBucket"))
                        {
                            RocketsNewFire.SetActive(true);
                            RocketsNew.rectTransform.DOAnchorPos(new Vector2(140, 800), 1.5f).OnComplete(() =>
                            {
                                Panel2.SetActive(true);
                                
                                // Success path: input is released once the second panel is shown.
                                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                            });
                        }
                        else
                        {
                            // The suited man is on board but the rocket is unpainted, so the
                            // variant of the broken-rocket ending that drops the suited figure
                            // plays.
                            DoFail("RocketsBroken2");
                        }
                    });
                }
                else
                {
                    UIRoot.Instance.m_LoadingBg.raycastTarget = true;

                    Man.SetActive(false);
                    ManWalk.SetActive(true);

                    ManWalk.GetComponent<RectTransform>().DOScale(new Vector3(0.6f, 0.6f, 1f), 1.5f).SetEase(Ease.Linear);
                    // The walking figure is scaled over the same 1.5 seconds as its run, so it
                    // shrinks steadily as it walks toward the rocket.
                    ManWalk.CatRun(new Vector2(33, 0), 1.5f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_RocketLaunch);
                        ManWalk.SetActive(false);
                        SpaceMan.SetActive(false);
                        RocketsLimitLeft.SetActive(false);
                        RocketsLimitRight.SetActive(false);
                        // Paint is checked before the suit, so an unpainted rocket always ends as
                        // "RocketsBroken" whether or not the suit was worn.
                        if (GameDataManager.GetOperation("SetM17PaintBucket"))
                        {
                            if (GameDataManager.GetOperation("SetSpaceSuit"))
                            {
                                RocketsNewFire.SetActive(true);
                                RocketsNew.rectTransform.DOAnchorPos(new Vector2(140, 800), 1.5f).OnComplete(() =>
                                {
                                    Panel2.SetActive(true);
                                    
                                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                                });
                            }
                            else
                            {
                                DoFail("ManIce");
                            }
                        }
                        else
                        {
                            DoFail("RocketsBroken");
                        }
                    });
                }
            }
            else if (Bag.IsSelect("M17PaintBucket"))
            {
                Bag.UseItem(true);
                DoFail("ManPaintBucket");
            }
            else if (Bag.IsSelect("M17SpaceSuit"))
            {
                Bag.UseItem(true);
                // Putting on the suit swaps the plain man for the suited one, which sends the next
                // takeout delivery down the SpaceMan branch above.
                SpaceMan.SetActive(true);
                Man.SetActive(false);
                GameDataManager.SetOperation("SetSpaceSuit");
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        public override void DoFail(string operationName)
        {
            // After the first ending, IsEnd turns every further DoFail or Succ call into a no-op.
            IsRun = true;
            if (IsEnd)
            {
                return;
            }

            IsEnd = true;
            // Clicks stay held off for the rest of every failure ending; no branch switches them
            // back.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;

            if (operationName == "Meteorites")
            {
                // Timing: the meteorite takes one second, the faint follows 0.4 seconds later, and
                // the result window is scheduled separately at two seconds, so it appears after
                // the faint.
                Panel1Meteorites.DOAnchorPos(new Vector2(-185, -265), 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Panel1Meteorites.gameObject.SetActive(false);
                    Explosion.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);

                    CoroutineManager.Instance.DelayStart(0.4f, () =>
                    {
                        Man.SetActive(false);
                        SpaceMan.SetActive(false);
                        ManFaint.SetActive(true);
                    });
                });
                // Each failure ending records its own collectible for Mission28 when the ending
                // starts, not when the result window opens.
                GameDataManager.AddCollect("M28Collect1", MissionType.Mission28);
                CoroutineManager.Instance.DelayStart(2f, () =>
                {
                    Window_Result.Fail(52);
                });

            }
            else if (operationName == "RocketsBroken")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_RocketLaunch);
                RocketsOldImage.SetActive(false);
                RocketsOldFire.SetActive(true);
                RocketsOldAnim.SetActive(true);
                // The exhaust flame shows for 0.75 seconds, half of the rocket's 1.5-second climb.
                CoroutineManager.Instance.DelayStart(0.75f, () =>
                {
                    RocketsOldFire.SetActive(false);
                });

                // Chain: climb 1.5 seconds, man falls 1 second with InQuad easing, then smoke
                // fades over 2 seconds, so the failure window opens about 4.5 seconds in.
                RocketsOld.rectTransform.DOAnchorPos(new Vector2(140, 800), 1.5f).OnComplete(() =>
                {
                    RocketsOld.SetActive(false);
                    ManDrop.DOAnchorPos(new Vector2(125, -80), 1).SetEase(Ease.InQuad).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                        Panel1.DOShakePosition(1.5f, new Vector2(30, 30), 10).SetEase(Ease.Linear);
                        ManDrop.gameObject.SetActive(false);
                        Smoke.SetActive(true);
                        ManFall.SetActive(true);
                        Smoke.DOFade(0, 2).OnComplete(() =>
                        {
                            Window_Result.Fail(53);
                        });
                    });
                });

                GameDataManager.AddCollect("M28Collect2", MissionType.Mission28);
            }
            else if (operationName == "RocketsBroken2")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_RocketLaunch);
                RocketsOldImage.SetActive(false);
                RocketsOldFire.SetActive(true);
                RocketsOldAnim.SetActive(true);
                CoroutineManager.Instance.DelayStart(0.75f, () =>
                {
                    RocketsOldFire.SetActive(false);
                });

                // Same sequence as "RocketsBroken", but the falling and fallen images are the
                // suited figure's.
                RocketsOld.rectTransform.DOAnchorPos(new Vector2(140, 800), 1.5f).OnComplete(() =>
                {
                    RocketsOld.SetActive(false);
                    SpaceManDrop.DOAnchorPos(new Vector2(125, -80), 1).SetEase(Ease.InQuad).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                        Panel1.DOShakePosition(1.5f, new Vector2(30, 30), 10).SetEase(Ease.Linear);
                        SpaceManDrop.gameObject.SetActive(false);
                        Smoke.SetActive(true);
                        SpaceManFall.SetActive(true);
                        Smoke.DOFade(0, 2).OnComplete(() =>
                        {
                            Window_Result.Fail(53);
                        });
                    });
                });

                // Shares its collectible with "RocketsBroken", so either broken-rocket ending
                // records the same entry.
                GameDataManager.AddCollect("M28Collect2", MissionType.Mission28);
            }
            else if (operationName == "ManPaintBucket")
            {
                Man.SetActive(false);
                SpaceMan.SetActive(false);
                ManPaintBucket.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);

                GameDataManager.AddCollect("M28Collect3", MissionType.Mission28);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(54);
                });
            }
            else if (operationName == "ManIce")
            {
                // The rocket still launches here; the frozen figure appears once the second panel
                // is shown.
                SpaceManMove.SetActive(false);
                Panel2IceMan.SetActive(true);
                RocketsNewFire.SetActive(true);

                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Frozen);
                });


                // Climb 1.5 seconds plus the 2-second ice drift ends at 3.5 seconds, leaving time
                // before the result window scheduled at 5 seconds.
                RocketsNew.rectTransform.DOAnchorPos(new Vector2(140, 800), 1.5f).OnComplete(() =>
                {
                    Panel2.SetActive(true);
                    Panel2IceMan.rectTransform.DOAnchorPos(new Vector2(-50, 130), 2);
                });

                GameDataManager.AddCollect("M28Collect4", MissionType.Mission28);
                CoroutineManager.Instance.DelayStart(5, () =>
                {
                    Window_Result.Fail(55);
                });
            }
            else if (operationName == "ManSpaceSuitBreak")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
                SpaceSuitBreak.SetActive(true);

                GameDataManager.AddCollect("M28Collect5", MissionType.Mission28);
                // SetUpdate(true) makes this fade run independently of Unity's timeScale, so the
                // ending still completes if time is paused.
                M_Anim.DOFade(0, 2).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
                {
                    Window_Result.Fail(56);
                });
            }
        }

        /// <summary>
        /// Uses the same IsEnd guard as DoFail, so success and failure cannot both be shown.
        /// </summary>
        public override void Succ()
        {
            IsRun = true;
            if (IsEnd)
            {
                return;
            }
            IsEnd = true;
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;

            Window_Result.Succ();
        }
    }
}
