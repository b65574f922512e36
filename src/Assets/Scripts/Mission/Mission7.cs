/*
 * Runs a night puzzle scene: a firefly swarm is sent to one of three trees, to the man, or to the
 * lantern, and whichever tree it reaches closes its eyes. Progress is kept as named operation
 * flags in GameDataManager ("SetM7Rod", "M7LanternLight", "SetM6Lantern", "GetM6Lantern"), and
 * each button handler reads them to decide what a click does. IsMove is set when a swarm tween
 * starts and cleared in FireFliesArrive, so only one move runs at a time. Lighting the lantern and
 * then using the apple on the man wins; wrong clicks go through DoFail, which plays a fall or beat
 * animation and opens the result window after a delay.
 */
using PathologicalGames;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

namespace Takeout2
{
    public class Mission7 : MissionBase
    {
        public RectTransform MoveBg;

        /// <summary>
        /// Fetched in Start; every handler calls into it, so none of them may run before Start.
        /// </summary>
        Window_Bag Bag;
        public Image Chat;
        public Image ChatNeed;

        public Cat Man;
        public Cat ManFeeling;
        public Cat ManRod;
        public Cat ManLantern;

        public Image Moon;
        public Image MoonOpenEyes;
        public Image ShineMask;
        public Image LanternImage;
        public Image[] FogImage;

        /// <summary>
        /// One sleep flag per tree, indexed like TreeEyesOpen and TreeEyesClose; after
        /// FireFliesArrive at most one is true.
        /// </summary>
        private bool[] IsTreeSleep = new bool[3];
        public Image TreeLeg;
        public Image[] TreeEyesOpen;
        public Image[] TreeEyesClose;

        public RectTransform FireFlies;
        public RectTransform LeftTree;
        public RectTransform CenterTree;
        public RectTransform RightTree;

        public RectTransform ManRect;
        public RectTransform HandsLantern;

        private Vector2 FireFliesBegin;

        public GameObject ManBeat;
        public GameObject ManFall;
        public GameObject ManSleep;

        private int ClickNumber;
        /// <summary>
        /// True only when the swarm last arrived at index 3 (the man); DoFail uses it to reparent
        /// the swarm so it falls with him.
        /// </summary>
        private bool FireFliesOnRod;
        /// <summary>
        /// Guards against starting a second swarm tween before the first one's callback has run.
        /// </summary>
        private bool IsMove;

