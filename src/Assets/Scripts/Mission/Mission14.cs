/*
 * Runs a river-crossing puzzle scene. Each scene button checks which item the bag reports as
 * selected, consumes it, records an operation flag through GameDataManager and plays DOTween or
 * CoroutineManager animations. The items build on one another: fishing with M14BoomWithBoots gives
 * M14Axe, and using the axe on the tree gives M14Wood, which can be laid on either bridge panel.
 * Btn_Man ends the scene by reading the recorded flags to choose Succ or one DoFail branch. During
 * multi-step animations the loading background's raycastTarget is switched on, and it is switched
 * back off when they finish.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission14 : MissionBase
    {
        public GameObject Panel2;
        public GameObject NextButton;

        public Image Chat;
        public Image ChatNeed;

        public Image RiverWood;
        public Image Tree;
        public Image TreeFall;
        public RectTransform TreeFallRotate;

        public Image Chair;

        public Cat Man;
        public Cat ManPanel2;
        public Image ManFish;
        public RectTransform ManFishLine;
        public Image ManScoop;

        public Image FishLineShoes;
        public Image FishLineAxe;
        public Image DropAxe;
        public Image BtnAxe;
        public Image CutTreeAxe;

        public Image ManWasteTime;
        public Image ManWasteTime1;
        public Image ManOverboardPanel1;
        public Image ManOverboardPanel2;

        public Image Panel1Wood;
        public Image Panel1WoodShadow;
        public Image Panel2Wood;
        public Image Panel2WoodShadow;
        public Image Panel2Axe;

        /// <summary>
        /// Fetched once in Start, and every button handler reads or consumes items through it, so
        /// no handler can work before Start has run.
        /// </summary>
        private Window_Bag Bag;

        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Bag.GetItem(GameDataManager.GetItemInfo("M1Box"), false);

            // DOFade to 1 over 1s with two Yoyo loops fades the bubble in and back out, 2s in
            // total. Btn_Man and DoFail jump these tweens to their end with DOComplete.
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);

            // Only the end of the ChatNeed fade turns raycastTarget off, about 2s after the scene
            // opens.
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });

            // A loop count of -1 makes the log drift forever between its start position and (210,
            // -50), taking 1s each way.
            RiverWood.rectTransform.DOAnchorPos(new Vector2(210, -50), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        }

        /// <summary>
        /// Sets the SetWoodPanel1 flag and shows NextButton. Later, this flag sends Btn_Man to the
        /// ManOverboardPanel2 fail unless SetWoodPanel2 is also set.
        /// </summary>
        public void Btn_BridgePanel1()
        {
            if (Bag.IsSelect("M14Wood"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetWoodPanel1");
                NextButton.SetActive(true);
                Panel1Wood.SetActive(true);
                Panel1WoodShadow.SetActive(true);
            }
        }

        /// <summary>
        /// Sets SetWoodPanel2, which is the only flag that leads Btn_Man to Succ.
        /// </summary>
        public void Btn_BridgePanel2()
        {
            if (Bag.IsSelect("M14Wood"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetWoodPanel2");
                Panel2Wood.SetActive(true);
                Panel2WoodShadow.SetActive(true);
            }
        }

        public void Btn_Tree()
        {
            if (Bag.IsSelect("M14Axe"))
            {
                GameDataManager.SetOperation("SetM14Axe");
                Bag.UseItem();

                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                CutTreeAxe.SetActive(true);
                // Four Yoyo loops of 0.25s swing the axe out and back twice, 1s in all, which
                // matches the 1s delay before the tree swap below.
                CutTreeAxe.rectTransform.DOLocalRotate(new Vector3(0, 0, 120), 0.25f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);
                CoroutineManager.Instance.DelayStart(1, delegate
                {
                    Tree.SetActive(false);
                    TreeFall.SetActive(true);
                    // Input is released and the wood is added only after the 0.5s fall completes.
                    TreeFallRotate.DOLocalRotate(new Vector3(0, 0, 120), 0.5f).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                        CutTreeAxe.SetActive(false);
                        Bag.PopAddItem("M14Wood");
                    });

                });
            }
        }

        public void Btn_River()
        {
            if (Bag.IsSelect("M14Derrick"))
            {
                Bag.UseItem();
                DoFail("ManWasteTime");
            }
        }

        /// <summary>
        /// Unlike Btn_River, this handler needs M14Derrick only to be in the bag, not selected. It
        /// removes the derrick with DeleteItem before playing the same ManWasteTime fail.
        /// </summary>
        public void Btn_Chair()
        {
            if (Bag.ConatinsItem("M14Derrick"))
            {
                Bag.DeleteItem("M14Derrick");
                DoFail("ManWasteTime");
            }
        }

        public void Btn_Axe()
        {
            if (Bag.IsSelect("M14BoomWithBoots"))
            {
                Bag.UseItem();

                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                ManFish.SetActive(true);
                BtnAxe.SetActive(false);
                FishLineShoes.SetActive(true);

                // The line tweens to (0, 100) over 1s. Only then is input released, M14Axe added
                // and GetM14Axe recorded.
                ManFishLine.DOAnchorPos(new Vector2(0,100), 1).OnComplete(delegate 
                {
                    ManFish.SetActive(false);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                    Bag.PopAddItem(GameDataManager.GetItemInfo("M14Axe"));
                    GameDataManager.SetOperation("GetM14Axe");

                });
            }
            else if (Bag.IsSelect("M14Derrick"))
            {
                // This branch calls no UseItem, so the derrick stays in the bag while the
                // axe-dropping fail plays.
                DoFail("ManOverboardPanel3");
            }
        }

        /// <summary>
        /// SetWoodPanel2 is checked before SetWoodPanel1, so the scene succeeds if both are set.
        /// With neither set, the man falls in at panel 1. If M1Box is not selected, the chat hints
        /// replay instead.
        /// </summary>
        public void Btn_Man()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M1Box"))
            {
                Bag.UseItem();

                if (GameDataManager.GetOperation("SetWoodPanel2"))
                {
                    Succ();
                }
                else if (GameDataManager.GetOperation("SetWoodPanel1"))
                {
                    DoFail("ManOverboardPanel2");
                }
                else
                {
                    DoFail("ManOverboardPanel1");
                }
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Calls the base handler first, then finishes the chat hints and plays the branch that
        /// matches operationName. A name with no match gets only the base behaviour. Each branch
        /// opens Window_Result.Fail after a fixed delay that outlasts its animation.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (operationName == "ManWasteTime")
            {
                Man.SetActive(false);
                ManWasteTime.SetActive(true);

                // At 1.5s the first time-wasting image is swapped for the second, with a surprise
                // sound. The result window follows at 3s.
                CoroutineManager.Instance.DelayStart(1.5f, delegate
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                    ManWasteTime.SetActive(false);
                    ManWasteTime1.SetActive(true);
                });

                GameDataManager.AddCollect("M14Collect1", MissionType.Mission14);
                CoroutineManager.Instance.DelayStart(3, delegate
                {
                    Window_Result.Fail(22);
                });
            }

            else if (operationName == "ManOverboardPanel1")
            {
                Man.CatRun(new Vector2(162, -52), 1.5f, delegate
                {
                    Man.SetActive(false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                    ManOverboardPanel1.SetActive(true);
                });

                GameDataManager.AddCollect("M14Collect2", MissionType.Mission14);
                CoroutineManager.Instance.DelayStart(3, delegate
                {
                    Window_Result.Fail(23);
                });
            }

            else if (operationName == "ManOverboardPanel2")
            {
                // A 2.5s run is followed by the panel 2 man's 0.3s run before the splash, 2.8s in
                // all, so this branch waits 4s rather than 3s before Fail.
                Man.CatRun(new Vector2(410, -52), 2.5f, delegate
                {
                    Panel2.SetActive(true);
                    ManPanel2.SetActive(true);
                    ManPanel2.CatRun(new Vector2(-260, -45), 0.3f, delegate
                   {
                       SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                       ManOverboardPanel2.SetActive(true);
                       ManPanel2.SetActive(false);
                   });
                });

                GameDataManager.AddCollect("M14Collect2", MissionType.Mission14);
                CoroutineManager.Instance.DelayStart(4, delegate
                {
                    Window_Result.Fail(23);
                });
            }

            else if (operationName == "ManOverboardPanel3")
            {
                ManFish.SetActive(true);
                BtnAxe.SetActive(false);
                FishLineAxe.SetActive(true);

                // The line drop takes 0.8s and the splash comes 0.5s later, 1.3s in all. This
                // branch reuses the ManOverboardPanel2 splash image.
                ManFishLine.DOAnchorPos(new Vector2(0, -40), 0.8f).OnComplete(delegate 
                {
                    FishLineAxe.SetActive(false);
                    DropAxe.SetActive(true);
                    ManFish.SetActive(false);
                    ManScoop.SetActive(true);

                    CoroutineManager.Instance.DelayStart(0.5f, delegate 
                    {
                        DropAxe.SetActive(false);
                        ManScoop.SetActive(false);
                        SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                        ManOverboardPanel2.SetActive(true);
                    });
                });

                GameDataManager.AddCollect("M14Collect2", MissionType.Mission14);
                CoroutineManager.Instance.DelayStart(3, delegate
                {
                    Window_Result.Fail(23);
                });
            }
        }

        /// <summary>
        /// Chains two 2.5s runs, the second on Panel2. The success window opens only when that
        /// second run finishes, about 5s after the call.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            Man.CatRun(new Vector2(410, -52), 2.5f, delegate
            {
                Panel2.SetActive(true);
                ManPanel2.SetActive(true);
                ManPanel2.CatRun(new Vector2(450, -45), 2.5f, delegate
                {
                    Window_Result.Succ();
                });
            });
        }
    }
}
