/*
 * Runs one puzzle scene. Start fades the chat hints in and back out, and blocks input until they
 * finish. The tap handlers check which bag item is selected and end the scene through Succ or one
 * of three DoFail outcomes. Btn_Tree stores the tapped tree in TreeIndex before calling DoFail,
 * and the stone animation reads it there. Each failure plays its own animation chain, records a
 * Mission5 collectible and opens the failure result with its own code after a fixed delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission29 : MissionBase
    {
        public Image Chat, ChatNeed;
        public Cat Man;
        public Cat ManUpMove;
        public Image ManThrowStone;
        public RectTransform ManThrowLeg;
        public RectTransform ThrowStone;
        /// <summary>
        /// Every question mark fades in and out together at the end of the "ManGetLost" animation.
        /// </summary>
        public Image[] QuestionMark;
        public Image DarkMask;

        public Image Moon, MoonOpenEyes;
        public Image[] TreeEyesOpen, TreeEyesClose;
        public Image[] LightImage;

        /// <summary>
        /// Only VisImage[2] is read here: whether it still takes raycasts decides between tripping
        /// and success in Btn_Man.
        /// </summary>
        public Image[] VisImage, InVisImage;

        public GameObject ManBeat;
        public GameObject ManFall;
        public Image[] TreeInjured;

        /// <summary>
        /// Fetched in Start, so the tap handlers rely on Start having run before any tap.
        /// </summary>
        Window_Bag Bag;
        /// <summary>
        /// -1 until Btn_Tree stores the tapped tree. The "M6StoneTree" branch switches on this
        /// value and indexes TreeInjured with it.
        /// </summary>
        int TreeIndex = -1;

        /// <summary>
        /// Input stays blocked until Chat's yoyo ends. Each fade lasts 1 s and runs twice (in, then
        /// out), so the block lasts 2 s. ChatNeed uses the same timing, so both bubbles finish
        /// together.
        /// </summary>
        void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        /// <summary>
        /// Turning off Moon's raycast keeps repeated taps from stacking fades. It comes back after
        /// the 0.8 s fade in plus 0.8 s fade out, 1.6 s in all.
        /// </summary>
        public void Btn_Moon()
        {
            Moon.raycastTarget = false;

            MoonOpenEyes.DOFade(1, 0.8f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                Moon.raycastTarget = true;
            });
        }

        /// <summary>
        /// Only a selected "M6Stone" has any effect; other items or no selection do nothing. The
        /// index is expected to match one of the cases 0 to 2 in DoFail.
        /// </summary>
        public void Btn_Tree(int index)
        {
            if (Bag.IsSelect("M6Stone"))
            {
                Bag.UseItem();
                TreeIndex = index;

                DoFail("M6StoneTree");
            }
        }

        public void Btn_Man()
        {
            // Snapping any running hint fade to its end keeps the restarted fade below from
            // fighting a half-finished one.
            Chat.DOComplete();
            ChatNeed.DOComplete();

            // With the apple: if the "SetM17Sign" operation is unset, the man gets lost. If it is
            // set but VisImage[2] still catches raycasts, he trips. If it is set and VisImage[2]
            // no longer catches raycasts, the mission succeeds. Without the apple, the hint
            // replays.
            if (Bag.IsSelect("M6Apple"))
            {
                Bag.UseItem();

                if (GameDataManager.GetOperation("SetM17Sign"))
                {
                    if (VisImage[2].raycastTarget)
                        DoFail("TripOverStones");
                    else Succ();
                }
                else DoFail("ManGetLost");
            }
            else
            {
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// The base call runs first, then input is blocked for the rest of the scene. Each branch's
        /// result delay is set against its animation chain.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;

            if (operationName == "TripOverStones")
            {
                // Man runs for 1 s, then is swapped for ManUpMove, which shrinks to 0.92 while
                // moving for 0.3 s before ManFall appears. That is about 1.3 s of the 2.5 s wait.
                Man.CatRun(new Vector2(65, -200), 1, () =>
                {
                    Man.SetActive(false);
                    ManUpMove.SetActive(true);
                    ManUpMove.GetComponent<RectTransform>().DOScale(new Vector3(0.92f, 0.92f, 1), 0.3f).SetEase(Ease.Linear);
                    ManUpMove.CatRun(new Vector2(-12, -60), 0.3f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_ManCry);
                        ManUpMove.SetActive(false);
                        ManFall.SetActive(true);
                    });
                });

                GameDataManager.AddCollect("M5Collect1", MissionType.Mission5);
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(7);
                });
            }
            else if (operationName == "ManGetLost")
            {
                // Timing: running off takes 2.5 s, the fade to dark 1 s and the walk back 1.2 s,
                // 4.7 s in all. The 6.5 s delay then leaves the question marks 1.8 s of their 2 s
                // yoyo.
                Man.CatRun(new Vector2(420, -200), 2.5f, () =>
                {
                    DarkMask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // While the mask is fully dark, the man is moved to the opposite edge
                        // (-420), so he seems to come back from the left.
                        Man.GetComponent<RectTransform>().localPosition = new Vector2(-420, -200);
                        DarkMask.DOFade(0, 1).SetEase(Ease.Linear);
                        Man.CatRun(new Vector2(-115, -200), 1.2f, () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_Man);
                            for (int i = 0; i < QuestionMark.Length; i++)
                            {
                                QuestionMark[i].DOFade(1, 1).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
                            }
                        });
                    });
                });

                GameDataManager.AddCollect("M5Collect2", MissionType.Mission5);
                CoroutineManager.Instance.DelayStart(6.5f, () =>
                {
                    Window_Result.Fail(8);
                });
            }
            else if (operationName == "M6StoneTree")
            {
                Man.SetActive(false);
                ManThrowStone.SetActive(true);

                // Each case sets facing (a negative x scale mirrors the thrower for tree 0), the
                // leg swing angle and where the stone lands. The leg takes 0.5 s and the stone
                // about 0.5 s more.
                switch (TreeIndex)
                {
                    case 0:
                        ManThrowStone.rectTransform.localScale = new Vector3(-1.05f, 1.05f, 1);
                        ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 40), 0.5f).OnComplete(() =>
                        {
                            ThrowStone.DOAnchorPos(new Vector2(135, 108), 0.51f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);

                                TreeInjured[TreeIndex].SetActive(true);
                                ThrowStone.gameObject.SetActive(false);
                                for (int i = 0; i < TreeEyesOpen.Length; i++)
                                {
                                    TreeEyesOpen[i].SetActive(true);
                                }
                            });
                        });
                        break;
                    case 1:
                        ManThrowStone.rectTransform.localScale = new Vector3(1.05f, 1.05f, 1);
                        ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 53), 0.5f).OnComplete(() =>
                        {
                            ThrowStone.DOAnchorPos(new Vector2(168, 35), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);

                                TreeInjured[TreeIndex].SetActive(true);
                                ThrowStone.gameObject.SetActive(false);
                                for (int i = 0; i < TreeEyesOpen.Length; i++)
                                {
                                    TreeEyesOpen[i].SetActive(true);
                                }
                            });
                        });
                        break;
                    case 2:
                        ManThrowStone.rectTransform.localScale = new Vector3(1.05f, 1.05f, 1);
                        ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 40), 0.5f).OnComplete(() =>
                        {
                            ThrowStone.DOAnchorPos(new Vector2(340, -5), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);

                                TreeInjured[TreeIndex].SetActive(true);
                                ThrowStone.gameObject.SetActive(false);
                                for (int i = 0; i < TreeEyesOpen.Length; i++)
                                {
                                    TreeEyesOpen[i].SetActive(true);
                                }
                            });
                        });
                        break;
                }

                // The 1.3 s is counted from the start of the throw, so it fires shortly after the
                // stone hits at about 1.0 s. DOPause stops any tween already on LightImage[0]'s
                // transform before the new rotation to -85 takes over.
                CoroutineManager.Instance.DelayStart(1.3f, () =>
                {
                    TreeInjured[TreeIndex].SetActive(false);
                    LightImage[0].rectTransform.DOPause();
                    LightImage[0].rectTransform.DOLocalRotate(new Vector3(0, 0, -85), 0.3f).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                        ManThrowStone.SetActive(false);
                        ManBeat.SetActive(true);
                    });
                });

                GameDataManager.AddCollect("M5Collect3", MissionType.Mission5);
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(9);
                });
            }
        }

        /// <summary>
        /// The result opens only when ManUpMove's move completes: a 1 s run plus a 1 s climb, while
        /// ManUpMove shrinks to 0.8.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            Man.CatRun(new Vector2(65, -200), 1, () =>
            {
                Man.SetActive(false);
                ManUpMove.SetActive(true);
                ManUpMove.GetComponent<RectTransform>().DOScale(new Vector3(0.8f, 0.8f, 1), 1).SetEase(Ease.Linear);
                ManUpMove.CatRun(new Vector2(-66, -46), 1, () =>
                {
                    Window_Result.Succ();
                });
            });
        }
    }
}
