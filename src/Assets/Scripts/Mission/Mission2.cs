/*
 * Runs a delivery minigame in which a spacecraft bobs overhead and a customer on a motorbike waits
 * to be served. Btn_Man judges the food selected in the bag: raw meat fails, and cooked meat wins.
 * Btn_SpaceCraft throws the selected stone or shield. A stone triggers a missile and a failure,
 * while the shield knocks the craft away, dropping a fire and a blue gem that become clickable
 * once they land. Input is blocked by the loading background only during the opening speech
 * bubbles.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Takeout2;

namespace Takeout2
{
    public class Mission2 : MissionBase
    {
        private Window_Bag Bag;
        public Image Chat, ChatNeed;
        public RectTransform[] Wheel;
        public RectTransform ManMove, ManArmRotate, ManArm, ManFlyStone, ManFlyShield;
        public Image ShieldOnHead;
        public Image[] SpaceCraftAngry;
        public RectTransform SpaceCraft, SpaceCraftBoom, SpaceCraftPoint;
        public Image Fire;
        public Image BlueGem;
        public RectTransform Missile, Boom;
        public RectTransform CustomerAngry;

        /// <summary>
        /// Holds the most recent arm-throw sequence; both the shield throw and the stone throw
        /// overwrite it.
        /// </summary>
        Sequence m_Tweener;

        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });

            // Infinite linear yoyo loops make the craft bob between its start position and
            // (0,430), one second each way, until SpaceCraftFly pauses it.
            SpaceCraft.DOAnchorPos(new Vector2(0, 430), 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        public void Btn_Man()
        {
            // Finishing the speech tweens before any new fade keeps repeated taps from overlapping
            // fades.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M2RawMeat"))
            {
                Bag.UseItem();
                DoFail("CustomerAngry");
            }
            else if (Bag.IsSelect("M2CookedMeat"))
            {
                Bag.UseItem();
                Succ();
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }
        public void Btn_SpaceCraft()
        {
            // A tap with neither stone nor shield selected only finishes the speech tweens.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M2Stone"))
            {
                Bag.UseItem();
                DoFail("SpaceCraftAttack");
            }
            else if (Bag.IsSelect("M2Shield"))
            {
                Bag.UseItem();
                ShieldOnHead.SetActive(false);
                ManFlyShield.gameObject.SetActive(true);
                // A zero-duration rotate snaps the arm to 110 degrees so that every throw starts
                // from the same pose.
                ManArmRotate.DOLocalRotate(new Vector3(0, 0, 110f), 0.0f);
                m_Tweener = DOTween.Sequence();
                // From 0 s the shoulder swings to 75 degrees over 0.5 s, then the shield flies to
                // (440,-45) over 1 s and hits the craft. From 1 s the forearm turns to -75 degrees
                // over 1 s.
                m_Tweener.Insert(0, ManArmRotate.DOLocalRotate(new Vector3(0, 0, 75f), 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                    ManFlyShield.DOAnchorPos(new Vector2(440, -45), 1.0f).OnComplete(() =>
                    {
                        SpaceCraftFly();
                    });
                }));
                m_Tweener.Insert(1, ManArm.DOLocalRotate(new Vector3(0, 0, -75f), 1f).SetEase(Ease.Linear));

                GameDataManager.SetOperation("SetM2Shield");
            }
        }
        /// <summary>
        /// Pausing the bobbing tween freezes the craft where it is hit. After 0.6 s it rises to y
        /// 900 while the fire and gem fall.
        /// </summary>
        void SpaceCraftFly()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
            SpaceCraft.DOPause();
            for (int i = 0, length = SpaceCraftAngry.Length; i < length; i++)
                SpaceCraftAngry[i].SetActive(true);
            ManFlyShield.gameObject.SetActive(false);
            SpaceCraftBoom.gameObject.SetActive(true);
            CoroutineManager.Instance.DelayStart(0.6f, () => {
                SpaceCraft.DOAnchorPos(new Vector2(0, 900), 1.0f);

                Fire.gameObject.SetActive(true);
                BlueGem.gameObject.SetActive(true);
                BlueGem.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.7f);
                BlueGem.rectTransform.DOAnchorPos(new Vector2(192, 168), 0.7f).OnComplete(() => {
                    // The gem accepts taps only after its 0.7 s fall ends, so it cannot be picked
                    // up in mid-air.
                    BlueGem.raycastTarget = true;
                });

                // After its one-second fall, the fire is set upright and made tappable.
                Fire.rectTransform.DOAnchorPos(new Vector2(100, -150), 1.0f).OnComplete(()=> {
                    Fire.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0f);
                    Fire.raycastTarget = true;
                });
            });
        }
        /// <summary>
        /// Unlike SpaceCraftFly, this leaves the craft bobbing. The missile launches 0.5 s after
        /// the hit, takes 0.7 s to land, and the result window opens 0.5 s after the blast, about
        /// 1.7 s from the hit.
        /// </summary>
        void SpaceCraftMissile()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
            for (int i = 0, length = SpaceCraftAngry.Length; i < length; i++)
                SpaceCraftAngry[i].SetActive(true);
            ManFlyStone.gameObject.SetActive(false);
            CoroutineManager.Instance.DelayStart(0.5f, () => {
                Missile.gameObject.SetActive(true);
                Missile.DOAnchorPos(new Vector2(-160, -275), 0.7f).OnComplete(() => {
                    SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
                    Missile.gameObject.SetActive(false);
                    Boom.gameObject.SetActive(true);
                    CoroutineManager.Instance.DelayStart(0.5f, () => {
                        Window_Result.Fail(4);
                    });
                });
            });
        }
        public void AddSetting()
        {
            // Saves the GetBlueGem setting as "1".
            GameDataManager.SaveSetting("GetBlueGem", "1");
        }
        /// <summary>
        /// Each branch records a collect entry for Mission10 as soon as the failure starts, before
        /// its animation plays.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "SpaceCraftAttack")
            {
                // The stone throw repeats the shield throw's timing, but when the stone reaches
                // the craft it calls SpaceCraftMissile.
                ManFlyStone.gameObject.SetActive(true);
                ManArmRotate.DOLocalRotate(new Vector3(0, 0, 110f), 0.0f);
                m_Tweener = DOTween.Sequence();
                m_Tweener.Insert(0, ManArmRotate.DOLocalRotate(new Vector3(0, 0, 75f), 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                    ManFlyStone.DOAnchorPos(new Vector2(440, -45), 1.0f).OnComplete(() =>
                    {
                        SpaceCraftMissile();
                    });
                }));
                m_Tweener.Insert(1, ManArm.DOLocalRotate(new Vector3(0, 0, -75f), 1f).SetEase(Ease.Linear));
                GameDataManager.AddCollect("M10Collect1", MissionType.Mission10);
            }
            else if (operationName == "CustomerAngry")
            {
                Wheel[0].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                Wheel[1].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                // The rider leaves over 3 s and the bag closes when he stops; the result window at
                // 4.5 s follows the angry customer by about 1.5 s.
                ManMove.DOAnchorPos(new Vector2(550, -250), 3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Bag.Close();
                    CustomerAngry.gameObject.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_WomanAngry);
                });
                GameDataManager.AddCollect("M10Collect2", MissionType.Mission10);
                CoroutineManager.Instance.DelayStart(4.5f, () =>
                {
                    Window_Result.Fail(15);
                });
            }
        }
        /// <summary>
        /// Uses the same 3 s ride as the CustomerAngry failure, but opens the success window the
        /// moment the rider arrives.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
            Wheel[0].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
            Wheel[1].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
            ManMove.DOAnchorPos(new Vector2(550, -250), 3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Window_Result.Succ();
            });
        }
    }
}
