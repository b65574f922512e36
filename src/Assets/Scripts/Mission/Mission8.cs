/*
 * Runs a cooking puzzle in which six direction presses in the pan must match a random six-step
 * target sequence before rice handed over is accepted. Tap handlers read the bag's current
 * selection and either consume the item, change the scene, or call DoFail with a named ending;
 * success and every ending schedule the result window through delayed callbacks. Each press goes
 * into m_Click and CookStart flashes it, checking the whole sequence once six are in, while
 * Btn_Reset clears the counters for a retry. The pan only opens after the wooden stick has been
 * placed, the billboard only breaks safely while the lid covers the pan, and tapping WJZ with no
 * usable item replays the targets as a dance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// Each handler checks the bag's selection first, so the same tap does different things
    /// depending on the item held.
    /// </summary>
    public class Mission8 : MissionBase
    {
        //合成背包
        Window_Bag Bag;
        //打开锅界面
        public PopBase PopPan;
        /// <summary>
        /// Walks off in RefusedEat and Succ, and is hidden when the surprised or hand-raising
        /// images take its place.
        /// </summary>
        public Cat Man;
        /// <summary>
        /// Switched on once the man finishes walking off in RefusedEat and Succ.
        /// </summary>
        public GameObject BG2;
        //大叔举手动画
        public Image ManRaiseHand;
        //大叔手
        public RectTransform ManHand;
        //大叔有油烫伤
        public Image ManBurns;
        //大叔吓傻
        public Image ManSurprised1;
        public Image Chat;
        public Image ChatNeed;
        /// <summary>
        /// Every entry fades in together after the EatAsh smoke settles.
        /// </summary>
        public Image[] ChatFail;
        //场景饭
        public Image SceneRice;
        //灰尘
        public Image RiceAsh;
        //锅盖
        public Image Lid;
        //锅铲
        public Image SingleSpoon;
        //CG烟雾
        public Image Smoke;
        //广告牌
        public Image Billboard;
        //倒在地上的广告牌
        public Image BillboardGround;
        //筷子
        public Image WoodenStick;
        //目的饭
        public Image[] CookRice;
        //锅内展示饭
        public Image PopRice;
        //锅内展示饭高亮
        public Image PopRiceLight;
        //成型饭团
        public Image RicePaste;
        //锅里面饭的按钮
        public Image[] PopBtn;
        //单铲
        public RectTransform PopSingleSpoon;
        //递饭动作
        public Image ManGive;
        /// <summary>
        /// Shown by AnimStart for the length of the dance and hidden by End or by either refusal at
        /// hand-over.
        /// </summary>
        public Image WJZChat;
        public Image WJZNeed;
        //外国仔
        public Image WJZ;
        /// <summary>
        /// One frame array per target value: Begin maps 0 to up, 1 to down, 2 to left and 3 to
        /// right.
        /// </summary>
        public Sprite[] WJZUp;
        public Sprite[] WJZDown;
        public Sprite[] WJZLeft;
        public Sprite[] WJZRight;
        //不喜欢吃
        public Image WJZRefused;
        //吃饭动作
        public Image WJZEat;
        /// <summary>
        /// Frames equal to this sprite are held for 0.4 seconds in AnimStart instead of 0.2.
        /// </summary>
        public Sprite WJZStand;
        //给出饭
        public Image[] HandOutFood;
        //饭恢复
        public Text Reset;
        /// <summary>
        /// Only shown in the EatAsh ending, fading out alongside the smoke.
        /// </summary>
        public Image Dust;

        /// <summary>
        /// Replaced wholesale in Begin before AnimStart reads it and set to null in End, so the six
        /// starting slots are never read.
        /// </summary>
        private Sprite[] AnimSprites = new Sprite[6];


        #region 任务特有参数

        /// <summary>
        /// Direction indices pressed in the pan, in order; capped at eight by Btn_Direction and
        /// emptied only by Btn_Reset.
        /// </summary>
        private List<int> m_Click = new List<int>();
        /// <summary>
        /// The six target directions, drawn once in Start; the dance shows them and each check
        /// compares m_Click against them position by position.
        /// </summary>
        private List<int> m_Random = new List<int>();
        System.Random rm = new System.Random();
        /// <summary>
        /// Counts billboard taps: the first two only shake it, the third and later drop it.
        /// </summary>
        private int ClickNumber;
        /// <summary>
        /// True while the billboard shake runs, so taps during it are ignored and not counted.
        /// </summary>
        private bool IsMove;
        /// <summary>
        /// Keeps Play from starting a second dance coroutine.
        /// </summary>
        private bool IsRun;
        /// <summary>
        /// True for the half-second flash of each press; blocks further presses and Btn_Reset
        /// meanwhile.
        /// </summary>
        private bool IsCook;
        private int Index;
        private Image CookImage;
        private Image AnimImage;
        /// <summary>
        /// Whether the lid is on the pan; decides whether the billboard falls safely or ends in
        /// EatAsh, and whether tapping the pan takes the lid back.
        /// </summary>
        private bool IsLid;
        /// <summary>
        /// Matches counted at hand-over; added to on each check and cleared only in Btn_Reset.
        /// </summary>
        private int TrueNumber;
        /// <summary>
        /// Next position of m_Click for CookStart to show; stays in step because presses are
        /// refused until the previous flash ends.
        /// </summary>
        private int CookNumber;
        /// <summary>
        /// Matches counted when the sixth press finishes, deciding whether the rice lights up.
        /// </summary>
        private int CookTrueNumber;
        /// <summary>
        /// Position in m_Random for the next dance step; advanced by Begin and reset by End.
        /// </summary>
        private int DanceIndex;


        #endregion 任务特有参数

        /// <summary>
        /// Input is blocked through the loading background's raycast until the opening speech
        /// bubble has faded in and back out, two one-second yoyo loops.
        /// </summary>
        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Reset.text = LanguageManager.Instance.GetText("175");
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(
                () =>
                {
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });

            // Next's upper bound is exclusive, so each of the six targets is 0 to 3, matching the
            // four CookRice images and direction arrays.
            for (int i = 0; i < 6; i++)
            {
                m_Random.Add(rm.Next(0, 4));
            }
        }

        #region 物品回调

        //广告碎了
        public void Btn_Billboard()
        {
            // Taps during the shake neither count nor restart it.
            if (IsMove)
                return;
            ClickNumber++;
            // Third tap onward: with the pan uncovered the fall ends the mission, with the lid on
            // the billboard breaks and drops the wooden stick.
            if (ClickNumber > 2)
            {
                if (!IsLid)
                {
                    DoFail("EatAsh");
                }
                else
                {
                    // Stops further taps from replaying the fall once it has started.
                    Billboard.raycastTarget = false;
                    Billboard.rectTransform.DOAnchorPos(new Vector2(-130, -85), 1).SetEase(Ease.InQuad).OnComplete(
                        () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                            Smoke.SetActive(true);
                            Smoke.DOFade(0, 1);
                            Billboard.SetActive(false);
                            WoodenStick.SetActive(true);
                            BillboardGround.SetActive(true);
                            GameDataManager.SetOperation("BillboardBreak");
                        });
                }
            }
            else
            {
                // Two-second shake of strength 5; IsMove clears in its completion so the next tap
                // counts.
                IsMove = true;
                Billboard.rectTransform.DOShakeAnchorPos(2, 5, 4, 0, false, true).OnComplete(
                    () =>
                    {
                        IsMove = false;
                    });
            }
        }
        //锅盖
        public void Pop_Pan()
        {
            // Same scoop as the empty-box branch of Btn_Pan, reached from inside the opened pan,
            // with no lid check here. The box is filled whatever has been pressed; the sequence is
            // only judged when the box is handed over.
            if (Bag.IsSelect("M8BoxNoRice"))
            {
                Bag.UseItem();
                SceneRice.SetActive(false);
                PopRice.SetActive(false);
                PopRiceLight.SetActive(false);
                for (int i = 0; i < PopBtn.Length; i++)
                {
                    PopBtn[i].SetActive(false);
                }
                Bag.PopAddItem("M8BoxRice");
                GameDataManager.SetOperation("GetM8BoxRice");
            }
        }
        //打开锅
        public void Btn_Pan()
        {
            // Branch order matters: held items are tried first, then the lid is taken back, and
            // only with any other selection does the pan burn the man or open.
            if (Bag.IsSelect("M8Lid"))
            {
                Bag.UseItem();
                IsLid = true;
                Lid.SetActive(true);
                GameDataManager.SetOperation("SetM8Lid");
            }
            else if (Bag.IsSelect("M8WoodenStick"))
            {
                Bag.UseItem();
                SingleSpoon.SetActive(true);
                GameDataManager.SetOperation("SetM8WoodenStick");
            }
            else if (Bag.IsSelect("M8BoxNoRice") && !IsLid)
            {
                // With the lid on, an empty box skips this and falls through to taking the lid
                // back instead.
                Bag.UseItem();
                SceneRice.SetActive(false);
                PopRice.SetActive(false);
                PopRiceLight.SetActive(false);
                for (int i = 0; i < PopBtn.Length; i++)
                {
                    PopBtn[i].SetActive(false);
                }
                Bag.PopAddItem("M8BoxRice");
                GameDataManager.SetOperation("GetM8BoxRice");
            }
            //给回盖子
            else if (IsLid)
            {
                // The lid goes back to the bag, so a billboard drop ends in EatAsh again until it
                // is replaced.
                Lid.SetActive(false);
                Bag.PopAddItem("M8Lid");
                IsLid = false;    
            }
            else if (!GameDataManager.GetOperation("SetM8WoodenStick"))
            {
                // Touching the pan before the wooden stick has been placed burns the man.
                DoFail("ManBurns");
            }
            else
            {
                // With the stick placed and no lid, the pan view opens for the direction presses.
                PopPan.Btn_Open();
            }
        }
        //给外国仔
        public void Btn_WJZ()
        {
            if (Bag.IsSelect("M8BoxRice"))
            {
                HandOutFood[0].SetActive(false);
                HandOutFood[1].SetActive(true);
                Bag.UseItem();
                // Seven or eight presses are refused as surely as too few; exactly six are needed.
                if (m_Click.Count != 6)
                {
                    WJZChat.Hide();
                    WJZNeed.Hide();
                    DoFail("RefusedEat2");
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (m_Click[i] == m_Random[i])
                        {
                            TrueNumber++;
                        }
                    }
                    // Unlike Btn_Man this success path plays its own short sequence and does not
                    // call Succ: the eating image appears after 0.5 seconds and the result after
                    // 2.5.
                    if (TrueNumber >= 6)
                    {
                        WJZChat.Hide();
                        WJZNeed.Hide();
                        // Input stays blocked until the result window opens.
                        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                        ManGive.SetActive(true);
                        CoroutineManager.Instance.DelayStart(0.5f, () =>
                        {
                            WJZ.InVisiable();
                            HandOutFood[0].SetActive(false);
                            HandOutFood[1].SetActive(false);
                            WJZEat.SetActive(true);
                            SoundManager.Instance.PlayEffect(SoundName.effect_真香);
                        });
                        CoroutineManager.Instance.DelayStart(2.5f, () =>
                        {
                            Window_Result.Succ();
                        });
                    }
                    else
                    {
                        WJZChat.Hide();
                        WJZNeed.Hide();
                        DoFail("RefusedEat2");
                    }
                  
                }
            }
            else if (Bag.IsSelect("M8BoxNoRice"))
            {
                Bag.UseItem();
                HandOutFood[0].SetActive(true);
                HandOutFood[1].SetActive(false);
                DoFail("RefusedEat2");
            }
            else
            {
                // With no usable item selected, the tap replays the target sequence as a dance;
                // Play ignores it if one is already running.
                GameDataManager.SetOperation("LookSort");
                Play();
            }
        }

        #endregion 物品回调

        #region 对话回调

        public void Btn_Man()
        {
            // Ends any running bubble fade at once before the tap is handled.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M8BoxRice"))
            {
                HandOutFood[0].SetActive(false);
                HandOutFood[1].SetActive(true);
                Bag.UseItem();
                // Same six-press rule as Btn_WJZ, but a refusal here is RefusedEat, where the man
                // walks off first.
                if (m_Click.Count != 6)
                {
                    DoFail("RefusedEat");
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (m_Click[i] == m_Random[i])
                        {
                            TrueNumber++;
                        }
                    }
                    if (TrueNumber >= 6)
                    {
                        Succ();
                    }
                    else
                    {
                        DoFail("RefusedEat");
                    }
                }
            }
            else if (Bag.IsSelect("M8BoxNoRice"))
            {
                Bag.UseItem();
                HandOutFood[0].SetActive(true);
                HandOutFood[1].SetActive(false);
                DoFail("RefusedEat");
            }
            else
            {
                // No rice box held: the request bubble is replayed.
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        #endregion

        public void Btn_Direction(int index)
        {
            // Presses during the half-second flash are dropped, so m_Click and CookNumber stay in
            // step.
            if (IsCook)
                return;
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Up to eight presses are kept and the ninth turns the rice to paste and fails; counts
            // of seven or eight are still refused at hand-over.
            if (m_Click.Count < 8)
            {
                m_Click.Add(index);
                // Started by name, giving each press its own short flash.
                StartCoroutine("CookStart");
            }
            else
            {
                DoFail("RicePaste");
            }
        }

        /// <summary>
        /// Flashes the CookRice image for the newest press in place of the pan rice for half a
        /// second, then, once exactly six presses are in, lights the rice if every position
        /// matches.
        /// </summary>
        IEnumerator CookStart()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
            IsCook = true;
            switch (m_Click[CookNumber])
            {
                case 0:
                    CookImage = CookRice[0];
                    break;

                case 1:
                    CookImage = CookRice[1];
                    break;

                case 2:
                    CookImage = CookRice[2];
                    break;

                case 3:
                    CookImage = CookRice[3];
                    break;
            }
            CookImage.SetActive(true);
            PopRice.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            CookImage.SetActive(false);
            PopRice.SetActive(true);
            IsCook = false;
            CookNumber++;
            // Example: targets 2,0,3,3,1,0 pressed in that order give CookTrueNumber 6, light the
            // rice and record RiceCooked; one mismatch leaves it dark. Only the sixth press
            // reaches this check.
            if (m_Click.Count == 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (m_Click[i] == m_Random[i])
                    {
                        CookTrueNumber++;
                    }
                }
                if (CookTrueNumber == 6)
                {
                    PopRiceLight.SetActive(true);
                    GameDataManager.SetOperation("RiceCooked");
                }
            }
            else
            {
                // A seventh or eighth press takes the highlight away again.
                PopRiceLight.SetActive(false);
            }
        }

        /// <summary>
        /// Starts the dance once; further calls are ignored while IsRun is set.
        /// </summary>
        public void Play()
        {
            if (!IsRun)
            {
                IsRun = true;
                StartCoroutine("AnimStart");
            }
        }

        /*
     * 停止播放
     */

        public void Stop()
        {
            // Clears IsRun so Play can start the dance again.
            IsRun = false;
            StopCoroutine("AnimStart");
        }

        /// <summary>
        /// Picks the frame array for the next target and advances DanceIndex; AnimStart calls it
        /// six times per dance, reading m_Random[0] to m_Random[5].
        /// </summary>
        void Begin()
        {
            AnimImage = WJZ;
            switch (m_Random[DanceIndex])
            {
                case 0:
                    AnimSprites = WJZUp;
                    break;

                case 1:
                    AnimSprites = WJZDown;
                    break;

                case 2:
                    AnimSprites = WJZLeft;
                    break;

                case 3:
                    AnimSprites = WJZRight;
                    break;
            }
            DanceIndex++;
        }

        /// <summary>
        /// Resets the dance so the next Play starts from the first target again, and hides the
        /// bubbles.
        /// </summary>
        void End()
        {
            IsRun = false;
            AnimSprites = null;
            DanceIndex = 0;
            WJZChat.Hide();
            WJZNeed.Hide();
        }

        /// <summary>
        /// Plays six steps, one per target, holding WJZStand frames 0.4 seconds and others 0.2; a
        /// four-frame array with one stand frame lasts 0.2 × 3 + 0.4 = 1.0 seconds.
        /// </summary>
        IEnumerator AnimStart()
        {
            WJZChat.Show();
            WJZNeed.Show();
            for (int j = 6; j !=0; j--)
            {
                Begin();
                for (int i = 0; i < AnimSprites.Length; i++)
                {
                    AnimImage.sprite = AnimSprites[i];
                    AnimImage.SetNativeSize();
                    if (AnimSprites[i] == WJZStand)
                    {
                        yield return new WaitForSeconds(0.4f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }
            End();
        }

        //重置饭
        public void Btn_Reset()
        {
            // Skipped while a press is flashing.
            if (!IsCook)
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                PopRiceLight.SetActive(false);
                PopRice.SetActive(false);
                // CookRice[3] replaces the pan rice while the spoon swings to 75 degrees and back,
                // one second each way, with input blocked throughout.
                CookRice[3].SetActive(true);
                PopSingleSpoon.DOLocalRotate(new Vector3(0, 0, 75), 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    PopRice.SetActive(true);
                    CookRice[3].SetActive(false);
                    // Counters clear at the midpoint of the swing, so a fresh six-press sequence
                    // starts and the hand-over count starts from zero.
                    m_Click.Clear();
                    CookNumber = 0;
                    CookTrueNumber = 0;
                    TrueNumber = 0;
                    PopSingleSpoon.DOLocalRotate(new Vector3(0, 0, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                    });
                });
            }
        }


    #region 结局与过场动画

        /// <summary>
        /// Runs the base fail, blocks input, then plays the ending named by operationName; each
        /// branch records a collect entry and opens the result window after a fixed delay with its
        /// own fail number.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            //吃锅巴
            if (operationName == "EatAsh")
            {
                // Same fall as the lidded case in Btn_Billboard, but here the rice is left covered
                // in ash.
                Billboard.rectTransform.DOAnchorPos(new Vector2(-130, -85), 1).SetEase(Ease.InQuad).OnComplete(
                    () =>
                    {
                        Dust.SetActive(true);
                        Dust.DOFade(0, 1);
                        Smoke.SetActive(true);
                        // The man's surprise waits for the smoke fade, one second after the fall
                        // lands.
                        Smoke.DOFade(0, 1).OnComplete(()=> {
                            Man.SetActive(false);
                            ManSurprised1.SetActive(true);
                            SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                            for (int i = 0; i < ChatFail.Length; i++)
                            {
                                ChatFail[i].DOFade(1, 1).SetEase(Ease.Linear);
                            }
                        });
                        Billboard.SetActive(false);
                        WoodenStick.SetActive(true);
                        BillboardGround.SetActive(true);
                        RiceAsh.SetActive(true);
                    });
                        GameDataManager.AddCollect("M17Collect1", MissionType.Mission17);
                // 4.5 seconds leaves room for the one-second fall, one-second smoke fade and
                // one-second bubble fade-in.
                CoroutineManager.Instance.DelayStart(4.5f, () =>
                {
                    Window_Result.Fail(27);
                });
            }
            //给饭不愿意吃
            else if (operationName == "RefusedEat")
            {
                ManGive.SetActive(true);
                WJZRefused.SetActive(true);
                WJZ.InVisiable();
                // The man walks to (400, -50) over 2.5 seconds before the second background
                // appears, so this ending waits 5 seconds.
                Man.CatRun(new Vector2(400, -50), 2.5f, () =>
                 {
                     BG2.SetActive(true);
                     SoundManager.Instance.PlayEffect(SoundName.effect_不吃);
                 });
                GameDataManager.AddCollect("M17Collect2", MissionType.Mission17);
                CoroutineManager.Instance.DelayStart(5, () =>
                {
                    Window_Result.Fail(20);
                });
            }
            else if(operationName == "RefusedEat2")
            {
                // Same refusal without the walk, so the result comes after 2 seconds.
                ManGive.SetActive(true);
                WJZRefused.SetActive(true);
                WJZ.InVisiable();
                SoundManager.Instance.PlayEffect(SoundName.effect_不吃);
                GameDataManager.AddCollect("M17Collect2", MissionType.Mission17);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(20);
                });
            }
            //成型饭
            else if (operationName == "RicePaste")
            {
                // The paste shows at once and the pan view closes a second later, before the
                // result at 2.5 seconds.
                PopRice.SetActive(false);
                RicePaste.SetActive(true);
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    PopPan.Btn_Close();
                    Man.SetActive(false);
                    ManSurprised1.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                });
                GameDataManager.AddCollect("M17Collect3", MissionType.Mission17);
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(21);

                });
            }
            else if (operationName == "ManBurns")
            {
                // The man walks to the pan in one second, raises his hand 40 degrees over 0.8
                // seconds, then the burned image replaces it, about 1.8 seconds in, ahead of the
                // 3-second result.
                Man.CatRun(new Vector2(-12, -50), 1, () =>
                {
                    Man.SetActive(false);
                    ManRaiseHand.SetActive(true);
                    ManHand.DOLocalRotate(new Vector3(0, 0, 40), 0.8f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        ManRaiseHand.SetActive(false);
                        ManBurns.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_ManCry);
                    });
                });
                GameDataManager.AddCollect("M17Collect4", MissionType.Mission17);
                CoroutineManager.Instance.DelayStart(3, () =>
                  {
                      Window_Result.Fail(28);
                  });
            }

        }

        /// <summary>
        /// Success reached through Btn_Man: the man walks off with the rice, the eating image
        /// appears at 3 seconds and the result window at 5.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            ManGive.SetActive(true);
            Man.CatRun(new Vector2(400, -50), 2.5f, () =>
            {
                BG2.SetActive(true);
            });
            CoroutineManager.Instance.DelayStart(3, () =>
            {
                WJZ.InVisiable();
                HandOutFood[0].SetActive(false);
                HandOutFood[1].SetActive(false);
                WJZEat.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_真香);
            });
            CoroutineManager.Instance.DelayStart(5, () =>
            {
                Window_Result.Succ();
            });
        }

    #endregion 结局与过场动画
    }
}
