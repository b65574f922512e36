/*
 * Runs a scene where items are combined in the bag and then used. Three pick taps merge chopsticks
 * into "M2Longchopsticks". Kebab taps give "M2CookedMeat", or "M2LongMeatstring" when the long
 * chopsticks are used. Holding both parts also merges them into the meat string. Start sets the
 * spacecraft bobbing without end and fades the chat hints while input is blocked. Feeding meat to
 * the spacecraft consumes it, and a second feeding fails the mission. The man and customer succeed
 * or fail by the selected item, and each failure records a Mission7 collectible before its result.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission30 : MissionBase
    {
        public Image Chat, ChatNeed;

        public Cat Customer;
        public Image CustomerSmile;

        public Cat ManMove;
        public Image Man, Aroma;
        public Image ManTake, ManTakeShort, ManCry;
        public RectTransform ManSuck;
        public RectTransform CustomerSuck;
        public RectTransform SpaceCraft, SpaceCraftPoint;
        public Image SpaceCraftLight;

        public Image[] KebabImages;
        public Image[] KebabFly;
        public Image[] KebabDrop;

        Sequence m_Tweener;
        Window_Bag Bag;
        /// <summary>
        /// Counts meat fed to the spacecraft; it also indexes KebabFly and KebabDrop for the
        /// current piece.
        /// </summary>
        int KebabNumber;
        /// <summary>
        /// Counts kebab taps made without the long chopsticks.
        /// </summary>
        int PickMeat;
        /// <summary>
        /// Counts Btn_Pick taps; the third and later taps build the long chopsticks.
        /// </summary>
        int PickNumber;
        /// <summary>
        /// Counts Btn_SetOp taps; from the fourth on, "PutAllItem" is set.
        /// </summary>
        int OpNumber;

        void Start()
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            SpaceCraft.DOAnchorPos(new Vector2(0, 430), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            // Pixels of SpaceCraftLight with alpha below 0.1 let taps through, so only its visible
            // beam is hit. Unity needs the texture to be readable for this.
            SpaceCraftLight.alphaHitTestMinimumThreshold = 0.1f;
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        public void Btn_Man()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();

            // IsSelect tests only the currently selected item, so at most one branch applies. The
            // long chopsticks and the meat string both succeed; cooked meat alone gets the man
            // sucked up.
            if (Bag.IsSelect("M2Longchopsticks"))
            {
                Bag.UseItem();
                Succ();
            }
            else if (Bag.IsSelect("M2CookedMeat"))
            {
                Bag.UseItem();
                DoFail("ManSuck");
            }
            else if (Bag.IsSelect("M2LongMeatstring"))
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

        /// <summary>
        /// With the long chopsticks selected, the tapped kebab becomes the meat string at once.
        /// Otherwise it gives cooked meat. From the second such tap on (PickMeat 2 passes "&gt;
        /// 1"), a check 0.6 s later merges the meat with long chopsticks if the bag holds them.
        /// </summary>
        public void Btn_Kebab(int index)
        {
            if (Bag.IsSelect("M2Longchopsticks"))
            {
                Bag.UseItem();
                KebabImages[index].InVisiable();
                Bag.PopAddItem("M2LongMeatstring", true);
                GameDataManager.SetOperation("GetM2LongMeatstring");
            }
            else
            {
                Bag.PopAddItem("M2CookedMeat", true);
                KebabImages[index].InVisiable();
                PickMeat++;
                if (PickMeat > 1)
                {
                    CoroutineManager.Instance.DelayStart(0.6f, () =>
                    {
                        if (Bag.ConatinsItem("M2Longchopsticks"))
                        {
                            Bag.DeleteItem("M2CookedMeat");
                            Bag.DeleteItem("M2Longchopsticks");

                            Bag.PopAddItem("M2LongMeatstring", true);
                            GameDataManager.SetOperation("GetM2LongMeatstring");
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Cooked meat fails and the meat string succeeds. Anything else only plays a sound.
        /// </summary>
        public void Btn_Customer()
        {
            if (Bag.IsSelect("M2CookedMeat"))
            {
                Bag.UseItem();
                DoFail("CustomerSuck");
            }
            else if (Bag.IsSelect("M2LongMeatstring"))
            {
                Bag.UseItem();
                Succ();
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_bigmom);
            }
        }

        /// <summary>
        /// Input stays blocked for the whole flight. So KebabNumber, read inside callbacks 1.5 s
        /// and 2.5 s later, still indexes the same piece until the final callback increments it.
        /// </summary>
        public void Btn_SpaceCraft()
        {
            if (Bag.IsSelect("M2CookedMeat"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                Bag.UseItem();
                KebabFly[KebabNumber].SetActive(true);
                // The Incremental loop adds -15 degrees every 0.1 s without end, so the kebab
                // spins as it flies.
                KebabFly[KebabNumber].rectTransform.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                KebabFly[KebabNumber].rectTransform.DOScale(new Vector3(0.5f, 0.5f, 1), 1.5f);
                KebabFly[KebabNumber].rectTransform.DOAnchorPos(new Vector3(10, 310, 1), 1.5f).OnComplete(() =>
                {
                    KebabFly[KebabNumber].SetActive(false);
                    KebabDrop[KebabNumber].SetActive(true);
                    // Drop targets step 50 units right per piece, from -50 for the first to 100
                    // for the fourth.
                    switch (KebabNumber)
                    {
                        case 0:
                            KebabDrop[KebabNumber].rectTransform.DOAnchorPos(new Vector3(-50, -265, 1), 1);
                            break;
                        case 1:
                            KebabDrop[KebabNumber].rectTransform.DOAnchorPos(new Vector3(0, -265, 1), 1);
                            break;
                        case 2:
                            KebabDrop[KebabNumber].rectTransform.DOAnchorPos(new Vector3(50, -265, 1), 1);
                            break;
                        case 3:
                            KebabDrop[KebabNumber].rectTransform.DOAnchorPos(new Vector3(100, -265, 1), 1);
                            break;
                    }
                    KebabDrop[KebabNumber].rectTransform.DOLocalRotate(new Vector3(0, 0, -110), 1, RotateMode.FastBeyond360);
                    KebabDrop[KebabNumber].rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1), 1).OnComplete(() =>
                    {
                        // After the first piece, KebabNumber is 1: input is restored and
                        // "SetM2CookedMeat" is set. After the second it is 2, which passes "> 1"
                        // and fails the mission.
                        KebabNumber++;
                        if (KebabNumber > 1)
                            DoFail("CookedMeatRunOut");
                        else
                        {
                            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                            GameDataManager.SetOperation("SetM2CookedMeat");
                        }
                    });
                });
            }
        }

        public void Btn_Pick()
        {
            PickNumber++;
            // On every tap from the third on, after 0.6 s, three chopsticks are removed and the
            // long chopsticks added. A further 0.8 s later, held cooked meat merges both into the
            // meat string.
            if (PickNumber > 2)
            {
                CoroutineManager.Instance.DelayStart(0.6f, () =>
                {
                    Bag.DeleteItem("M2chopsticks");
                    Bag.DeleteItem("M2chopsticks");
                    Bag.DeleteItem("M2chopsticks");
                    Bag.PopAddItem("M2Longchopsticks", true);

                    CoroutineManager.Instance.DelayStart(0.8f, () =>
                    {
                        if (Bag.ConatinsItem("M2CookedMeat"))
                        {
                            Bag.DeleteItem("M2CookedMeat");
                            Bag.DeleteItem("M2Longchopsticks");

                            Bag.PopAddItem("M2LongMeatstring", true);
                            GameDataManager.SetOperation("GetM2LongMeatstring");
                        }
                    });
                });
            }
        }

        public void Btn_SetOp()
        {
            OpNumber++;
            // Every tap from the fourth on sets the operation again.
            if (OpNumber > 3)
            {
                GameDataManager.SetOperation("PutAllItem");
            }
        }

        /// <summary>
        /// The base call runs first. Each branch records its Mission7 collectible and schedules the
        /// failure result with its own code, whatever its animation does.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "ManSuck")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                // The suck-up animation plays only if ManMove is active and enabled, but the
                // collectible and the result are still scheduled.
                if (ManMove.isActiveAndEnabled)
                {
                    ManMove.CatRun(new Vector2(-60, -210), 0.7f, () =>
                    {
                        ManMove.SetActive(false);
                        ManSuck.gameObject.SetActive(true);
                        ManSuck.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
                        ManSuck.DOScale(new Vector3(0.3f, 0.3f, 1), 2);
                        ManSuck.DOAnchorPos(new Vector3(0, 330, 1), 2);
                    });
                }

                GameDataManager.AddCollect("M7Collect1", MissionType.Mission7);
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(3);
                });
            }
            else if (operationName == "CustomerSuck")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                ManTakeShort.SetActive(true);
                // The aroma bobs without end; only the customer's path is chained to the fade
                // finishing.
                Aroma.rectTransform.DOAnchorPos(new Vector2(0, -120), 1).SetLoops(-1, LoopType.Yoyo);
                Aroma.DOFade(1, 0.5f).OnComplete(() =>
                {
                    Customer.CatRun(new Vector2(80, -175), 1, () =>
                    {
                        Customer.SetActive(false);
                        CustomerSuck.gameObject.SetActive(true);
                        CustomerSuck.DOScale(new Vector3(0.3f, 0.3f, 1), 2);
                        CustomerSuck.DOAnchorPos(new Vector3(0, 330, 1), 2);
                    });
                });

                GameDataManager.AddCollect("M7Collect2", MissionType.Mission7);
                CoroutineManager.Instance.DelayStart(3.5f, () =>
                {
                    Window_Result.Fail(11);
                });
            }
            else if (operationName == "CookedMeatRunOut")
            {
                ManMove.SetActive(false);
                ManCry.SetActive(true);

                GameDataManager.AddCollect("M7Collect3", MissionType.Mission7);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(6);
                });
            }
        }

        /// <summary>
        /// Man swaps to ManTake at once, the customer smiles after 0.8 s, and the success result
        /// opens at 2.5 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            Man.SetActive(false);
            ManTake.SetActive(true);
            CoroutineManager.Instance.DelayStart(0.8f, () =>
            {
                Customer.SetActive(false);
                CustomerSmile.SetActive(true);
            });

            CoroutineManager.Instance.DelayStart(2.5f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
