/*
 * Runs a minigame in which the player must feed a large woman three hot dogs so she walks away,
 * open a valve, fetch a barrel of oil, fuel the motorbike and only then hand the rider a hot dog.
 * Each button handler checks the item selected in the shared bag window and reads or sets named
 * operation flags in GameDataManager, so the flags order the steps. While an animation plays, the
 * full-screen loading background is made a raycast target to swallow taps. The player wins through
 * Succ, or loses through DoFail, which drive tweens, sounds and delayed result windows.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Takeout2;

/// <summary>
/// M_19
/// </summary>
namespace Takeout2
{
    public class Mission19 : MissionBase
    {
        public RectTransform MovePanel;
        private Window_Bag Bag;
        public Image Chat, ChatNeed, ChatFail;
        public RectTransform[] Wheel;
        public Image Red, GreenLED;
        public Image BigMom, BigMomStand, BigMomEat;
        public Sprite[] BigMomEatSprites;
        public Cat BigMomWalk;
        /// <summary>
        /// Hot dogs eaten so far: 0 before the first, then 1 and 2; a third feeding while it is 2
        /// sends her away instead of incrementing.
        /// </summary>
        private int EatNumber;
        public Image BlackSmoke, ManBlackLine, ManAddOil, ManOnMotor, ManThirsty;
        public Image Boom;
        public GameObject ManSmoke;
        public RectTransform ManMove;
        public Image ManGetOil, BtnAddGasoline, EmptyBarrel;
        public Image Shine;
        /// <summary>
        /// Blocks input until the opening speech bubbles have faded in and out, which takes two
        /// seconds.
        /// </summary>
        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            // With infinite yoyo loops, Red keeps pulsing between transparent and its original
            // alpha for the whole scene.
            Red.DOFade(0, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            // Two yoyo loops of one second each fade the bubble in and back out, so input is
            // unblocked after about two seconds.
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(()=> {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false; });
        }
        public void Btn_AddGasoline()
        {
            // Needs the valve already opened and no barrel yet taken, so the barrel can be
            // collected only once.
            if (GameDataManager.GetOperation("OpenValve") && !GameDataManager.GetOperation("GetM3BarrelsOfOil"))
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                ManGetOil.SetActive(true);
                ManOnMotor.SetActive(false);
                // The 1.5 s wait matches the fetch animation; input stays blocked until the barrel
                // is in the bag and the flag is set.
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    EmptyBarrel.SetActive(false);
                    ManGetOil.SetActive(false);
                    ManOnMotor.SetActive(true);
                    Bag.PopAddItem(GameDataManager.GetItemInfo("M3BarrelsOfOil"));
                    GameDataManager.SetOperation("GetM3BarrelsOfOil");
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
        }
        /// <summary>
        /// Taps are ignored until the woman has left; the LED fill then rises to full over 0.8 s.
        /// </summary>
        public void Btn_OpenValve()
        {
            if (GameDataManager.GetOperation("BigMomLeave"))
            {
                GreenLED.DOFillAmount(1, 0.8f);
                GameDataManager.SetOperation("OpenValve");
            }
        }
        public void Btn_HotDog()
        {
            // Hands out a hot dog only when the bag holds none, so there is at most one at a time
            // and she must be fed once per trip here.
            if (!Bag.ConatinsItem("M3HotDog"))
            {
                Bag.PopAddItem(GameDataManager.GetItemInfo("M3HotDog"));
                GameDataManager.SetOperation("GetM3HotDog");
            }
        }
        /// <summary>
        /// Example: first hot dog, EatNumber 0 sets BigMomEat1 and becomes 1, showing eat sprite 1;
        /// second, 1 becomes 2 with sprite 2; third, EatNumber 2 is over 1, so she walks to
        /// (-380,-45) and BigMomLeave is set 2.5 s later.
        /// </summary>
        public void Btn_BigMom()
        {
            if (Bag.IsSelect("M3HotDog"))
            {
                Bag.UseItem();
                if (EatNumber > 1)
                {
                    BigMom.SetActive(false);
                    BigMomWalk.SetActive(true);
                    CoroutineManager.Instance.DelayStart(1f, () =>
                    {
                        BigMomWalk.CatRun(new Vector2(-380f, -45f), 1.5f, () =>
                        {
                            GameDataManager.SetOperation("BigMomLeave");
                        });
                    });
                }
                else
                {
                    // eat one
                    if (EatNumber == 0)
                        GameDataManager.SetOperation("BigMomEat1");
                    // While the eating pose from the previous feeding is still visible, the count
                    // is not advanced.
                    if (BigMomEat.isActiveAndEnabled) return;
                    EatNumber++;
                    BigMomStand.SetActive(false);
                    BigMomEat.SetActive(true);
                    // EatNumber has already been incremented, so sprites 1 and 2 are used and the
                    // array needs at least three entries.
                    BigMomEat.sprite = BigMomEatSprites[EatNumber];
                    BigMomEat.SetNativeSize();
                    CoroutineManager.Instance.DelayStart(1f, () =>
                    {
                        BigMomStand.SetActive(true);
                        BigMomEat.SetActive(false);
                    });
                }
            }
            else
            {
                // Tapping her without a hot dog selected only plays her sound.
                SoundManager.Instance.PlayEffect(SoundName.effect_bigmom);
            }
        }
        public void Btn_Motor()
        {
            // Fuelling here mirrors the barrel branch of Btn_Man: the flag is set at once and
            // input is blocked for the one-second animation.
            if (Bag.IsSelect("M3BarrelsOfOil"))
            {
                Bag.UseItem();
                ManOnMotor.SetActive(false);
                ManAddOil.SetActive(true);
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                GameDataManager.SetOperation("AddOil");
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    ManOnMotor.SetActive(true);
                    ManAddOil.SetActive(false);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
        }
        public void Btn_Man()
        {
            // Ignores taps while the rider is away fetching oil or refuelling, when ManOnMotor is
            // hidden.
            if (!ManOnMotor.isActiveAndEnabled) return;
            // Finishing running tweens first lets the reply bubbles below restart from a settled
            // state instead of stacking.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            ChatFail.DOComplete();
            BlackSmoke.DOComplete();
            ManMove.DOComplete();
            if (Bag.IsSelect("M3HotDog"))
            {
                Bag.UseItem();
                // A hot dog wins only after fuelling; without AddOil it ends in the Thirst
                // failure.
                if (GameDataManager.GetOperation("AddOil"))
                    Succ();
                else DoFail("Thirst");
            }
            else if (Bag.IsSelect("M3BarrelsOfOil"))
            {
                Bag.UseItem();
                ManOnMotor.SetActive(false);
                ManAddOil.SetActive(true);
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                GameDataManager.SetOperation("AddOil");
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    ManOnMotor.SetActive(true);
                    ManAddOil.SetActive(false);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
            else if (Bag.IsSelect("M3Smoke"))
            {
                Bag.UseItem();
                DoFail("M3ManSmoke");
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }
        /// <summary>
        /// Each failure records a collect entry for Mission12, plays its animation and opens the
        /// result window after a fixed delay.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "M3ManSmoke")
            {
                ManOnMotor.gameObject.SetActive(false);
                ManSmoke.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Smoke);
                // The explosion appears 0.5 s after the smoke, and the result window at 1 s.
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    Boom.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);
                });
                GameDataManager.AddCollect("M12Collect1", MissionType.Mission12);
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    Window_Result.Fail(19);
                });
            }
            else if (operationName == "Thirst")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Motor4);
                // Turning -15 degrees every 0.1 s in incremental loops spins each wheel
                // continuously at 150 degrees per second.
                Wheel[0].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                Wheel[1].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                // The background panel slides to x -640 over 2.5 s; when it arrives, the panel and
                // wheels are paused, and the smoke and shine play before the thirsty pose replaces
                // the rider.
                MovePanel.DOAnchorPos(new Vector2(-640, 0), 2.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    MovePanel.DOPause();
                    Wheel[0].DOPause();
                    Wheel[1].DOPause();
                    BlackSmoke.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                    Shine.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                        ManOnMotor.SetActive(false);
                        ManThirsty.SetActive(true);
                    });
                });
                GameDataManager.AddCollect("M12Collect2", MissionType.Mission12);
                // The six-second delay is longer than the 2.5 s ride plus the roughly one-second
                // shine fade, so the thirsty pose is visible before the result window.
                CoroutineManager.Instance.DelayStart(6f, () =>
                {
                    Window_Result.Fail(14);
                });
            }
        }
        /// <summary>
        /// Uses the same wheel spin and panel slide as the Thirst failure, then moves the rider to
        /// (550,-240) over 1.5 s and reports success when he arrives.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            SoundManager.Instance.PlayEffect(SoundName.effect_Motor4);
            Wheel[0].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
            Wheel[1].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
            MovePanel.DOAnchorPos(new Vector2(-640, 0), 2.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ManMove.DOAnchorPos(new Vector2(550, -240), 1.5f).SetEase(Ease.Linear).OnComplete(()=> {
                    Window_Result.Succ();
                });
            });
        }
    }
}
