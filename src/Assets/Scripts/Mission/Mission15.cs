/*
 * Runs a scene with a hovering spacecraft that sucks up whatever is offered to it. Btn_Change1 and
 * Btn_Change2 switch the man to a bomb-holding variant and then to an ignited-bomb variant. The
 * second switch starts a 5s fuse on Lead, whose end calls DoFail("BombExplosion"). Feeding the
 * ignited bomb to the craft pauses the fuse, records SpaceCraftFly and sends the craft away, and
 * Btn_Man with M1Box succeeds only once that flag is set. DoFail and Succ also pause the fuse, so
 * its completion cannot start a second ending.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission15 : MissionBase
    {

        public Image Chat;
        public Image ChatNeed;

        public Cat Man;
        public Cat ManWithBomb;
        public Cat ManWithLgnitedBomb;

        public Image SingleSpark;
        public Image Lead;

        public Image ManExplosion;
        public Image ManCry;

        public RectTransform ManSuck;
        public RectTransform BombSuck;
        public RectTransform LgnitedBombSuck;
        public RectTransform BoxSuck;

        public Image[] SpaceCraftAngry;
        public RectTransform SpaceCraft;
        public RectTransform SpaceCraftBoom;
        public RectTransform SpaceCraftPoint;
        public Image SpaceCraftLight;
        public RectTransform Missile;
        public RectTransform ManBoom;
        private Sequence m_Tweener;

        private Window_Bag Bag;
        private float WaitTime = 5;

        /// <summary>
        /// Input is blocked from the start by turning raycastTarget on, and released when the 2s
        /// ChatNeed fade completes.
        /// </summary>
        private void Start()
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // The craft hovers forever between its start position and (0, 430), 1s each way, until
            // SpaceCraftFly pauses this loop.
            SpaceCraft.DOAnchorPos(new Vector2(0, 430), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            // Clicks on pixels of SpaceCraftLight with alpha below 0.1 are ignored, so only its
            // visible shape responds.
            SpaceCraftLight.alphaHitTestMinimumThreshold = 0.1f;

            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });

        }

        public void Btn_Man()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M1Box"))
            {
                Bag.UseItem();
                // SpaceCraftFly is the only condition for success. Without it, the box that was
                // just used leads to ManSuck.
                if (GameDataManager.GetOperation("SpaceCraftFly"))
                {
                    Succ();
                }
                else
                {
                    DoFail("ManSuck");
                }
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        public void Btn_Change1()
        {
            Man.SetActive(false);
            ManWithBomb.SetActive(true);
        }

        public void Btn_Change2()
        {
            ManWithBomb.SetActive(false);
            ManWithLgnitedBomb.SetActive(true);
            // SingleSpark fades to transparent and back every 0.5s, forever.
            SingleSpark.DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo);

            // Lead's fill runs linearly from its current value to 0.1 over 5s. Unless something
            // pauses it first, reaching 0.1 triggers the explosion fail.
            Lead.DOFillAmount(0.1f, 5).SetEase(Ease.Linear).OnComplete(delegate
            {
                DoFail("BombExplosion");
            });
        }

        public void Btn_SpaceCraft()
        {
            // The checks run in order: ignited bomb first, then plain bomb, then box. If none of
            // these is selected, nothing happens.
            if (Bag.IsSelect("M2LgnitedBomb"))
            {
                Bag.UseItem();

                GameDataManager.SetOperation("SpaceCraftFly");
                // Pausing the fuse keeps its OnComplete from firing BombExplosion after the craft
                // has taken the bomb.
                Lead.DOPause();

                // Turning off raycastTarget on the craft's Image stops further clicks from
                // reaching this handler.
                SpaceCraft.GetComponent<Image>().raycastTarget = false;
                Man.SetActive(true);

                ManWithLgnitedBomb.SetActive(false);
                LgnitedBombSuck.gameObject.SetActive(true);
                // Incremental loops add -15 degrees every 0.1s, a spin without end. At the same
                // time the bomb shrinks to 0.6 and moves to (10, 310) over 2s. The z of the
                // Vector3 passed to DOAnchorPos is dropped on conversion to Vector2.
                LgnitedBombSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                LgnitedBombSuck.DOScale(new Vector3(0.6f, 0.6f, 1), 2);
                SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                LgnitedBombSuck.DOAnchorPos(new Vector3(10, 310, 1), 2).OnComplete(delegate
                {
                    LgnitedBombSuck.gameObject.SetActive(false);
                    SpaceCraftFly();
                });
            }
            else if (Bag.IsSelect("M2Bomb"))
            {
                Bag.UseItem();
                DoFail("SpaceCraftAttack");
            }
            else if (Bag.IsSelect("M1Box"))
            {
                Bag.UseItem();
                DoFail("BoxSuck");
            }
        }

        private void SpaceCraftFly()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
            // The hover loop and the upward move both drive anchoredPosition, so the loop is
            // paused first. After 0.6s the craft moves to (0, 900) over 1s.
            SpaceCraft.DOPause();
            for (int i = 0; i < SpaceCraftAngry.Length; i++)
            {
                SpaceCraftAngry[i].SetActive(true);
            }
            SpaceCraftBoom.gameObject.SetActive(true);

            SpaceCraftLight.gameObject.SetActive(false);

            CoroutineManager.Instance.DelayStart(0.6f, delegate 
            {
                SpaceCraft.DOAnchorPos(new Vector2(0, 900), 1);
            });
        }

        /// <summary>
        /// After 0.5s the missile flies to (-185, -285) in 0.6s. On impact the blast shows, the man
        /// is replaced 0.4s later, and Fail(4) opens 0.8s after impact.
        /// </summary>
        private void SpaceCraftMissile()
        {
            for (int i = 0; i < SpaceCraftAngry.Length; i++)
            {
                SpaceCraftAngry[i].SetActive(true);
            }

            CoroutineManager.Instance.DelayStart(0.5f, delegate 
            {
                Missile.gameObject.SetActive(true);
                Missile.DOAnchorPos(new Vector2(-185, -285), 0.6f).SetEase(Ease.Linear).OnComplete(delegate 
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
                    Missile.gameObject.SetActive(false);
                    ManBoom.gameObject.SetActive(true);

                    CoroutineManager.Instance.DelayStart(0.4f, delegate 
                    {
                        Man.SetActive(false);
                        ManExplosion.SetActive(true);
                    });

                    CoroutineManager.Instance.DelayStart(0.8f, delegate 
                    {
                        Window_Result.Fail(4);
                    });
                });
            });
            
        }

        /// <summary>
        /// Calls the base handler and pauses the fuse, then plays the branch that matches
        /// operationName. Any other name gets only those two steps.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            Lead.DOPause();
            if (operationName == "ManSuck")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                // Each of the three man variants is checked on its own, and each active one runs
                // to (-60, -210) in 0.5s. It is then replaced by the spinning ManSuck image, which
                // shrinks to 0.3 and moves to (0, 330) over 2s. Fail(3) follows at 3s.
                if (Man.isActiveAndEnabled)
                {
                    Man.CatRun(new Vector2(-60, -210), 0.5f, delegate
                    {
                        Man.SetActive(false);
                        ManSuck.gameObject.SetActive(true);
                        ManSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                        ManSuck.DOScale(new Vector3(0.3f, 0.3f, 1), 2);
                        ManSuck.DOAnchorPos(new Vector3(0, 330, 1), 2);
                    });
                }
                if (ManWithBomb.isActiveAndEnabled)
                {
                    ManWithBomb.CatRun(new Vector2(-60, -210), 0.5f, delegate
                    {
                        ManWithBomb.SetActive(false);
                        ManSuck.gameObject.SetActive(true);
                        ManSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                        ManSuck.DOScale(new Vector3(0.3f, 0.3f, 1), 2);
                        ManSuck.DOAnchorPos(new Vector3(0, 330, 1), 2);
                    });
                }
                if (ManWithLgnitedBomb.isActiveAndEnabled)
                {
                    ManWithLgnitedBomb.CatRun(new Vector2(-60, -210), 0.5f, delegate
                    {
                        ManWithLgnitedBomb.SetActive(false);
                        ManSuck.gameObject.SetActive(true);
                        ManSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                        ManSuck.DOScale(new Vector3(0.3f, 0.3f, 1), 2);
                        ManSuck.DOAnchorPos(new Vector3(0, 330, 1), 2);
                    });
                }

                GameDataManager.AddCollect("M4Collect1", MissionType.Mission4);
                CoroutineManager.Instance.DelayStart(3, delegate
                {
                    Window_Result.Fail(3);
                });
            }

            else if (operationName == "SpaceCraftAttack")
            {
                // Restores the plain Man before the bomb is sucked up. This branch schedules no
                // Fail itself; SpaceCraftMissile opens the result window after the 2s suck.
                Man.SetActive(true);
                ManWithBomb.SetActive(false);
                BombSuck.gameObject.SetActive(true);
                BombSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                BombSuck.DOScale(new Vector3(0.6f, 0.6f, 1), 2);
                BombSuck.DOAnchorPos(new Vector3(10, 310, 1), 2).OnComplete(delegate
                {
                    SpaceCraftMissile();
                });

                GameDataManager.AddCollect("M4Collect2", MissionType.Mission4);
            }

            else if (operationName == "BombExplosion")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
                ManBoom.gameObject.SetActive(true);

                // At 0.4s the explosion image replaces both the ignited-bomb man and the plain
                // man. Fail(5) opens at 1.5s.
                CoroutineManager.Instance.DelayStart(0.4f, delegate 
                {
                    ManWithLgnitedBomb.SetActive(false);
                    ManExplosion.SetActive(true);
                    Man.SetActive(false);
                });

                GameDataManager.AddCollect("M4Collect3", MissionType.Mission4);
                CoroutineManager.Instance.DelayStart(1.5f, delegate 
                {
                    Window_Result.Fail(5);
                });
            }

            else if (operationName == "BoxSuck")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                BoxSuck.gameObject.SetActive(true);
                BoxSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                BoxSuck.DOScale(new Vector3(0.6f, 0.6f, 1), 2);
                // When the box reaches the craft after 2s, every man variant is hidden and ManCry
                // is shown. Fail(6) waits 4s.
                BoxSuck.DOAnchorPos(new Vector3(10, 310, 1), 2).OnComplete(delegate 
                {
                    Man.SetActive(false);
                    ManWithBomb.SetActive(false);
                    ManWithLgnitedBomb.SetActive(false);
                    ManCry.SetActive(true);
                });

                GameDataManager.AddCollect("M4Collect4", MissionType.Mission4);
                CoroutineManager.Instance.DelayStart(4, delegate
                {
                    Window_Result.Fail(6);
                });
            }
        }

        public override void Succ()
        {
            base.Succ();
            Lead.DOPause();
            // The success window opens only after the 2.5s run to (410, -210) completes.
            Man.CatRun(new Vector2(410, -210), 2.5f, delegate
            {
                Window_Result.Succ();
            });
        }

    }
}
