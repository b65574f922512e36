/*
 * Runs a timed puzzle scene in which a thrower repeatedly tosses a ball, bone or mouse across the
 * screen while the player uses bag items on a dog and a crack, then presses Go. Start plays an
 * intro fade and only then sets IsRun. Update counts m_Timer down and calls Blowing, which
 * advances WhichFly and calls Judge to animate the throw for the next item whose GetM12 operation
 * is not yet recorded. The button handlers check the bag selection, record SetM12Bone and
 * SetM12Mouse, and route to DoFail or Succ, which stop the cycle and play one of the ending
 * sequences.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Takeout2
{
    public class Mission12 : MissionBase
    {
        private Window_Bag Bag;

        public Image BlackMask;
        public Text HalfYears;
        public Image Chat;
        public Image ChatNeed;
        public Image Go;

        public Cat BlueManMove;
        public Image BlueManFootBlow, BlueManEscape;

        public Cat YellowMan;
        public Image YellowManSurprise;

        public GameObject ManThrow;
        public RectTransform ManThrowLeg, ManThrowBall, ManThrowBone, ManThrowMouse;

        public Image BtnDog, Dog, DogEatBone, DogPlayMouse, DogBeatWithBall, DogFootBlow, DogChase, DogSleep, DogJump, DogBite;
        public Image HangBone, HangMouse;

        public Image m_Anim;

        /// <summary>
        /// Seconds left until the next throw. Starting at 1 makes the first throw come one second
        /// after IsRun turns true. Blowing then refills it to 4.
        /// </summary>
        private float m_Timer = 1;

        /// <summary>
        /// Which item the next throw uses: 1 is ball, 2 is bone, 3 is mouse. Blowing advances it
        /// before throwing, so the first throw uses the bone.
        /// </summary>
        int WhichFly = 1;

        /// <summary>
        /// Gates Update, so no throws happen before the intro finishes or after an ending has
        /// started.
        /// </summary>
        bool IsRun;

        private void Start()
        {
            // Blocks clicks on the scene while the intro fade runs. The callback below unblocks
            // them.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;

            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Bag.Close();

            HalfYears.text = LanguageManager.Instance.GetText("174");

            // SetUpdate(true) makes these fades ignore Time.timeScale. Opening the bag, unblocking
            // input and setting IsRun wait for both fades in sequence, 1.5 s and then 1 s.
            m_Anim.DOFade(0, 1.5f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate
            {
                BlackMask.DOFade(0, 1f).SetEase(Ease.Linear).SetUpdate(true);
                HalfYears.DOFade(0, 1f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate
                {
                    Bag.Open();
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                    IsRun = true;
                });
            });
        }

        private void Update()
        {
            if (IsRun == false)
            {
                return;
            }

            // The countdown and the trigger are separate checks, so a timer set to exactly 0 does
            // neither. Btn_Cracks uses this to halt the throws for good.
            if (m_Timer > 0)
            {
                m_Timer -= Time.deltaTime;
            }
            if (m_Timer < 0)
            {
                Blowing();
            }
        }

        public void Blowing()
        {
            // Refilling the timer first spaces throws 4 s apart. The leg swing (0.5 s) plus the
            // flight (2 s) finish inside that window.
            m_Timer = 4;
            // Cycles 1→2→3→1. For example, the first call changes the initial 1 to 2, so Judge is
            // asked for the bone.
            switch (WhichFly)
            {
                case 1:
                    WhichFly = 2;
                    break;
                case 2:
                    WhichFly = 3;
                    break;
                case 3:
                    WhichFly = 1;
                    break;
            }

            Judge();
        }

        /// <summary>
        /// Animates one throw for the item chosen by WhichFly. If that item's GetM12 operation is
        /// already recorded, it moves WhichFly on, calls itself again and returns, so the throw
        /// goes to a later item in the cycle. At most one of the three throw blocks runs per call,
        /// because WhichFly is only changed on the skip paths, which return.
        /// </summary>
        void Judge()
        {
            if (GameDataManager.GetOperation("GetM12Ball") == false && WhichFly == 1)
            {
                // Shows the ball and swaps the idle YellowMan for the throwing pose. The leg winds
                // to 15° over 0.5 s before the ball is launched.
                ManThrowBall.gameObject.SetActive(true);
                YellowMan.SetActive(false);
                ManThrow.SetActive(true);
                ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 15), 0.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).OnComplete(delegate
                {
                    // The move and the spin both last 2 s. Only the spin's completion restores the
                    // scene, and by then the item has reached (600, -120).
                    ManThrowBall.DOLocalMove(new Vector3(600, -120), 2f);

                    ManThrowBall.DOLocalRotate(new Vector3(0, 0, -359), 2, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).OnComplete(delegate
                    {
                        YellowMan.SetActive(true);
                        ManThrow.SetActive(false);
                        // Puts the leg back to 75° and the ball back at its rest spot over 1 s
                        // while hiding it, so the next throw starts from the thrower's hand.
                        ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 75), 0.5f, RotateMode.FastBeyond360);
                        ManThrowBall.DOLocalMove(new Vector2(98, 61), 1f);
                        ManThrowBall.gameObject.SetActive(false);
                        ManThrowBone.gameObject.SetActive(false);
                        ManThrowMouse.gameObject.SetActive(false);
                        // Once all three items are recorded, the throw cycle stops after this last
                        // animation.
                        if (GameDataManager.GetOperation("GetM12Ball") && GameDataManager.GetOperation("GetM12Bone") && GameDataManager.GetOperation("GetM12Mouse"))
                        {
                            IsRun = false;
                        }
                    });
                });
            }
            else if (GameDataManager.GetOperation("GetM12Ball") && WhichFly == 1)
            {
                WhichFly = 2;
                Judge();
                return;
            }

            if (GameDataManager.GetOperation("GetM12Bone") == false && WhichFly == 2)
            {
                ManThrowBone.gameObject.SetActive(true);
                YellowMan.SetActive(false);
                ManThrow.SetActive(true);
                ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 15), 0.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).OnComplete(delegate
                {
                    ManThrowBone.DOLocalMove(new Vector3(600, -120), 2f);

                    ManThrowBone.DOLocalRotate(new Vector3(0, 0, -359), 2, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).OnComplete(delegate
                    {
                        YellowMan.SetActive(true);
                        ManThrow.SetActive(false);
                        ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 75), 0.5f, RotateMode.FastBeyond360);
                        // Each item returns to its own rest position: bone (93, 66), ball (98,
                        // 61), mouse (82, 60).
                        ManThrowBone.DOLocalMove(new Vector2(93, 66), 1f);
                        ManThrowBall.gameObject.SetActive(false);
                        ManThrowBone.gameObject.SetActive(false);
                        ManThrowMouse.gameObject.SetActive(false);
                        if (GameDataManager.GetOperation("GetM12Ball") && GameDataManager.GetOperation("GetM12Bone") && GameDataManager.GetOperation("GetM12Mouse"))
                        {
                            IsRun = false;
                        }
                    });
                });
            }
            else if (GameDataManager.GetOperation("GetM12Bone") && WhichFly == 2)
            {
                WhichFly = 3;
                Judge();
                return;
            }

            if (GameDataManager.GetOperation("GetM12Mouse") == false && WhichFly == 3)
            {
                ManThrowMouse.gameObject.SetActive(true);
                YellowMan.SetActive(false);
                ManThrow.SetActive(true);
                ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 15), 0.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).OnComplete(delegate
                {
                    ManThrowMouse.DOLocalMove(new Vector3(600, -120), 2f);

                    ManThrowMouse.DOLocalRotate(new Vector3(0, 0, -359), 2, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).OnComplete(delegate
                    {
                        YellowMan.SetActive(true);
                        ManThrow.SetActive(false);
                        ManThrowLeg.DOLocalRotate(new Vector3(0, 0, 75), 0.5f, RotateMode.FastBeyond360);
                        ManThrowMouse.DOLocalMove(new Vector2(82, 60), 1f);
                        ManThrowBall.gameObject.SetActive(false);
                        ManThrowBone.gameObject.SetActive(false);
                        ManThrowMouse.gameObject.SetActive(false);
                        if (GameDataManager.GetOperation("GetM12Ball") && GameDataManager.GetOperation("GetM12Bone") && GameDataManager.GetOperation("GetM12Mouse"))
                        {
                            IsRun = false;
                        }
                    });
                });
            }
            else if (GameDataManager.GetOperation("GetM12Mouse") && WhichFly == 3)
            {
                WhichFly = 1;
                Judge();
            }
        }

        /// <summary>
        /// The crack accepts the bone at any time, but the mouse only after SetM12Bone is recorded.
        /// Any other selection does nothing.
        /// </summary>
        public void Btn_Cracks()
        {
            if (Bag.IsSelect("M12Bone"))
            {
                Bag.UseItem(true);
                HangBone.SetActive(true);
                GameDataManager.SetOperation("SetM12Bone");
            }
            else if (Bag.IsSelect("M12Mouse") && GameDataManager.GetOperation("SetM12Bone"))
            {
                Bag.UseItem(true);
                HangMouse.SetActive(true);
                // Hanging the mouse swaps every dog state for the jumping dog and hides the dog
                // button, so Btn_Dog can no longer be pressed.
                DogJump.SetActive(true);
                BtnDog.SetActive(false);
                Dog.SetActive(false);
                DogEatBone.SetActive(false);
                DogPlayMouse.SetActive(false);

                // Zero is neither above nor below zero in Update, so no further Blowing calls come
                // from the timer.
                m_Timer = 0;

                YellowMan.SetActive(true);
                // Restores the idle pose in case a throw was in progress. A running throw tween
                // can still complete and run its callback.
                ManThrow.SetActive(false);

                GameDataManager.SetOperation("SetM12Mouse");
            }
        }

        /// <summary>
        /// The ball fails at once. The bone and the mouse each switch the dog to a different state
        /// without failing. With no matching selection, the blue man kicks the dog and escapes.
        /// </summary>
        public void Btn_Dog()
        {
            if (Bag.IsSelect("M12Ball"))
            {
                Bag.UseItem(true);
                // This string must match the DogBeatWishBall check in DoFail exactly, spelling
                // included, or none of that branch plays.
                DoFail("DogBeatWishBall");
            }
            else if (Bag.IsSelect("M12Bone"))
            {
                Bag.UseItem(true);
                //eat bone
                Dog.SetActive(false);
                DogEatBone.SetActive(true);
                DogPlayMouse.SetActive(false);
            }
            else if (Bag.IsSelect("M12Mouse"))
            {
                Bag.UseItem(true);
                //start playing mouse
                Dog.SetActive(false);
                DogEatBone.SetActive(false);
                DogPlayMouse.SetActive(true);
            }
            else
            {
                DoFail("BlueManEscape");
            }
        }

        public void Btn_Go()
        {
            // Go is single use. The outcome depends only on whether SetM12Mouse has been recorded.
            Go.SetActive(false);
            if (GameDataManager.GetOperation("SetM12Mouse"))
            {
                Succ();
            }
            else
            {
                DoFail("YellowManSurprise");
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);

            // Stops new throws from Update. Tweens already running are not stopped here, except in
            // the YellowManSurprise branch.
            IsRun = false;

            if (operationName == "BlueManEscape")
            {
                BlueManMove.SetActive(false);
                BlueManFootBlow.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_DogInjured);
                // Staggered timeline: the kick starts at 0 s, the dog reacts at 0.3 s, the chase
                // and escape show at 0.6 s, and the result window opens at 2 s.
                CoroutineManager.Instance.DelayStart(0.3f, delegate
                {
                    Dog.SetActive(false);
                    DogEatBone.SetActive(false);
                    DogPlayMouse.SetActive(false);
                    DogFootBlow.SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(0.6f, delegate
                {
                    BlueManFootBlow.SetActive(false);
                    DogFootBlow.SetActive(false);
                    DogChase.SetActive(true);
                    BlueManEscape.SetActive(true);
                });
                // Each failure route records its own collectible under Mission21, and it is added
                // before the result window opens.
                GameDataManager.AddCollect("M21Collect1", MissionType.Mission21);
                CoroutineManager.Instance.DelayStart(2, delegate
                {
                    Window_Result.Fail(35);
                });
            }
            else if (operationName == "DogBeatWishBall")
            {
                Dog.SetActive(false);
                DogEatBone.SetActive(false);
                DogPlayMouse.SetActive(false);
                DogBeatWithBall.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_DogInjured);
                // The dog's beaten frame shows for 1 s before the chase. The result window opens 1
                // s after that.
                CoroutineManager.Instance.DelayStart(1f, delegate
                {
                    DogBeatWithBall.SetActive(false);
                    BlueManMove.SetActive(false);
                    DogChase.SetActive(true);
                    BlueManEscape.SetActive(true);
                });
                GameDataManager.AddCollect("M21Collect2", MissionType.Mission21);
                CoroutineManager.Instance.DelayStart(2, delegate
                {
                    Window_Result.Fail(35);
                });
            }
            else if (operationName == "YellowManSurprise")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Dog);
                Dog.SetActive(false);
                DogEatBone.SetActive(false);
                DogPlayMouse.SetActive(false);
                DogBite.SetActive(true);
                YellowMan.SetActive(false);
                // Pausing every throw tween freezes an item mid-flight and keeps its completion
                // callback from showing YellowMan again over the surprise image.
                ManThrowBall.DOPause();
                ManThrowBone.DOPause();
                ManThrowMouse.DOPause();
                ManThrowLeg.DOPause();
                ManThrow.SetActive(false);
                YellowManSurprise.SetActive(true);

                GameDataManager.AddCollect("M21Collect3", MissionType.Mission21);
                CoroutineManager.Instance.DelayStart(1.5f, delegate
                {
                    // This failure opens the result window with 36, while the two other failures
                    // use 35.
                    Window_Result.Fail(36);
                });
            }
        }

        public override void Succ()
        {
            base.Succ();

            // Stops the throw cycle before the exit run starts.
            IsRun = false;
            // Chained runs: YellowMan takes 2.5 s to reach (-450, -30), then the blue man takes 1
            // s to reach (-435, 22), and only then does the success window open.
            YellowMan.CatRun(new Vector2(-450f, -30f), 2.5f, delegate
            {
                // A negative x scale mirrors the blue man so he faces the direction he runs. The
                // 0.8 keeps his size.
                BlueManMove.GetComponent<RectTransform>().localScale = new Vector3(-0.8f, 0.8f, 1);
                BlueManMove.CatRun(new Vector2(-435f, 22f), 1f, delegate
                {
                    Window_Result.Succ();
                });
            });
        }
    }
}
