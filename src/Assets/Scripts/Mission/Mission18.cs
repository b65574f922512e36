/*
 * Runs a two-screen puzzle scene: the player picks an item from the bag window and taps a scene
 * object, and the result depends on operation flags stored through GameDataManager. Using the
 * insect on the crow nest sets "BridgeOk1" on the first use and "BridgeOk2" on the second, and the
 * second use also starts the yellow man's walk, which sets "YellowManWalk" when it ends. Btn_Man
 * reads those three flags in that order and either succeeds or picks a named failure case for
 * DoFail. Every failure and the success play a timed animation before the result window opens.
 * m_LoadingBg.raycastTarget is switched on while scripted sequences play and switched back off
 * when they end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static JsonManager;

namespace Takeout2
{
    /// <summary>
    /// Mission scene controller; its DoFail and Succ overrides call the MissionBase versions first
    /// and then play this scene's own animations.
    /// </summary>
    public class Mission18 : MissionBase
    {
        /// <summary>
        /// Chat and ChatNeed are the hint pair that flashes once when the scene opens and again
        /// whenever the man is tapped without M1Box selected.
        /// </summary>
        public Image Chat;
        public Image ChatNeed;
        public Image BlackMask;
        /// <summary>
        /// Filled from language key "174" in Start and faded out during the intro.
        /// </summary>
        public Text HalfYears;
        //背包框
        Window_Bag Bag;
        #region Panel1
        /// <summary>
        /// Toggled to switch screens: when active the first view shows, and when deactivated in
        /// DoFail or Succ the second view is left showing.
        /// </summary>
        public GameObject Panel1;
        public Cat Panel1BlueMan;
        public Image ManThrowStone;
        public RectTransform ManThrowLeg;
        public RectTransform ThrowStone;
        #endregion
        #region Panel2
        public Cat Panel2BlueMan;
        public Image ManOverboardPanel2;
        #endregion
        public Cat Panel1YellowMan;
        public Cat Panel2YellowMan;
        public Image BlueManSurprise;
        public Image YellowManSurprise;
        public Image ManOverboardPanel1;
        public Image AttackedByCrows;
        public Image CrowAttack;
        public Image CrowFly;
        #region Tree
        public Image GoldTree1;
        public Image GoldTree2;
        public Image CrowTree1;
        public Image CrowTree2;
        #endregion
        public Image Pit;
        //橋
        public Image Panel1CrowBridge;
        public Image Panel2CrowBridge;
        //飛石
        public Image FlyStone;
        /// <summary>
        /// Indexed 0, 1 and 2 by Btn_BirdNest for the plain, silver and gold stones, so it needs at
        /// least three entries.
        /// </summary>
        public Sprite[] FlyStoneSprite;
        public Image FlySilverStone;
        #region Tree
        public Image Tree;
        public Image TreeFall;
        public RectTransform TreeFallRotate;
        //砍樹
        public Image CutTreeAxe;
        /// <summary>
        /// Indexed 0 to 2 by Btn_Tree for the three axe kinds, so it needs at least three entries.
        /// </summary>
        public Sprite[] AxeSprite;
        #endregion
        //河川精靈
        public RectTransform Achelous;
        public Image AllAxe;
        public Image AllStone;
        public Image BtnRiver;
        public Image BtnRight;

        public Image m_Anim;

        /// <summary>
        /// Set by Btn_Man just before the collision failure; the yellow man's pending run callback
        /// in Btn_BirdNest checks it and stops before switching screens.
        /// </summary>
        bool IsRun;
        /// <summary>
        /// isAxe and isStone make the river accept each offering only once; nothing in this class
        /// clears them.
        /// </summary>
        bool isAxe;
        bool isStone;

        /// <summary>
        /// Counts PickTwoItem calls.
        /// </summary>
        int Pick;
        #region 開場

        void Start()
        {
            // Input stays shut out through the intro fades and is reopened in the innermost
            // callback.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // The bag stays hidden during the fades and is reopened once HalfYears has faded out.
            Bag.Close();
            //初始背包框的道具
            Bag.GetItem(GameDataManager.GetItemInfo("M1Box"), false);
            HalfYears.text = LanguageManager.Instance.GetText("174");
            // Chained fades: m_Anim fades over 1.5s, then BlackMask and HalfYears fade together
            // over 1s. SetUpdate(true) makes these DOTween tweens ignore Time.timeScale, so the
            // intro runs about 2.5s even while the game is paused.
            m_Anim.DOFade(0, 1.5f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                BlackMask.DOFade(0, 1).SetEase(Ease.Linear).SetUpdate(true);
                HalfYears.DOFade(0, 1).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
                {
                    Bag.Open();
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                    // Two Yoyo loops fade the hint up and back down again, one flash of about 2s.
                    Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                    ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                    });
                });
            });
        }
        #endregion
        #region Panel1
        /// <summary>
        /// 人
        /// </summary>
        public void Btn_Man()
        {
            // Finishes any running hint flash at once, so a new flash at the else branch starts
            // from the resting alpha.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            //如果選中了M1Box
            if (Bag.IsSelect("M1Box"))
            {
                Bag.UseItem(true);
                if (GameDataManager.GetOperation("BridgeOk1"))
                {
                    if (GameDataManager.GetOperation("BridgeOk2"))
                    {
                        if (GameDataManager.GetOperation("YellowManWalk"))
                        {
                            Succ();
                        }
                        else
                        {
                            // Set before DoFail so the yellow man's walk callback, if it is still
                            // running, stops instead of switching screens.
                            IsRun = true;
                            DoFail("ManCollision");
                        }
                    }
                    else
                    {
                        DoFail("ManOverboardPanel2");
                    }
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
        #region 用烏鴉巢 (石、銀石、 金石、蟲)
        /// <summary>
        /// 鳥巢
        /// </summary>
        public void Btn_BirdNest()
        {
            // Each stone kind leads to the same StoneCrowAttack failure; only the thrown sprite
            // differs.
            if (Bag.IsSelect("M2Stone"))//穿山甲的石頭
            {
                Bag.UseItem(true);
                FlyStone.sprite = FlyStoneSprite[0];//一般石
                DoFail("StoneCrowAttack");
            }
            else if (Bag.IsSelect("M14SilverStone"))//銀金蛾的石頭
            {
                Bag.UseItem(true);
                FlyStone.sprite = FlyStoneSprite[1];//銀石
                DoFail("StoneCrowAttack");
            }
            else if (Bag.IsSelect("M14GoldStone"))//金豹的石頭
            {
                Bag.UseItem(true);
                FlyStone.sprite = FlyStoneSprite[2];//金石
                DoFail("StoneCrowAttack");
            }
            else if(Bag.IsSelect("M14Insect"))
            {
                Bag.UseItem(true);
                if (GameDataManager.GetOperation("BridgeOk1"))
                {
                    CrowTree1.SetActive(false);
                    CrowTree2.SetActive(false);
                    CrowFly.SetActive(true);
                    // The flag is written at once, before the 0.3s crow animation, so Btn_Man sees
                    // the second bridge as built even during the animation.
                    GameDataManager.SetOperation("BridgeOk2");
                    CoroutineManager.Instance.DelayStart(0.3f, () =>
                    {
                        CrowFly.SetActive(false);
                        Panel2CrowBridge.SetActive(true);//橋
                        // The yellow man crosses the second screen in 2.5s, then the first screen
                        // is shown and he crosses it in another 2.5s. YellowManWalk is set only
                        // after both legs, so tapping the man within about 5s leads to the
                        // collision failure.
                        Panel2YellowMan.CatRun(new Vector2(-420, -16), 2.5f, () =>
                        {
                            if (IsRun)
                            {
                                return;
                            }
                            // Input is shut out only for the second leg of the walk.
                            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                            Panel1.SetActive(true);//切換畫面到1panel1
                            Panel1YellowMan.CatRun(new Vector2(-420, -23), 2.5f, () =>
                            {
                                Panel2YellowMan.SetActive(false);
                                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                                GameDataManager.SetOperation("YellowManWalk");
                            });
                        });
                    });
                }
                else
                {
                    // First insect use: the crows leave, and after 0.3s they return to the trees
                    // so the nest can take the insect again, while the first bridge and BtnRight
                    // appear.
                    CrowTree1.SetActive(false);
                    CrowTree2.SetActive(false);
                    CrowFly.SetActive(true);
                    GameDataManager.SetOperation("BridgeOk1");
                    CoroutineManager.Instance.DelayStart(0.3f, () =>
                    {
                        CrowFly.SetActive(false);
                        CrowTree1.SetActive(true);
                        CrowTree2.SetActive(true);
                        Panel1CrowBridge.SetActive(true);//橋
                        BtnRight.SetActive(true);
                    });
                }
            }
        }
        #endregion
        #region 坑
        /// <summary>
        /// 坑
        /// </summary>
        public void Btn_Pit()
        {
            // The three axe kinds behave the same here: each is consumed, hides the pit and sets
            // "SetAxe".
            if (Bag.IsSelect("M14Axe"))
            {
                Bag.UseItem(true);
                Pit.SetActive(false);
                GameDataManager.SetOperation("SetAxe");
            }
            else if (Bag.IsSelect("M14SilverAxe"))
            {
                Bag.UseItem(true);
                Pit.SetActive(false);
                GameDataManager.SetOperation("SetAxe");
            }
            else if (Bag.IsSelect("M14GoldAxe"))
            {
                Bag.UseItem(true);
                Pit.SetActive(false);
                GameDataManager.SetOperation("SetAxe");
            }
        }
        #endregion
        #region 椿
        /// <summary>
        /// 椿
        /// </summary>
        public void Btn_Tree()
        {
            // The axe kind only chooses the sprite for AxeSprite[0..2]; every branch ends in
            // TreeFalls and so in a failure.
            if (Bag.IsSelect("M14Axe"))
            {
                Bag.UseItem(true);
                CutTreeAxe.sprite = AxeSprite[0];
                TreeFalls();
            }
            else if (Bag.IsSelect("M14SilverAxe"))
            {
                Bag.UseItem(true);
                CutTreeAxe.sprite = AxeSprite[1];
                TreeFalls();
            }
            else if (Bag.IsSelect("M14GoldAxe"))
            {
                Bag.UseItem(true);
                CutTreeAxe.sprite = AxeSprite[2];
                TreeFalls();
            }
        }
        /// <summary>
        /// 樹倒
        /// </summary>
        void TreeFalls()
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            CutTreeAxe.SetActive(true);
            // Four Yoyo loops of 0.25s swing the axe back and forth for about 1s in total.
            CutTreeAxe.rectTransform.DOLocalRotate(new Vector3(0, 0, 120), 0.25f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear);
            // At 0.5s the standing tree is swapped for the falling one, which rotates for 0.5s, so
            // the fall sound plays at about 1s.
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                Tree.SetActive(false);
                TreeFall.SetActive(true);
                TreeFallRotate.DOLocalRotate(new Vector3(0, 0, 120), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_fall);
                });
            });
            // At 1s input is reopened and the axe hidden, then DoFail shuts input out again for
            // the crow attack.
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                CutTreeAxe.SetActive(false);
                DoFail("TreeCrowAttack");
            });
        }
        #endregion
        #region 河川精靈
        public void Btn_River()
        {
            // Only the plain axe and the plain stone are accepted, each once; any other item, or a
            // repeat, does nothing.
            if (Bag.IsSelect("M14Axe"))
            {
                if (isAxe)
                {
                    return;
                }
                Bag.UseItem(true);
                AchelousEmerge(0);
            }
            else if (Bag.IsSelect("M2Stone"))
            {
                if (isStone)
                {
                    return;
                }
                Bag.UseItem(true);
                AchelousEmerge(1);
            }
        }
        #region 河川精靈冒出
        /// <summary>
        /// Index 0 shows the axe set and marks isAxe; index 1 shows the stone set and marks
        /// isStone. The river button is hidden until Achelousdisappear restores it.
        /// </summary>
        void AchelousEmerge(int Index)
        {
            BtnRiver.SetActive(false);
            Achelous.gameObject.SetActive(true);
            // Grows the spirit to full scale over 1s. After an earlier Achelousdisappear it starts
            // from the 0.5 scale that call left.
            Achelous.DOScale(new Vector3(1, 1, 1), 1).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
            if (Index==0)
            {
                AllAxe.SetActive(true);
                AllStone.SetActive(false);
                isAxe = true;
            }
            else if (Index == 1)
            {
                AllAxe.SetActive(false);
                AllStone.SetActive(true);
                isStone = true;
            }
            return;
        }
        /// <summary>
        /// 河川精靈消失
        /// </summary>
        public void Achelousdisappear()
        {
            // The item sets hide at once, and the river button comes back only after the 1s shrink
            // to half scale ends.
            AllAxe.SetActive(false);
            AllStone.SetActive(false);
            Achelous.DOScale(new Vector3(0.5f,0.5f,1), 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                Achelous.gameObject.SetActive(false);
                BtnRiver.SetActive(true);
            });
        }
        #endregion
        #endregion
        public void PickTwoItem()
        {
            // The second call brings Pick to 2 and sets "PickTwoItem"; any later call sets it
            // again.
            Pick++;
            if (Pick > 1)
            {
                GameDataManager.SetOperation("PickTwoItem");
            }
        }
        public void AddSetting()
        {
            // Saves setting "GetWhiteGem" with value "1".
            GameDataManager.SaveSetting("GetWhiteGem", "1");
        }
        #endregion
        #region 失敗
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Input stays shut out for every failure here; the result window follows after each
            // branch's delay.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "StoneCrowAttack")//石頭的烏鴉
            {
                Panel1BlueMan.SetActive(false);
                ManThrowStone.SetActive(true);
                FlyStone.SetActive(true);
                // Slightly enlarges the throwing pose before the throw.
                ManThrowStone.rectTransform.localScale = new Vector3(1.05f, 1.05f, 1);
                // The leg swings for 0.5s, then the stone flies for 0.5s, so the crow attack
                // starts at about 1s and the result opens at 3s.
                ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 40), 0.5f).OnComplete(() =>
                {
                    ThrowStone.DOAnchorPos(new Vector2(300, 150), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        ThrowStone.gameObject.SetActive(false);
                        ManThrowStone.SetActive(false);
                        CrowTree1.SetActive(false);
                        CrowTree2.SetActive(false);
                        FlyStone.SetActive(false);
                        AttackedByCrows.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                        // A loop count of -1 shakes the crows without end until the result window
                        // takes over.
                        CrowAttack.rectTransform.DOLocalRotate(new Vector3(0, 0, 3), 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    });
                });
                // Each branch records one collect entry before scheduling the result.
                GameDataManager.AddCollect("M25Collect1", MissionType.Mission25);
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(44);
                });
            }
            else if(operationName=="TreeCrowAttack")//樹的烏鴉
            {
                Panel1BlueMan.SetActive(false);
                AttackedByCrows.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                CrowAttack.rectTransform.DOLocalRotate(new Vector3(0, 0, 3), 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                GameDataManager.AddCollect("M25Collect2", MissionType.Mission25);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(44);
                });
            }
            else if (operationName == "ManOverboardPanel1")//人掉落panel1
            {
                // The man walks off the end of the first screen in 1.5s and falls; the result
                // follows at 3s.
                Panel1BlueMan.CatRun(new Vector2(162, -52), 1.5f, () =>
                {
                    Panel1BlueMan.SetActive(false);
                    ManOverboardPanel1.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                });
                GameDataManager.AddCollect("M25Collect3", MissionType.Mission25);
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(23);
                });
            }
            else if (operationName == "ManOverboardPanel2")//人掉落panel2
            {
                // 2.5s on the first screen, then a 0.3s run on the second before the fall, about
                // 2.8s in total; the result opens at 4s.
                Panel1BlueMan.CatRun(new Vector2(410, -52), 2.5f, () =>
                {
                    Panel1.SetActive(false);//切換畫面到1panel2
                    Panel2BlueMan.SetActive(true);
                    Panel2BlueMan.CatRun(new Vector2(-260, -45), 0.3f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Water);
                        ManOverboardPanel2.SetActive(true);
                        Panel2BlueMan.SetActive(false);
                    });
                });
                // This case records its entry under Mission14, unlike the other branches.
                GameDataManager.AddCollect("M14Collect2", MissionType.Mission14);
                CoroutineManager.Instance.DelayStart(4f, () =>
                {
                    Window_Result.Fail(23);
                });
            }
            else if (operationName == "ManCollision")//人撞到
            {
                // The yellow man is stopped and hidden before the blue man crosses, and IsRun
                // keeps his pending walk callback from showing the first screen again.
                Panel2YellowMan.RunStop();
                Panel2YellowMan.SetActive(false);
                Panel1BlueMan.CatRun(new Vector2(410, -52), 2.5f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                    Panel1.SetActive(false);//切換畫面到1panel2
                    BlueManSurprise.SetActive(true);
                    YellowManSurprise.SetActive(true);
                });
                GameDataManager.AddCollect("M25Collect4", MissionType.Mission25);
                CoroutineManager.Instance.DelayStart(4f, () =>
                {
                    Window_Result.Fail(45);
                });
            }
        }
        #endregion
        #region 成功
        public override void Succ()
        {
            base.Succ();
            // The man crosses each screen in 2.5s, and the success window opens only after the
            // second run ends, about 5s after base.Succ.
            Panel1BlueMan.CatRun(new Vector2(410, -52), 2.5f, () =>
            {
                Panel1.SetActive(false);//切換畫面到1panel2
                Panel2BlueMan.SetActive(true);
                Panel2BlueMan.CatRun(new Vector2(410, -45), 2.5f, () =>
                {
                    Window_Result.Succ();
                });
            });
        }
        #endregion
    }

}
