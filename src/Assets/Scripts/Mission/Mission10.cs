/*
 * Runs a level in which a red point loops along a closed path and the man can wear a helmet, an
 * oil drum or a pan from the bag. Choosing a different item swaps what he wears, and the replaced
 * item goes back into the bag. Using the box on the man picks the outcome: standing, helmet or oil
 * drum lead to DoFail with a named failure, while the pan leads to Succ. On the iron mat the
 * helmet must be placed before the hammer turns it into the pan, which IsHelmet tracks. The
 * loading background catches raycasts during the intro fades and from the moment a failure begins.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Takeout2
{
    public class Mission10 : MissionBase
    {
        Window_Bag Bag;
        public Image Chat;
        public Image ChatNeed;
        public Cat ManStand;
        public Cat ManHelmet;
        public Cat ManOilDrum;
        public Cat ManPan;
        public GameObject ManShiver;
        public GameObject ManShiverFire;
        public GameObject ManPanFire;
        public GameObject ManOilDrumFire;
        public GameObject ManFaint;
        public Image[] ManHelmetSurprised;
        public Image Wall;
        public Image HelmetOnIronMat;
        public Image PanIronMat;
        public RectTransform RedPoint;
        /// <summary>
        /// Five local points trace a diamond that returns to its start at (80, 300), so each new
        /// loop begins without a jump.
        /// </summary>
        private Vector3[] Path = new Vector3[5];
        /// <summary>
        /// Set when the helmet is placed on the iron mat and not reset anywhere in this class, so
        /// the hammer branch works only after that.
        /// </summary>
        bool IsHelmet;
        private void Start()
        {
            Path[0] = new Vector3(80, 300, 0);
            Path[1] = new Vector3(120, 250, 0);
            Path[2] = new Vector3(80, 200, 0);
            Path[3] = new Vector3(40, 250, 0);
            Path[4] = new Vector3(80, 300, 0);

            // A loop count of -1 repeats the path forever at 3 seconds per lap; DoFail and Succ
            // pause it before moving the point elsewhere.
            RedPoint.DOLocalPath(Path, 3, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1);

            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Blocks input during the intro. With Yoyo and 2 loops each image fades in over 1 s
            // and back out over 1 s, and ChatNeed's completion unblocks input after about 2
            // seconds.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(()=> { UIRoot.Instance.m_LoadingBg.raycastTarget = false; });

        }

        public void Btn_IronMat()
        {
            if(Bag.IsSelect("M10Helmet"))
            {
                Bag.UseItem(true);
                IsHelmet = true;
                HelmetOnIronMat.SetActive(true);
                GameDataManager.SetOperation("SetM10Helmet");
            }
            else if(Bag.IsSelect("M10Hammer")&&IsHelmet)
            {
                // This branch requires IsHelmet, so a hammer used before the helmet matches no
                // branch and nothing happens.
                Bag.UseItem(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Hummer);
                HelmetOnIronMat.SetActive(false);
                PanIronMat.SetActive(true);
                GameDataManager.SetOperation("SetM10Hammer");
            }
        }

        public void Btn_Man()
        {
            // Finishes any running hint fades at once so that the new click's outcome does not
            // overlap them.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if(Bag.IsSelect("M10Helmet"))
            {
                Bag.UseItem(true);
                // Each dressing branch hides the standing man and shows the matching variant; only
                // the pan records an operation.
                ManStand.SetActive(false);
                ManHelmet.SetActive(true);
            }
            else if(Bag.IsSelect("M10OilDrum"))
            {
                Bag.UseItem(true);
                ManStand.SetActive(false);
                ManOilDrum.SetActive(true);
            }
            else if (Bag.IsSelect("M10Pan"))
            {
                Bag.UseItem(true);
                ManStand.SetActive(false);
                ManPan.SetActive(true);

                GameDataManager.SetOperation("SetM10Pan");
            }
            else if(Bag.IsSelect("M10Box"))
            {
                Bag.UseItem(true);
                DoFail("WalkFail");
            }
            else
            {
                // With no usable item selected, the chat hint fades in and out again.
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        public void Btn_ManHelmet()
        {
            if(Bag.IsSelect("M10OilDrum"))
            {
                Bag.UseItem(true);
                // The worn helmet goes back into the bag before the new item is shown, so the man
                // wears only one item at a time.
                Bag.GetItem(GameDataManager.GetItemInfo("M10Helmet"), false);
                ManHelmet.SetActive(false);
                ManOilDrum.SetActive(true);
            }
            else if (Bag.IsSelect("M10Pan"))
            {
                Bag.UseItem(true);
                Bag.GetItem(GameDataManager.GetItemInfo("M10Helmet"), false);
                ManHelmet.SetActive(false);
                ManPan.SetActive(true);
                GameDataManager.SetOperation("SetM10Pan");
            }
            else if(Bag.IsSelect("M10Box"))
            {
                Bag.UseItem(true);
                DoFail("HelmetBreak");
            }
            else
            {
                // With no relevant item selected, the helmet goes back into the bag and the man
                // returns to standing.
                Bag.GetItem(GameDataManager.GetItemInfo("M10Helmet"), false);
                ManHelmet.SetActive(false);
                ManStand.SetActive(true);
            }
        }

        public void Btn_ManOilDrum()
        {
            if (Bag.IsSelect("M10Helmet"))
            {
                Bag.UseItem(true);
                Bag.GetItem(GameDataManager.GetItemInfo("M10OilDrum"), false);
                ManOilDrum.SetActive(false);
                ManHelmet.SetActive(true);
            }
            else if (Bag.IsSelect("M10Pan"))
            {
                Bag.UseItem(true);
                Bag.GetItem(GameDataManager.GetItemInfo("M10OilDrum"), false);
                ManOilDrum.SetActive(false);
                ManPan.SetActive(true);
                GameDataManager.SetOperation("SetM10Pan");
            }
            else if (Bag.IsSelect("M10Box"))
            {
                Bag.UseItem(true);
                DoFail("OilDrumBreak");
            }
            else
            {
                Bag.GetItem(GameDataManager.GetItemInfo("M10OilDrum"), false);
                ManOilDrum.SetActive(false);
                ManStand.SetActive(true);
            }
        }

        public void Btn_ManPan()
        {
            if (Bag.IsSelect("M10Helmet"))
            {
                // The pan goes back into the bag and the man switches to the selected item.
                Bag.GetItem(GameDataManager.GetItemInfo("M10Pan"), false);
                Bag.UseItem(true);
                ManPan.SetActive(false);
                ManHelmet.SetActive(true);
            }
            else if (Bag.IsSelect("M10OilDrum"))
            {
                Bag.GetItem(GameDataManager.GetItemInfo("M10Pan"), false);
                Bag.UseItem(true);
                ManPan.SetActive(false);
                ManOilDrum.SetActive(true);
            }
            else if (Bag.IsSelect("M10Box"))
            {
                // Using the box while the man wears the pan is the only way to reach Succ.
                Bag.UseItem(true);
                Succ();
            }
            else
            {
                Bag.GetItem(GameDataManager.GetItemInfo("M10Pan"), false);
                ManStand.SetActive(true);
                ManPan.SetActive(false);
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Blocks input and freezes the looping point so that each failure branch can move it
            // with its own tween.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            RedPoint.DOPause();
            if (operationName == "HelmetBreak")
            {
                // Helmet case: the run ends at 1 s, the point reaches its spot at 1.3 s and the
                // surprised images appear then; the fail window opens 2 s after DoFail on a
                // separate timer.
                ManHelmet.CatRun(new Vector2(0, -160), 1, () =>
                {
                    RedPoint.DOAnchorPos(new Vector2(13, -215), 0.3f);
                    CoroutineManager.Instance.DelayStart(0.3f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                        for (int i = 0; i < ManHelmetSurprised.Length; i++)
                        {
                            ManHelmetSurprised[i].SetActive(true);
                        }
                    });
                });
                // Each failure adds its collectible for Mission23 immediately, before its
                // animation finishes.
                GameDataManager.AddCollect("M23Collect1", MissionType.Mission23);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(10);
                });
            }
            else if (operationName == "OilDrumBreak")
            {
                // Oil drum case: the run ends at 1 s, the fire appears at 1.3 s, the faint image
                // replaces the drum and fire at 2.3 s, and the fail window opens at 4.5 s.
                ManOilDrum.CatRun(new Vector2(0, -135), 1, () =>
                {
                    RedPoint.DOAnchorPos(new Vector2(75, -13), 0.3f);
                    CoroutineManager.Instance.DelayStart(0.3f, () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                            ManOilDrumFire.SetActive(true);
                            CoroutineManager.Instance.DelayStart(1, () =>
                            {
                                ManOilDrum.SetActive(false);
                                ManOilDrumFire.SetActive(false);
                                ManFaint.SetActive(true);
                            });
                        });
                });
                GameDataManager.AddCollect("M23Collect2", MissionType.Mission23);
                CoroutineManager.Instance.DelayStart(4.5f, () =>
                {
                    Window_Result.Fail(33);
                    
                });
            }
            else if (operationName == "WalkFail")
            {
                // Walk case: the point starts at 0.7 s during the 1-second run and arrives at 1.0
                // s, when the run ends and the fire image replaces the standing man; the fail
                // window opens at 2 s.
                CoroutineManager.Instance.DelayStart(0.7f, () =>
                {
                    RedPoint.DOAnchorPos(new Vector2(25, -300), 0.3f);
                });
                ManStand.CatRun(new Vector2(0, -160), 1, () =>
                {
                    ManStand.SetActive(false);
                    ManShiverFire.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_LoudShot);
                });
                GameDataManager.AddCollect("M23Collect3", MissionType.Mission23);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(34);

                });
            }
        }

        public override void Succ()
        {
            base.Succ();
            // The point moves for 0.3 s and is then made a child of ManPan. SetParent keeps its
            // position on screen, and from then on it moves with the man during his 3-second run.
            // The fire appears 1 s after the reparent, and the success window opens when the run
            // completes.
            RedPoint.DOPause();
            RedPoint.DOAnchorPos(new Vector2(-77, -66), 0.3f).OnComplete(()=> 
            { 
                RedPoint.SetParent(ManPan.GetComponent<RectTransform>());
                SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    ManPanFire.SetActive(true);
                });
                ManPan.CatRun(new Vector2(430, -160), 3, () =>
                {
                    Window_Result.Succ();
                });
            });
        }
    }
}