        void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Turned on for the intro and turned off in ChatNeed's completion callback, which runs
            // after the fade in and back out (two 1 s yoyo loops, about 2 s).
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            }
           );
            // Endless ±10 degree sway over 3 s per leg; FireFliesArrive pauses or resumes it, and
            // DoFail pauses it before the fall.
            TreeLeg.rectTransform.DOLocalRotate(new Vector3(0, 0, -10), 3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            Bag.GetItem(GameDataManager.GetItemInfo("M6Apple"), false);
            IsTreeSleep[0] = false;
            IsTreeSleep[1] = false;
            // Only tree 2 starts asleep, and its eyes are set to match; trees 0 and 1 keep their
            // scene defaults.
            IsTreeSleep[2] = true;

            TreeEyesOpen[2].InVisiable();
            TreeEyesClose[2].Visiable();
        }

        /// <summary>
        /// Index 0 to 2 are the trees, 3 is the man, 4 is the lantern. Nothing moves until the rod
        /// has been placed through Btn_Man.
        /// </summary>
        public void Btn_FireFliesMove(int Index)
        {
            if (!GameDataManager.GetOperation("SetM7Rod")) return;
            if (IsMove) return;
            if (Index == 0 && !GameDataManager.GetOperation("M7LanternLight"))
            {
                // Set as the move starts, before the swarm arrives.
                GameDataManager.SetOperation("LeftTreeSleep");
                IsMove = true;
                FireFlies.DOAnchorPos(new Vector2(-245, 32), 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
                {
                    FireFliesArrive(Index);
                });
            }
            else if (Index == 1 && !GameDataManager.GetOperation("M7LanternLight"))
            {
                IsMove = true;
                FireFlies.DOAnchorPos(new Vector2(53, 33), 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
                {
                    FireFliesArrive(Index);
                });
            }
            else if (Index == 2 && !GameDataManager.GetOperation("M7LanternLight"))
            {
                IsMove = true;
                FireFlies.DOAnchorPos(new Vector2(254, 105), 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
                {
                    FireFliesArrive(Index);
                });
            }
            else if (Index == 3)
            {
                Chat.DOComplete();
                ChatNeed.DOComplete();
                if (Bag.IsSelect("M6Apple"))
                {
                    Bag.UseItem();
                    // The apple wins only once the lantern is lit; before that it makes the man
                    // fall.
                    if (GameDataManager.GetOperation("M7LanternLight"))
                    {
                        Succ();
                    }
                    else
                    {
                        DoFail("M6ManFall");
                    }
                }
                else if (Bag.IsSelect("M6Lantern"))
                {
                    // Swaps the rod pose for the lantern pose and shows the hand lantern that
                    // index 4 later targets.
                    Bag.UseItem();
                    ManRod.SetActive(false);
                    HandsLantern.gameObject.SetActive(true);
                    ManLantern.SetActive(true);
                    GameDataManager.SetOperation("SetM6Lantern");
                }
                else
                {
                    Chat.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
                    ChatNeed.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
                    // A plain click replays the hint and, while the lantern is unlit, calls the
                    // swarm back to the man's spot.
                    if (!GameDataManager.GetOperation("M7LanternLight"))
                    {
                        IsMove = true;
                        FireFlies.DOAnchorPos(new Vector2(-15, -100), 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
                        {
                            FireFliesArrive(3);
                        });
                    }
                }
            }
            else if (Index == 4 && !GameDataManager.GetOperation("M7LanternLight"))
            {
                IsMove = true;
                // Set before the tween so further clicks on 0–2 and 4 are ignored at once.
                // FireFliesArrive(4) matches no tree, so all trees wake and TreeLeg resumes; the
                // swarm then follows the lantern as its child.
                GameDataManager.SetOperation("M7LanternLight");
                FireFlies.DOAnchorPos(HandsLantern.anchoredPosition, 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
                {
                    FireFliesArrive(Index);
                    FireFlies.SetParent(ManLantern.GetComponent<RectTransform>());
                    FogImage[0].Hide();
                    FogImage[1].Hide();
                });
            }
        }

        /// <summary>
        /// Example: index 1 gives IsTreeSleep {false, true, false}, so tree 1 closes its eyes and
        /// the leg keeps swaying; index 3 or 4 leaves every tree awake.
        /// </summary>
        void FireFliesArrive(int index)
        {
            IsMove = false;
            if (index == 3)
            {
                FireFliesOnRod = true;
            }
            else
            {
                FireFliesOnRod = false;
            }

            for (int i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    IsTreeSleep[i] = true;
                }
                else
                {
                    IsTreeSleep[i] = false;
                }
            }

            // Only tree 0 has the swaying leg, so only its sleep state pauses the tween.
            if (IsTreeSleep[0])
            {
                TreeLeg.rectTransform.DOPause();
            }
            else
            {
                TreeLeg.rectTransform.DOPlay();
            }

            for (int i = 0; i < 3; i++)
            {
                if (IsTreeSleep[i])
                {
                    TreeEyesOpen[i].Hide();
                    TreeEyesClose[i].Show();
                }
                else
                {
                    TreeEyesOpen[i].Show();
                    TreeEyesClose[i].Hide();
                }
            }
        }

        /// <summary>
        /// The lantern can be taken only while tree 0 sleeps, i.e. the swarm last arrived at index
        /// 0. Tree 0 starts awake, so a click before any move fails.
        /// </summary>
        public void Btn_Lantern()
        {
            if (IsTreeSleep[0])
            {
                Bag.PopAddItem("M6Lantern", true);
                LanternImage.Hide();
                GameDataManager.SetOperation("GetM6Lantern");
            }
            else
            {
                DoFail("M6TreeBeatDown");
            }
        }

        public void Btn_Moon()
        {
            // Ignores further clicks during the 1.6 s blink (0.8 s in and 0.8 s out), then accepts
            // them again.
            Moon.raycastTarget = false;
            MoonOpenEyes.DOFade(1, 0.8f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
            {
                Moon.raycastTarget = true;
            });
        }

        public void Btn_Man()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();
            // Unlike index 3, the apple here always fails, whether or not the lantern is lit.
            if (Bag.IsSelect("M6Apple"))
            {
                Bag.UseItem();
                DoFail("M6ManFall");
            }
            else if (Bag.IsSelect("M6Rod"))
            {
                Bag.UseItem();
                ManRod.SetActive(true);
                Man.SetActive(false);
                GameDataManager.SetOperation("SetM7Rod");
                // Input is held while the swarm flies to the man and released in the tween
                // callback, after FireFliesArrive(3) has set FireFliesOnRod.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;

                FireFlies.DOAnchorPos(new Vector2(-15, -100), 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
                {
                    FireFliesArrive(3);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
            else
            {
                Chat.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Runs the lantern-carrying man off over 2.5 s before the result window opens.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            ManLantern.CatRun(new Vector2(400, -200), 2.5f, delegate
            {
                Window_Result.Succ();
            });
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // The blocker is not released here; the result window follows.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "M6TreeBeatDown")
            {
                TreeLeg.rectTransform.DOPause();
                // Tips the tree leg to -85 degrees over 0.3 s, then hides every man pose and shows
                // the beaten one.
                TreeLeg.rectTransform.DOLocalRotate(new Vector3(0, 0, -85), 0.3f).OnComplete(delegate
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                    Man.SetActive(false);
                    ManRod.SetActive(false);
                    ManLantern.SetActive(false);
                    ManBeat.SetActive(true);
                });
                GameDataManager.AddCollect("M19Collect1", MissionType.Mission19);
                // The result window opens after 1.5 s, independent of the 0.3 s swing.
                CoroutineManager.Instance.DelayStart(1.5f, delegate
                {
                    Window_Result.Fail(9);
                });
            }
            else if (operationName == "M6ManFall")
            {
                // Each man pose is checked on its own and any active one runs down 200 units; the
                // failure window follows after 2 s, after the 1 s or 0.8 s runs.
                if (Man.isActiveAndEnabled)
                {
                    Man.SetActive(false);
                    ManFeeling.SetActive(true);
                    ManFeeling.CatRun(new Vector2(0, -200), 1f, delegate
                    {
                        ManFeeling.SetActive(false);
                        ManFall.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                        MoveBg.DOShakePosition(1f, new Vector2(50, 30), 10, 90, false, true).SetEase(Ease.Linear);
                    });

                }
                if (ManRod.isActiveAndEnabled)
                {
                    // The swarm is reparented only if it sits on the man, so it moves down with
                    // him.
                    if (FireFliesOnRod)
                    {
                        FireFlies.SetParent(ManRod.GetComponent<RectTransform>());
                    }
                    ManRod.CatRun(new Vector2(0, -200), 0.8f, delegate
                    {
                        ManRod.SetActive(false);
                        ManFall.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                        MoveBg.DOShakePosition(1f, new Vector2(50, 30), 10, 90, false, true).SetEase(Ease.Linear);
                    });
                }
                if (ManLantern.isActiveAndEnabled)
                {
                    if (FireFliesOnRod)
                    {
                        FireFlies.SetParent(ManLantern.GetComponent<RectTransform>());
                    }   
                    ManLantern.CatRun(new Vector2(0, -200), 0.8f, delegate
                    {
                        ManLantern.SetActive(false);
                        ManFall.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                        MoveBg.DOShakePosition(1f, new Vector2(50, 30), 10, 90, false, true).SetEase(Ease.Linear);
                    });
                }
                GameDataManager.AddCollect("M19Collect2", MissionType.Mission19);
                CoroutineManager.Instance.DelayStart(2f, delegate
                {
                    Window_Result.Fail(26);
                });
            }
        }
    }

    /// <summary>
    /// Holds a Mission7 reference and an Index for the pointer and drag callbacks; as written, each
    /// handler has an empty body.
    /// </summary>
    public class MPointClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        public Mission7 Miss;
        public int Index;

        public void OnPointerDown(PointerEventData eventData)
        {

        }

        public void OnPointerUp(PointerEventData eventData)
        {

        }

        public void OnBeginDrag(PointerEventData eventData)
        {

        }

        public void OnDrag(PointerEventData eventData)
        {

        }

        public void OnEndDrag(PointerEventData eventData)
        {

        }
    }
}
