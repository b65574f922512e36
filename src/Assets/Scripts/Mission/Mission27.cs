/*
 * Runs a puzzle scene in which bag items are used on an oil drum and on a man who can be shown in
 * one of three poses: standing, crawling or inside the drum. Each pose has its own click handler,
 * and switching pose means deactivating one Cat object and activating another. Progress is kept as
 * named operation flags in GameDataManager, so later clicks branch on earlier ones. Using the box
 * ends the level: Succ when the iron-sheet flag is set and the helmet image is active, otherwise
 * one of three DoFail variants. RedPoint loops along a path until either ending pauses it and
 * moves it to a spot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Takeout2;
namespace Takeout2
{
    public class Mission27 : MissionBase
    {
        public Image Chat, ChatNeed;
        public Image Vines;
        public Image VinesDrop;

        public Image OilDrumWithPatch;
        public Image OilDrumWithoutPatch;

        public Cat ManStand;//站立男
        public Cat ManCreep;//趴地男
        public Image Helmet;
        public Image[] ManIronBackpack;

        public Cat ManOilDrum;
        public GameObject ManShiverFire;
        public GameObject ManOilDrumFire;
        public GameObject ManCreepFire;
        public GameObject ManFaint;
        public Image[] ManCreepSurprised;
        public RectTransform RedPoint;//需要动态设置父物体的游戏对象

        /// <summary>
        /// Five corners of a diamond around (80,250); the last point repeats the first so each lap
        /// closes: (80,300) to (120,250) to (80,200) to (40,250) and back.
        /// </summary>
        Vector3[] Path = new Vector3[5];
        private bool IsHelmet;
        private Window_Bag Bag;
        private int Pick;

        private void Start()
        {
            Path[0] = new Vector3(80, 300, 0);
            Path[1] = new Vector3(120, 250, 0);
            Path[2] = new Vector3(80, 200, 0);
            Path[3] = new Vector3(40, 250, 0);
            Path[4] = new Vector3(80, 300, 0);

            // One lap takes 3 seconds at constant speed, and a loop count of -1 restarts it
            // forever until DoFail or Succ pauses it.
            RedPoint.DOLocalPath(Path, 3, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Blocks clicks while the intro bubbles fade in and out; each Yoyo pair takes 2
            // seconds, and only ChatNeed's completion unblocks input.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
        /// <summary>
        /// Before scissors have cut the vines, only the scissors do anything here. Afterwards the
        /// drum can be taken whole, or cut with the scissors to get the iron sheet first.
        /// </summary>
        public void Btn_OilDrum()
        {
            if (GameDataManager.GetOperation("SetM4Scissors"))
            {
                if (GameDataManager.GetOperation("GetM10IronSheet"))
                {
                    // After the sheet has been cut away, the drum goes into the bag as its
                    // unpatched variant.
                    Bag.PopAddItem("M10OilDrumWithoutPatch", true);
                    OilDrumWithoutPatch.Hide(false);
                    VinesDrop.Hide();
                }
                else if (Bag.IsSelect("M4Scissors"))
                {
                    Bag.UnSelect();
                    Bag.PopAddItem("M10IronSheet", true);
                    GameDataManager.SetOperation("GetM10IronSheet");
                    OilDrumWithPatch.Hide();
                    OilDrumWithoutPatch.Show();
                }
                else
                {
                    Bag.UnSelect();
                    Bag.PopAddItem("M10OilDrumWithPatch", true);
                    OilDrumWithPatch.Hide();
                    OilDrumWithoutPatch.Hide(false);
                    VinesDrop.Hide();
                }
            }
            else
            {
                if (Bag.IsSelect("M4Scissors"))
                {
                    Bag.UnSelect();
                    Vines.Hide();
                    VinesDrop.Show();
                    // This flag switches every later click on the drum into the branch above.
                    GameDataManager.SetOperation("SetM4Scissors");
                }
            }

        }
        public void Btn_Man()
        {
            // Jumps any running hint fade to its end so a new click does not overlap it.
            Chat.DOComplete();
            ChatNeed.DOComplete();

            // The helmet switches the man from standing to crawling and shows the helmet image
            // that the box checks later.
            if (Bag.IsSelect("M10Helmet"))
            {
                Bag.UseItem();
                ManStand.SetActive(false);
                ManCreep.SetActive(true);
                Helmet.SetActive(true);
                GameDataManager.SetOperation("SetM10Helmet");
            }
            else if (Bag.IsSelect("M10OilDrumWithPatch") || Bag.IsSelect("M10OilDrumWithoutPatch"))
            {
                Bag.UseItem();
                ManStand.SetActive(false);
                ManOilDrum.SetActive(true);
            }
            else if (Bag.IsSelect("M10Box"))
            {
                Bag.UseItem();
                if (GameDataManager.GetOperation("SetM10IronSheet"))
                {
                    if (Helmet.isActiveAndEnabled)
                    {
                        Succ();
                    }
                    else
                    {
                        DoFail("WalkFail");
                    }
                }
                else
                {
                    DoFail("WalkFail");
                }
            }
            else if (Bag.IsSelect("M10IronSheet"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM10IronSheet");
                for (int i = 0; i < ManIronBackpack.Length; i++)
                {
                    ManIronBackpack[i].SetActive(true);
                }

            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }
        public void Btn_ManCreep()
        {
            if (Bag.IsSelect("M10OilDrumWithPatch") || Bag.IsSelect("M10OilDrumWithoutPatch"))
            {
                Bag.UseItem();
                // Leaving the crawling pose for the drum pose puts the helmet back into the bag,
                // so only one of the two is worn.
                Bag.GetItem(GameDataManager.GetItemInfo("M10Helmet"), false);
                ManCreep.SetActive(false);
                ManOilDrum.SetActive(true);
            }
            else if (Bag.IsSelect("M10Box"))
            {
                Bag.UseItem();
                // For example, with the helmet shown but no sheet attached, the box leads to
                // HelmetBreak.
                if (Helmet.isActiveAndEnabled && GameDataManager.GetOperation("SetM10IronSheet"))
                {
                    Succ();
                }
                else
                {
                    DoFail("HelmetBreak");
                }
            }
            else if (Bag.IsSelect("M10IronSheet"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM10IronSheet");
                for (int i = 0; i < ManIronBackpack.Length; i++)
                {
                    ManIronBackpack[i].SetActive(true);
                }

            }
            else
            {
                // Clicking with nothing usable selected returns the helmet and stands the man up.
                Bag.GetItem(GameDataManager.GetItemInfo("M10Helmet"), false);
                ManCreep.SetActive(false);
                ManStand.SetActive(true);
            }
        }
        public void Btn_ManOilDrum()
        {
            if (Bag.IsSelect("M10Helmet"))
            {
                Bag.UseItem();
                // Returns the drum variant that matches the sheet flag: after GetM10IronSheet it
                // gives M10OilDrumWithoutPatch, otherwise M10OilDrumWithPatch.
                Bag.GetItem(GameDataManager.GetItemInfo(GameDataManager.GetOperation("GetM10IronSheet") ? "M10OilDrumWithoutPatch" : "M10OilDrumWithPatch"), false);
                ManOilDrum.SetActive(false);
                ManCreep.SetActive(true);
                Helmet.SetActive(true);
                GameDataManager.SetOperation("SetM10Helmet");
            }
            else if (Bag.IsSelect("M10Box"))
            {
                Bag.UseItem();
                if (Helmet.isActiveAndEnabled && GameDataManager.GetOperation("SetM10IronSheet"))
                {
                    Succ();
                }
                else
                {
                    DoFail("OilDrumBreak");
                }
            }
            else if (Bag.IsSelect("M10IronSheet"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM10IronSheet");
                for (int i = 0; i < ManIronBackpack.Length; i++)
                {
                    ManIronBackpack[i].SetActive(true);
                }

            }
            else
            {
                // Same drum return as above, followed by a switch back to the standing pose.
                Bag.GetItem(GameDataManager.GetItemInfo(GameDataManager.GetOperation("GetM10IronSheet") ? "M10OilDrumWithoutPatch" : "M10OilDrumWithPatch"), false);
                ManOilDrum.SetActive(false);
                ManStand.SetActive(true);
            }
        }

        /// <summary>
        /// Counts calls and sets PickTwoItem from the second call on, so calls one and two set it
        /// once and every later call sets it again.
        /// </summary>
        public void PickTwoItem()
        {
            Pick++;
            if (Pick > 1)
            {
                GameDataManager.SetOperation("PickTwoItem");
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Input stays blocked for the rest of the scene, and the red point stops looping so it
            // can be moved to the hit spot.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            RedPoint.DOPause();
            if (operationName == "HelmetBreak")
            {
                // Timeline: the crawling man moves for 1 s, the point then moves in 0.3 s, and 0.3
                // s later the sound and surprised images appear. The 2 s fail timer below starts
                // at the DoFail call, not after these steps.
                ManCreep.CatRun(new Vector2(0, -160), 1, () =>
                {
                    RedPoint.DOAnchorPos(new Vector2(13, -215), 0.3f);
                    CoroutineManager.Instance.DelayStart(0.3f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                        for (int i = 0; i < ManCreepSurprised.Length; i++)
                        {
                            ManCreepSurprised[i].SetActive(true);
                        }
                    });
                });
                GameDataManager.AddCollect("M20Collect1", MissionType.Mission20);

                CoroutineManager.Instance.DelayStart(2f, () =>
                {
                    Window_Result.Fail(10);
                });
            }
            else if (operationName == "OilDrumBreak")
            {
                // Timeline: 1 s move, 0.3 s point move, fire, then 1 s later the drum and fire are
                // swapped for the faint image, about 2.3 s in total, well before the 4.5 s result.
                ManOilDrum.CatRun(new Vector2(0, -135), 1, () =>
                 {
                     RedPoint.DOAnchorPos(new Vector2(75, -13), 0.3f);
                     CoroutineManager.Instance.DelayStart(0.3f, () =>
                     {
                         SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                         ManOilDrumFire.SetActive(true);
                         CoroutineManager.Instance.DelayStart(1f, () =>
                         {
                             ManOilDrum.SetActive(false);
                             ManOilDrumFire.SetActive(false);
                             ManFaint.SetActive(true);
                         });
                     });
                 });

                GameDataManager.AddCollect("M20Collect2", MissionType.Mission20);
                CoroutineManager.Instance.DelayStart(4.5f, () =>
                 {
                     Window_Result.Fail(33);
                 });
            }
            else if (operationName == "WalkFail")
            {
                // The point starts moving at 0.7 s, while the 1 s walk is still running, so it
                // reaches its spot as the walk ends.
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
                GameDataManager.AddCollect("M20Collect3", MissionType.Mission20);
                CoroutineManager.Instance.DelayStart(2f, () =>
                {
                    Window_Result.Fail(34);
                });
            }
        }
        public override void Succ()
        {
            base.Succ();
            RedPoint.DOPause();
            // Forces the crawling pose visible, because success can also be reached from the
            // standing or drum pose.
            ManCreep.SetActive(true);
            CoroutineManager.Instance.DelayStart(0.7f, () =>
             {
                 RedPoint.DOAnchorPos(new Vector2(72, -213), 0.3f).OnComplete(() =>
                  {
                      SoundManager.Instance.PlayEffect(SoundName.effect_ContinuousFiring);
                      ManCreepFire.SetActive(true);
                      // Reparenting the point to the crawling man makes it travel with him during
                      // the 3 s run below; Transform.SetParent keeps its world position by
                      // default.
                      RedPoint.SetParent(ManCreep.GetComponent<RectTransform>());
                  });
             });
            // The success window opens only when this run finishes, not on a timer.
            ManCreep.CatRun(new Vector2(500, -160), 3, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
