/*
 * Runs one puzzle scene. Start puts four gem items into the bag window and sets both glove images
 * bobbing. Each public Btn_ handler then checks the selected bag item and the GameDataManager
 * operation flags before it changes the scene. Panels open and close behind the shared Mask: it
 * fades to opaque, swaps the panel in its callback, then fades back, and it blocks clicks the
 * whole time. Once People[0] to People[4] are all active, SyntheticGloves shows the full glove.
 * Using that glove on BtnBlueMan leads to Succ, and using it on BtnIronMan leads to DoFail; both
 * end in Window_Result.PassAll after a delay.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Takeout2 {
    public class Mission22 : MissionBase {
        public Image Mask;
        /// <summary>
        /// Btn_Spiral and Btn_SpiralBack index this from 0 to 3. Btn_Panel2Back, Btn_Panel3Back and
        /// Btn_Panel4Back close Panel[0], Panel[1] and Panel[2] respectively.
        /// </summary>
        public GameObject[] Panel;
        /// <summary>
        /// Btn_PutPeople calls SyntheticGloves only when all five entries, 0 to 4, are active in
        /// the hierarchy. Succ and DoFail later hide People[0] and People[4].
        /// </summary>
        public GameObject[] People;
        /// <summary>
        /// SyntheticGloves hides these in one loop over the whole array, so an unassigned entry
        /// would throw there.
        /// </summary>
        public GameObject[] PeopleGem;    //裡面都有寶石，滿足條件時關掉
        /// <summary>
        /// Spiral[i] is hidden once panel i's conditions are met, and that reveals
        /// BtnPutPeople[i+1]. Btn_Panel4Back hides Spiral[2]; Btn_SpiralBack never does.
        /// </summary>
        public GameObject[] Spiral;

        /// <summary>
        /// Both glove images bob from Start. SyntheticGloves shows InfiniteGloves and hides
        /// InfiniteGlovesNoGem.
        /// </summary>
        public Image InfiniteGlovesNoGem;
        public Image InfiniteGloves;
        public RectTransform SacrificeTaiwan;
        public RectTransform Floor;
        /// <summary>
        /// Five slot buttons that match People by index. The back handlers show slots 1 to 4 once
        /// the flags for each slot are set.
        /// </summary>
        public Image[] BtnPutPeople;
        public Image BtnIronMan;
        public Image IronManSnapMeans;
        public Image BtnBlueMan;
        public Image GlovesLight;
        public Image BlueManSnapMeans;
        public Image BigLight;
        public Image YellowManDrop;
        public Image TwoPeopleHug;
        public Image BlueManCry;
        public Image YellowManCry;
        public Image IronManDead;

        public Image BigMomStand;       //大媽的宣傳站
        public Image BigMomStandShadow; //大媽宣傳動畫關掉後的陰影

        public RectTransform MoveBg;
        public Image Panel3ManMove;
        public Image Panel3Ladder;       //這是梯子，要點擊才開
        public Image Panel3ManClimb;
        /// <summary>
        /// Btn_Ladder calls PlayAnim on this. StopAnim runs when the climber's tween ends.
        /// </summary>
        public ExchangeImage Panel3Climb;

        public Image Panel4Achelous;
        public Image Panel4Spiral;
        public RectTransform Panel4Leg;
        public RectTransform Panel4WhiteGem;

        /// <summary>
        /// Each rocket is hidden when its flight ends and is replaced by the matching Ex image.
        /// </summary>
        public RectTransform RedFireworks;
        public Image RedFireworkEx;
        public RectTransform BlueFireworks;
        public Image BlueFireworkEx;
        public RectTransform YellowFireworks;
        public Image YellowFireworkEx;
        public RectTransform GreenFireworks;
        public Image GreenFireworkEx;

        /// <summary>
        /// Fireworks fades this in last.
        /// </summary>
        public Image ThreeThousand;

        /// <summary>
        /// Start fetches this, and every handler reads it, so no handler may run before Start.
        /// </summary>
        Window_Bag Bag;
        /// <summary>
        /// Three waypoints shared by Btn_Achelous and Btn_River. Both refill them with the same
        /// values before each use, for the white gem's curved DOLocalPath flight.
        /// </summary>
        Vector3[] Path = new Vector3[3];

        //初始生成-------------------------
        private void Start() {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Bag.GetItem(GameDataManager.GetItemInfo("M22PurpleGem"), false);
            Bag.GetItem(GameDataManager.GetItemInfo("M22YellowGem"), false);
            Bag.GetItem(GameDataManager.GetItemInfo("M22WhiteGem"), false);
            Bag.GetItem(GameDataManager.GetItemInfo("M22RedGem"), false);

            // Both gloves get the same tween: anchored position to (-6, 305) over 1 second and
            // back, forever (loops -1 with Yoyo). The two stay in step, so the swap in
            // SyntheticGloves shows no jump.
            InfiniteGlovesNoGem.rectTransform.DOAnchorPos(new Vector2(-6, 305), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            InfiniteGloves.rectTransform.DOAnchorPos(new Vector2(-6, 305), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        //放完全部---------------------------
        bool PutPanel3Ladder;

        //點擊藍人---------------------------
        public void Btn_BlueMan() {
            // Selecting the glove and clicking BtnBlueMan is the winning move. UseItem consumes
            // the selection before Succ runs.
            if (Bag.IsSelect("M17InfiniteGloves")) {
                Bag.UseItem(true);
                Succ();
            }
        }

        //點擊鋼鐵人-------------------------
        public void Btn_IronMan() {
            // Same gate as Btn_BlueMan, but here the glove leads to the fail ending. DoFail
            // matches that ending by the exact string "IronManDead".
            if (Bag.IsSelect("M17InfiniteGloves")) {
                Bag.UseItem(true);
                DoFail("IronManDead");
            }
        }

        //點擊發射塔按鈕--------------------
        public void Btn_Spiral(int index) {
            // The branches differ only in which Panel index they open, and an index outside 0 to 3
            // does nothing. The Mask blocks raycasts for the full 2 seconds: 1 second fading in,
            // the swap at full opacity, then 1 second fading out, after which clicks pass again.
            if (index == 0) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Panel[0].SetActive(true);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            } else if (index == 1) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Panel[1].SetActive(true);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            } else if (index == 2) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Panel[2].SetActive(true);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            } else if (index == 3) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Panel[3].SetActive(true);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            }
        }

        //點擊發射塔返回------------------------
        public void Btn_SpiralBack(int index) {
            // Closing mirrors Btn_Spiral. For panels 0, 1 and 3 a flag check runs inside the
            // fade-in callback, so the spiral vanishes and the next slot appears while the screen
            // is covered.
            if (index == 0) {                
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    //挑戰前--------------------
                    if (GameDataManager.GetOperation("GetM22Ladder") && GameDataManager.GetOperation("GetM22BigMom")) {
                        // Example: leaving panel 0 with both GetM22Ladder and GetM22BigMom set
                        // hides Spiral[0] and shows BtnPutPeople[1]. With either flag missing, the
                        // panel just closes.
                        Spiral[0].SetActive(false);
                        BtnPutPeople[1].SetActive(true);
                    }

                    Panel[0].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            } else if (index == 1) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    //挑戰前---------------
                    if (GameDataManager.GetOperation("GetM22BasinNoSpiral") && GameDataManager.GetOperation("GetM22Princess")) {
                        Spiral[1].SetActive(false);
                        BtnPutPeople[2].SetActive(true);
                    }

                    Panel[1].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            } else if (index == 2) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    // Panel 2 closes here without any flag check. Btn_Panel4Back handles its
                    // spiral and slot.
                    Panel[2].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            } else if (index == 3) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    //挑戰前-------------------
                    if (GameDataManager.GetOperation("SetM22RedGem")) {
                        // Only the SetM22RedGem flag gates panel 3.
                        Spiral[3].SetActive(false);
                        BtnPutPeople[4].SetActive(true);
                    }

                    Panel[3].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            }
        }

        //點擊放置----------------------------
        public void Btn_PutPeople(int index) {
            if (index == 0) {
                // Slot 0 needs no selected item. It places People[0], shows BtnBlueMan and removes
                // M22BlueGem from the bag directly.
                BtnPutPeople[0].SetActive(false);
                People[0].SetActive(true);
                BtnBlueMan.SetActive(true);
                Bag.DeleteItem("M22BlueGem");
                GameDataManager.SetOperation("PutBlueMan");
            } else if (index == 1) {
                // Slots 1 to 4 each require their matching bag item to be selected, and they
                // consume it. Without that item the click changes nothing.
                if (Bag.IsSelect("M22BigMom")) {
                    Bag.UseItem(true);
                    People[1].SetActive(true);
                    GameDataManager.SetOperation("PutBigMom");
                }
            } else if (index == 2) {
                if (Bag.IsSelect("M22Princess")) {
                    Bag.UseItem(true);
                    People[2].SetActive(true);
                    GameDataManager.SetOperation("PutPrincess");
                }
            } else if (index == 3) {
                if (Bag.IsSelect("M22Achelous")) {
                    Bag.UseItem(true);
                    People[3].SetActive(true);
                    GameDataManager.SetOperation("PutAchelous");
                }
            } else if (index == 4) {
                if (Bag.IsSelect("M22IronMan")) {
                    Bag.UseItem(true);
                    BtnIronMan.SetActive(true);
                    People[4].SetActive(true);
                    GameDataManager.SetOperation("PutIronMan");
                }
            }

            // This runs after every click, whichever branch ran, so the five people can be placed
            // in any order. activeInHierarchy is true only if each person's parents are active
            // too.
            if (People[0].activeInHierarchy && People[1].activeInHierarchy && People[2].activeInHierarchy && People[3].activeInHierarchy && People[4].activeInHierarchy) {                
                SyntheticGloves();
            }
        }

        //點擊以撒的城堡---------------------------
        public void Btn_Castle() {
            //沒有拿過煙花大媽才能拿
            if (Bag.IsSelect("M22PurpleGem") && !GameDataManager.GetOperation("GetM22BigMom")) {
                // The castle trades the selected purple gem for the M22BigMom item. The
                // GetM22BigMom flag set below makes later clicks do nothing, and it is also half
                // of the panel 0 exit check.
                Bag.UseItem(true);
                Bag.GetItem(GameDataManager.GetItemInfo("M22BigMom"), true);
                GameDataManager.SetOperation("GetM22BigMom");
                BigMomStand.SetActive(false);
                BigMomStandShadow.SetActive(false);
            }
        }

        //點擊梯子-----------------------------
        public void Btn_Ladder() {
            // Ladder clicks are switched off first, so the climb cannot be started again
            // mid-tween. The background and the climber both move linearly for 5 seconds, and only
            // the climber's tween stops the climb animation.
            Panel3Ladder.raycastTarget = false;
            Panel3ManMove.SetActive(false);
            Panel3ManClimb.SetActive(true);
            Panel3Climb.PlayAnim();

            MoveBg.DOAnchorPos(new Vector2(0, 0), 5).SetEase(Ease.Linear);
            Panel3ManClimb.rectTransform.DOAnchorPos(new Vector2(35, -150), 5).SetEase(Ease.Linear).OnComplete(() => {
                Panel3Climb.StopAnim();
            });
        }

        //點擊阿刻羅伊---------------------------
        public void Btn_Achelous() {
            if (Bag.IsSelect("M22WhiteGem")) {
                Bag.UseItem(true);
                // The leg rotates to 40 degrees in 0.5 s. Then the white gem follows a Catmull-Rom
                // curve through Path in 0.5 s. The gem then hides, the leg returns, and
                // Panel4Achelous mirrors by scaling x to -1 over 1 s. It takes clicks only after
                // 0.5 + 0.5 + 1 = 2 s.
                Path[0] = new Vector3(220, -107, 0f);
                Path[1] = new Vector3(260, -305, 0f);
                Path[2] = new Vector3(207, -435, 0f);
                Panel4WhiteGem.gameObject.SetActive(true);
                Panel4Leg.DOLocalRotate(new Vector3(0, 0, 40), 0.5f).OnComplete(() => {
                    Panel4WhiteGem.DOLocalPath(Path, 0.5f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(() => {
                        Panel4WhiteGem.gameObject.SetActive(false);
                        Panel4Leg.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
                        SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                        Panel4Achelous.rectTransform.DOScale(new Vector2(-1, 1), 1).SetEase(Ease.Linear).OnComplete(() => {
                            Panel4Achelous.raycastTarget = true;
                        });
                    });
                });
            }
        }

        //點擊河水-----------------------------
        public void Btn_River() {
            if (Bag.IsSelect("M22WhiteGem")) {
                Bag.UseItem(true);
                // The white-gem branch repeats Btn_Achelous's sequence step for step.
                Path[0] = new Vector3(220, -107, 0f);
                Path[1] = new Vector3(260, -305, 0f);
                Path[2] = new Vector3(207, -435, 0f);
                Panel4WhiteGem.gameObject.SetActive(true);
                Panel4Leg.DOLocalRotate(new Vector3(0, 0, 40), 0.5f).OnComplete(() => {
                    Panel4WhiteGem.DOLocalPath(Path, 0.5f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(() => {
                        Panel4WhiteGem.gameObject.SetActive(false);
                        Panel4Leg.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
                        SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
                        Panel4Achelous.rectTransform.DOScale(new Vector2(-1, 1), 1).SetEase(Ease.Linear).OnComplete(() => {
                            Panel4Achelous.raycastTarget = true;
                        });
                    });
                });
            } else if (Bag.IsSelect("M22BasinNoSpiral")) {
                // Using the empty basin swaps it for M22BasinHasSpiral, sets SetM22BasinNoSpiral
                // and hides Panel4Spiral. It then tries Btn_Panel4Back, which closes panel 2 only
                // if GetM22Achelous is also set.
                Bag.UseItem(true);
                Bag.PopAddItem(GameDataManager.GetItemInfo("M22BasinHasSpiral"), true);
                GameDataManager.SetOperation("SetM22BasinNoSpiral");
                Panel4Spiral.SetActive(false);
                Btn_Panel4Back();
            }
        }

        //返回鈕-----------------------------
        public void Btn_Panel2Back() {
            // Unlike Btn_SpiralBack, this does nothing at all unless both flags are set, so the
            // button cannot leave the panel early.
            if (GameDataManager.GetOperation("GetM22BigMom") && GameDataManager.GetOperation("GetM22Ladder")) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Spiral[0].SetActive(false);
                    BtnPutPeople[1].SetActive(true);
                    Panel[0].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            }
        }

        public void Btn_Panel3Back() {
            if (GameDataManager.GetOperation("GetM22BasinNoSpiral") && GameDataManager.GetOperation("GetM22Princess")) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    Spiral[1].SetActive(false);
                    BtnPutPeople[2].SetActive(true);
                    Panel[1].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
                // Panel3Ok is set as soon as the flags pass, while the fade is only starting, not
                // in its callback.
                GameDataManager.SetOperation("Panel3Ok");
            }
        }

        public void Btn_Panel4Back() {
            if (GameDataManager.GetOperation("SetM22BasinNoSpiral") && GameDataManager.GetOperation("GetM22Achelous")) {
                Mask.raycastTarget = true;
                Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                    // Spiral[2] and BtnPutPeople[3] are the only spiral and slot pair this class
                    // changes outside Btn_SpiralBack.
                    Spiral[2].SetActive(false);
                    BtnPutPeople[3].SetActive(true);
                    Panel[2].SetActive(false);
                    Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() => {
                        Mask.raycastTarget = false;
                    });
                });
            }
        }

        //點擊地板上升---------------------------
        public void Btn_FloorRise() {
            // The floor waits for the 1.5 s SacrificeTaiwan move, then takes 1 s of its own, so
            // the rise lasts 2.5 s. A second click starts new tweens toward the same targets.
            SacrificeTaiwan.DOAnchorPos(new Vector2(3, -245), 1.5f).OnComplete(() => {
                Floor.DOAnchorPos(new Vector2(5, -124), 1);
            });
        }

        //合成無限手套---------------------------
        public void SyntheticGloves() {
            // The light fades in over 0.8 s, and the swap happens at full brightness, which covers
            // the glove change and the hidden gems. The InfiniteGloves flag is set at that moment,
            // not when the fade starts.
            GlovesLight.DOFade(1, 0.8f).OnComplete(() => {
                GameDataManager.SetOperation("InfiniteGloves");
                InfiniteGloves.SetActive(true);
                InfiniteGlovesNoGem.SetActive(false);
                //關掉寶石
                for (int a = 0; a < PeopleGem.Length; a++) {
                    PeopleGem[a].SetActive(false);
                }
                GlovesLight.DOFade(0, 1);
            });
        }

        //過場---------------------
        public override void DoFail(string operationName) { 
            // Every operation name goes to the base. Only "IronManDead" gets the scene below.
            base.DoFail(operationName);
            if(operationName == "IronManDead") {
                Bag.Close();

                People[4].SetActive(false);
                IronManSnapMeans.SetActive(true);
                // Timeline: BigLight fills over 1.5 s, then YellowManDrop moves for 1.5 s, then
                // after 0.3 s the ending images swap and Fireworks starts, about 3.3 s in.
                // Fireworks fades ThreeThousand in by about 7.3 s, inside the 10 s before PassAll.
                BigLight.DOFillAmount(1, 1.5f).OnComplete(() => {
                    YellowManDrop.rectTransform.DOAnchorPos(new Vector2(0, 150), 1.5f).OnComplete(() => {
                        CoroutineManager.Instance.DelayStart(0.3f, () => {
                            People[0].SetActive(false);
                            BlueManSnapMeans.SetActive(false);
                            BigLight.SetActive(false);
                            IronManSnapMeans.SetActive(false);
                            YellowManDrop.SetActive(false);
                            BlueManCry.SetActive(true);
                            YellowManCry.SetActive(true);
                            IronManDead.SetActive(true);
                            StartCoroutine(Fireworks());
                        });
                    });
                });

                // The collect is recorded at once, while the animation is still playing.
                GameDataManager.AddCollect("M30Collect1", MissionType.Mission30);
                CoroutineManager.Instance.DelayStart(10, () => {
                    Window_Result.PassAll();
                });
            }
        }

        public override void Succ() {
            base.Succ();
            Bag.Close();

            // Same timing as DoFail: TwoPeopleHug appears after 1.5 + 1.5 + 0.3 = 3.3 s, and
            // PassAll follows at 5 s.
            People[0].SetActive(false);
            BlueManSnapMeans.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_SuckItem);
            BigLight.DOFillAmount(1, 1.5f).OnComplete(() => {
                YellowManDrop.rectTransform.DOAnchorPos(new Vector2(0, 150), 1.5f).OnComplete(() => {
                    CoroutineManager.Instance.DelayStart(0.3f, () => {
                        BigLight.SetActive(false);
                        BlueManSnapMeans.SetActive(false);
                        YellowManDrop.SetActive(false);
                        TwoPeopleHug.SetActive(true);
                    });
                });
            });

            CoroutineManager.Instance.DelayStart(5, () => {
                Window_Result.PassAll();
            });
        }

        /// <summary>
        /// Launches four rockets in a fixed order, red, blue, yellow, green, 0.5 s apart. Each
        /// rises 300 units from its current anchored position over 1 s, so each flight overlaps the
        /// next launch. Each rocket's explosion sound and image fire from its own tween callback.
        /// </summary>
        IEnumerator Fireworks() {
            SoundManager.Instance.PlayEffect(SoundName.effect_FireworksFly);
            RedFireworks.DOAnchorPos(new Vector2(RedFireworks.anchoredPosition.x, RedFireworks.anchoredPosition.y + 300), 1).SetEase(Ease.Linear).OnComplete(()=> {
                SoundManager.Instance.PlayEffect(SoundName.effect_FireworksEx);
                RedFireworks.gameObject.SetActive(false);
                RedFireworkEx.SetActive(true);
            });

            // The waits pace only the launches. Red explodes at 1 s, after blue has already
            // launched at 0.5 s.
            yield return new WaitForSeconds(0.5f);

            SoundManager.Instance.PlayEffect(SoundName.effect_FireworksFly);
            BlueFireworks.DOAnchorPos(new Vector2(BlueFireworks.anchoredPosition.x, BlueFireworks.anchoredPosition.y + 300), 1).SetEase(Ease.Linear).OnComplete(() => {
                SoundManager.Instance.PlayEffect(SoundName.effect_FireworksEx);
                BlueFireworks.gameObject.SetActive(false);
                BlueFireworkEx.SetActive(true);
            });

            yield return new WaitForSeconds(0.5f);

            SoundManager.Instance.PlayEffect(SoundName.effect_FireworksFly);
            YellowFireworks.DOAnchorPos(new Vector2(YellowFireworks.anchoredPosition.x, YellowFireworks.anchoredPosition.y + 300), 1).SetEase(Ease.Linear).OnComplete(() => {
                SoundManager.Instance.PlayEffect(SoundName.effect_FireworksEx);
                YellowFireworks.gameObject.SetActive(false);
                YellowFireworkEx.SetActive(true);
            });

            yield return new WaitForSeconds(0.5f);

            SoundManager.Instance.PlayEffect(SoundName.effect_FireworksFly);
            GreenFireworks.DOAnchorPos(new Vector2(GreenFireworks.anchoredPosition.x, GreenFireworks.anchoredPosition.y + 300), 1).SetEase(Ease.Linear).OnComplete(() => {
                SoundManager.Instance.PlayEffect(SoundName.effect_FireworksEx);
                GreenFireworks.gameObject.SetActive(false);
                GreenFireworkEx.SetActive(true);
            });

            // ThreeThousand starts fading at 2 s, while the green rocket still has 0.5 s of flight
            // left.
            yield return new WaitForSeconds(0.5f);            
            ThreeThousand.DOFade(1, 2).SetEase(Ease.Linear);
        }        
    }
}
