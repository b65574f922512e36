/*
 * Runs one puzzle scene in which the player selects an item in the bag and clicks scene objects.
 * Each handler branches on the selected item's name and on named operation flags kept in
 * GameDataManager. Items chain together: peas come from the flower only after it is burned, the
 * pan turns peas, box, wood and clear soup into new items, and an uncovered box merges with the
 * leaves into a covered box. Delivering the covered box to the man or the hair calls Succ, while
 * other outcomes call DoFail with a name that picks a failure animation, a Mission18 collectible
 * and a timed result window.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using DG.Tweening;
using System;
using Takeout2;

namespace Takeout2
{
    public class Mission13 : MissionBase
    {
        /// <summary>
        /// Background container that DoFail("ManFright") shakes when the man lands.
        /// </summary>
        public RectTransform MoveBg;
        public Image Chat;
        public Image ChatNeed;
        public Image GirlChat;
        public Image GirlChatAngry;
        public Cat Man;
        public Image ManThrowStone;
        public RectTransform ManThrowLeg;
        public Image ManClimb;
        public ExchangeImage Climb;
        public Image ManFright;
        public Image ManFall;
        public Image ManDrownedRat;
        public Image ManDrownedRatWater;
        public Image ManDrownedRatPeas;
        public Image WaterSpilled;
        public Image SoupSpilled;
        public Image PanWater;
        public Image PanPeaSoup;
        public Image LongCane;
        public Image Peas;
        public Image Leaves;
        public Image ManEaterFlower;
        public Image ManEaterFlowerFire;
        public Image ManEaterFlowerBite;
        public Image YellowGem;
        public Image Water;
        public Image Hair;
        public Image HairBurn;
        public Image HairFire;
        public Image HairTieBox;
        /// <summary>
        /// Box images shown at the delivery spot: index 0 for a covered box (pea or clear soup), 1
        /// for the uncovered pea soup box and 2 for the clear soup box.
        /// </summary>
        public Image[] HallBox;
        public Image HairTieBoxScatter;

        /// <summary>
        /// Fetched once in Start, and every handler reads the selected item from it, so Start must
        /// run before any button handler.
        /// </summary>
        private Window_Bag Bag;
        /// <summary>
        /// Counts plain clicks on the hair made with no usable item selected. Nothing in this class
        /// resets it, so the fourth such click in the scene fails the mission.
        /// </summary>
        private int ClickNumber;

        // Use this for initialization
        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // Each hint fades to full alpha over 1 s and back over 1 s, because two yoyo loops run
            // out and back. When ChatNeed's two seconds end, the loading background stops being a
            // raycast target so that clicks can reach the scene.
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });

            // Clicks on the cane count only where its sprite alpha is at least 0.1, so transparent
            // parts of the image don't take the click.
            LongCane.alphaHitTestMinimumThreshold = 0.1f;
            // The player starts with the M5Box item.
            Bag.GetItem(GameDataManager.GetItemInfo("M5Box"), false);
        }

        /// <summary>
        /// Checks run in order and the first matching item wins. With no usable item selected, the
        /// hint replays.
        /// </summary>
        public void Btn_Man()
        {
            // Jumps any running hint fade to its end so that a new fade can't overlap it.
            // Completing ChatNeed this way also fires the callback that frees the loading
            // background.
            Chat.DOComplete();
            ChatNeed.DOComplete();

            if (Bag.IsSelect("M5BoxWithCover"))
            {
                Bag.UseItem(true);
                HallBox[0].SetActive(true);
                Succ();
            }
            else if (Bag.IsSelect("M5BoxWithoutCover"))
            {
                Bag.UseItem(true);
                HallBox[1].SetActive(true);
                SoupSpilled.SetActive(true);
                ManDrownedRatPeas.SetActive(true);
                DoFail("SoupDrop");
            }
            else if (Bag.IsSelect("M5ClearSoup"))
            {
                Bag.UseItem(true);
                HallBox[2].SetActive(true);
                WaterSpilled.SetActive(true);
                ManDrownedRatWater.SetActive(true);
                DoFail("SoupDrop");
            }
            else if (Bag.IsSelect("M5ClearSoupCover"))
            {
                Bag.UseItem(true);
                HallBox[0].SetActive(true);
                WaterSpilled.SetActive(true);
                ManDrownedRatWater.SetActive(true);
                DoFail("WrongSoup");
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// The cane only reacts after the flower has been burned (FireFlower set). Before that,
        /// clicking it does nothing.
        /// </summary>
        public void Btn_LongCane()
        {
            if (GameDataManager.GetOperation("FireFlower"))
            {
                DoFail("ManFright");
            }
        }

        /// <summary>
        /// Peas can be taken only once FireFlower is set, and the image is hidden afterwards so
        /// they can't be taken twice. Before that, reaching for them gets the man eaten.
        /// </summary>
        public void Btn_Peas()
        {

            if (GameDataManager.GetOperation("FireFlower"))
            {
                Bag.PopAddItem("M5Peas", true, true);
                Peas.SetActive(false);
            }
            else
            {
                DoFail("FlowerEat");
            }

        }

        public void Btn_ManEaterFlower()
        {
            // Torches burn the flower, which stops taking clicks and plays its frame animation. At
            // 0.3 s the gem appears and slides to (225, -1045) over 0.8 s, so it becomes clickable
            // only at about 1.1 s.
            if (Bag.IsSelect("M5Torches"))
            {
                Bag.UseItem(true);
                ManEaterFlower.raycastTarget = false;
                ManEaterFlower.GetComponent<PlayFrameBySprites>().Play();

                CoroutineManager.Instance.DelayStart(0.3f, () =>
                {
                    YellowGem.SetActive(true);
                    YellowGem.rectTransform.DOAnchorPos(new Vector2(225,-1045),0.8f,false).OnComplete(() =>
                    {
                        YellowGem.raycastTarget = true;
                    });

                });

                // The fire overlay shows for 1 s. The FireFlower flag below is set at once, before
                // either delayed step runs.
                ManEaterFlowerFire.SetActive(true);

                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    ManEaterFlowerFire.SetActive(false);
                });

                GameDataManager.SetOperation("FireFlower");
            }
            else if (Bag.IsSelect("M5Wood"))
            {
                Bag.UseItem(true);
                DoFail("FlowerEat2");
            }
            else
            {
                DoFail("FlowerEat");
            }
        }

        public void Btn_Pan()
        {
            // Peas are tested first. Boiling them sets BoilPeaSoup, which decides what the box and
            // the clear soup become below.
            if (Bag.IsSelect("M5Peas"))
            {
                Bag.UseItem(true);
                PanWater.SetActive(false);
                PanPeaSoup.SetActive(true);
                GameDataManager.SetOperation("BoilPeaSoup");
            }
            else if (Bag.IsSelect("M5Box"))
            {

                if (GameDataManager.GetOperation("BoilPeaSoup"))
                {
                    Bag.UseItem(true);
                    Bag.PopAddItem("M5BoxWithoutCover", true, true);
                    GameDataManager.SetOperation("GetM5BoxWithoutCover");
                    // 0.6 s after the box is added, if the leaves are already in the bag, both are
                    // swapped for the covered box. PickUpLeaves covers the case where the leaves
                    // come second.
                    CoroutineManager.Instance.DelayStart(0.6f, () =>
                    {
                        if (Bag.ConatinsItem("M4Leaves"))
                        {
                            Bag.DeleteItem("M4Leaves");
                            Bag.DeleteItem("M5BoxWithoutCover");
                            Bag.PopAddItem("M5BoxWithCover", true, true);
                        }
                    });
                }
                else
                {
                    Bag.UseItem(true);
                    Bag.PopAddItem("M5ClearSoup", true, true);
                }
            }
            else if (Bag.IsSelect("M5Wood"))
            {
                Bag.UseItem(true);
                Bag.PopAddItem("M5Torches", true, true);
                GameDataManager.SetOperation("GetM5Torches");
            }
            else if (Bag.IsSelect("M5ClearSoup") && GameDataManager.GetOperation("BoilPeaSoup"))
            {
                Bag.UseItem(true);
                Bag.PopAddItem("M5BoxWithoutCover", true, true);
                CoroutineManager.Instance.DelayStart(0.6f, () =>
                {
                    if (Bag.ConatinsItem("M4Leaves"))
                    {
                        Bag.DeleteItem("M4Leaves");
                        Bag.DeleteItem("M5BoxWithoutCover");
                        Bag.PopAddItem("M5BoxWithCover", true, true);
                    }
                });
            }
        }

        /// <summary>
        /// A second delivery target whose box branches match Btn_Man. Torches set the hair on fire,
        /// and bare clicks count toward HairLoss.
        /// </summary>
        public void Btn_Hair()
        {
            // Finishes any running hair wobble. The two-loop yoyo ends at the start position, so
            // repeated clicks restart from rest instead of stacking tweens.
            Hair.rectTransform.DOComplete();
            if (Bag.IsSelect("M5BoxWithCover"))
            {
                Bag.UseItem(true);
                HallBox[0].SetActive(true);
                Succ();
            }
            else if (Bag.IsSelect("M5BoxWithoutCover"))
            {
                Bag.UseItem(true);
                HallBox[1].SetActive(true);
                SoupSpilled.SetActive(true);
                ManDrownedRatPeas.SetActive(true);
                DoFail("SoupDrop");
            }
            else if (Bag.IsSelect("M5ClearSoup"))
            {
                Bag.UseItem(true);
                HallBox[2].SetActive(true);
                WaterSpilled.SetActive(true);
                ManDrownedRatWater.SetActive(true);
                DoFail("SoupDrop");
            }
            else if (Bag.IsSelect("M5ClearSoupCover"))
            {
                Bag.UseItem(true);
                HallBox[0].SetActive(true);
                WaterSpilled.SetActive(true);
                ManDrownedRatWater.SetActive(true);
                DoFail("WrongSoup");
            }
            else if (Bag.IsSelect("M5Torches"))
            {
                Bag.UseItem(true);
                ManDrownedRatWater.SetActive(true);
                DoFail("FireHair");
            }
            else
            {
                // For example, clicks one to three make ClickNumber 1, 2 and 3 and nudge the hair
                // to (-136, 100) and back over 0.5 s each way. The fourth click makes it 4, which
                // is above 3, and the mission fails.
                ClickNumber += 1;

                if (ClickNumber > 3)
                {
                    DoFail("HairLoss");
                }
                else
                {
                    Hair.rectTransform.DOAnchorPos(new Vector2(-136, 100), 0.5f).SetLoops(2, LoopType.Yoyo);
                }

            }
        }

        public void PickUpLeaves()
        {
            // Handles leaves picked up after the uncovered box. 0.6 s later, if M5BoxWithoutCover
            // is in the bag, it and the leaves become M5BoxWithCover.
            CoroutineManager.Instance.DelayStart(0.6f, () =>
            {
                if (Bag.ConatinsItem("M5BoxWithoutCover"))
                {
                    Bag.DeleteItem("M4Leaves");
                    Bag.DeleteItem("M5BoxWithoutCover");
                    Bag.PopAddItem("M5BoxWithCover", true, true);
                }
            });
        }

        public void AddSetting()
        {
            GameDataManager.SaveSetting("GetYellowGem", "1");
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Makes the loading background a raycast target again, the reverse of the step at the
            // end of Start.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;

            // Each branch plays its animation, records its M18Collect item and opens the result
            // window on a timer that runs alongside the animation rather than after it. If an
            // animation's timing changes, its delay must change with it.
            if (operationName == "HairLoss")
            {
                GirlChat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                GirlChatAngry.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                // The girl's speech fades in and out over 2 s, then the water falls on the man,
                // and the result opens at 3.5 s.
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                    Water.SetActive(true);
                    Man.SetActive(false);
                    ManDrownedRat.SetActive(true);
                    ManDrownedRatWater.SetActive(true);
                });
                GameDataManager.AddCollect("M18Collect1", MissionType.Mission18);
                CoroutineManager.Instance.DelayStart(3.5f, () =>
                {
                    Window_Result.Fail(16);
                });
            }
            else if (operationName == "FireHair")
            {
                Hair.SetActive(false);
                HairBurn.SetActive(true);
                HairFire.SetActive(true);

                // Over 2 s the burnt hair fills to 0.6 while the flame moves linearly through the
                // two path points. At 2 s the water puts the flame out, and the result opens at
                // 3.5 s.
                HairBurn.DOFillAmount(0.6f, 2).SetEase(Ease.Linear);
                Vector3[] path = { new Vector2(-130, -800), new Vector2(-137, -465) };
                HairFire.rectTransform.DOLocalPath(path, 2).SetEase(Ease.Linear);

                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                    Water.SetActive(true);
                    HairFire.SetActive(false);
                    Man.SetActive(false);
                    ManDrownedRat.SetActive(true);
                    ManDrownedRatWater.SetActive(true);
                });
                GameDataManager.AddCollect("M18Collect2", MissionType.Mission18);
                CoroutineManager.Instance.DelayStart(3.5f, () =>
                {
                    Window_Result.Fail(29);
                });
            }
            else if (operationName == "FlowerEat")
            {
                // The man runs to the flower in 1.5 s and is bitten, and the result opens at 2.5
                // s.
                Man.CatRun(new Vector2(150, -865), 1.5f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
                    Man.SetActive(false);
                    ManEaterFlower.SetActive(false);
                    ManEaterFlowerBite.SetActive(true);
                });
                GameDataManager.AddCollect("M18Collect3", MissionType.Mission18);
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(30);
                });
            }
            else if (operationName == "FlowerEat2")
            {
                // The run takes 1 s and the kick 0.5 s, and the flower bites 0.3 s after the
                // smash. That makes 1.8 s in all, inside the 2.5 s before the result.
                Man.CatRun(new Vector2(75, -865), 1f, () =>
                {
                    Man.SetActive(false);
                    ManThrowStone.SetActive(true);
                    ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 50), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                        CoroutineManager.Instance.DelayStart(0.3f, () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
                            ManThrowStone.SetActive(false);
                            ManEaterFlower.SetActive(false);
                            ManEaterFlowerBite.SetActive(true);
                        });
                    });
                });
                GameDataManager.AddCollect("M18Collect4", MissionType.Mission18);
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(30);
                });
            }
            else if (operationName == "ManFright")
            {
                // The man runs for 1.5 s, climbs to (225, -383) in 2 s, is poked for 0.2 s and
                // falls for 0.7 s, landing at 4.4 s. The 1.5 s shake then ends at 5.9 s, just
                // before the result at 6 s.
                Man.CatRun(new Vector2(150, -865), 1.5f, () =>
                {
                    Man.SetActive(false);
                    ManClimb.SetActive(true);
                    Climb.PlayAnim();

                    ManClimb.rectTransform.DOAnchorPos(new Vector2(225, -383), 2f, false).OnComplete(() =>
                    {
                        // The cane moves out and back over 0.2 s each way. The 0.2 s delay below
                        // switches to the falling image just as the cane reaches its far point.
                        LongCane.rectTransform.DOAnchorPos(new Vector2(185, -195), 0.2f, false).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);

                        CoroutineManager.Instance.DelayStart(0.2f, () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
                            ManClimb.SetActive(false);
                            ManFright.SetActive(true);

                            ManFright.rectTransform.DOAnchorPos(new Vector2(225, -1050), 0.7f, false).OnComplete(() =>
                            {
                                MoveBg.DOShakePosition(1.5f, new Vector2(30, 30), 10, 90, false, true).SetEase(Ease.Linear);
                                ManFright.SetActive(false);
                                ManFall.SetActive(true);

                            });
                        });
                    });
                });

                GameDataManager.AddCollect("M18Collect5", MissionType.Mission18);
                CoroutineManager.Instance.DelayStart(6f, () =>
                {
                    Window_Result.Fail(18);
                });
            }
            else if (operationName == "SoupDrop")
            {
                Hair.SetActive(false);
                HairTieBox.SetActive(true);

                // The box rocks between 0 and 2 degrees with no loop limit (-1) while the hair
                // carries it up for 2 s before it scatters.
                HairTieBox.rectTransform.DOLocalRotate(new Vector3(0, 0, 2), 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                HairTieBox.rectTransform.DOAnchorPos(new Vector2(-127, 593), 2f, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ManDrownedRat.SetActive(true);
                    HairTieBox.SetActive(false);
                    HairTieBoxScatter.SetActive(true);
                    Man.SetActive(false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                });

                GameDataManager.AddCollect("M18Collect6", MissionType.Mission18);
                // SoupSpilled tells the two SoupDrop callers apart. It is active for the uncovered
                // pea soup box (result 31) and hidden for the clear soup box (result 32).
                CoroutineManager.Instance.DelayStart(4, () =>
                {
                    if (SoupSpilled.isActiveAndEnabled)
                    {
                        Window_Result.Fail(31);
                    }
                    else
                    {
                        Window_Result.Fail(32);
                    }
                });
            }
            else if (operationName == "WrongSoup")
            {
                Hair.SetActive(false);
                HairTieBox.SetActive(true);

                HairTieBox.rectTransform.DOLocalRotate(new Vector3(0, 0, 2), 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                // The box rises to (-127, 987) over 4 s, as in Succ, and then the girl reacts. The
                // water falls at 6 s and the result opens at 8 s.
                HairTieBox.rectTransform.DOAnchorPos(new Vector2(-127, 987), 4f, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    GirlChat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                    GirlChatAngry.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                    CoroutineManager.Instance.DelayStart(2, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                        Water.SetActive(true);
                        Man.SetActive(false);
                        ManDrownedRat.SetActive(true);
                        ManDrownedRatWater.SetActive(true);
                    });
                });
                GameDataManager.AddCollect("M18Collect7", MissionType.Mission18);
                CoroutineManager.Instance.DelayStart(8, () =>
                {
                    Window_Result.Fail(16);
                });
            }
        }
        /// <summary>
        /// After the base call, the hair lifts the covered box to (-127, 987) over 4 s. The success
        /// window opens only when it arrives, and this path has no fixed timer.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            Hair.SetActive(false);
            HairTieBox.SetActive(true);

            HairTieBox.rectTransform.DOLocalRotate(new Vector3(0, 0, 2), 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            HairTieBox.rectTransform.DOAnchorPos(new Vector2(-127, 987), 4f, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                Window_Result.Succ();
            });
        }
    }
}
