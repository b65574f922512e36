/*
 * Runs a short scene where the player gives a takeout bag either to a man or to a woman's hair.
 * Start puts the takeout in the bag and plays an intro bubble with input blocked. Btn_Hair with
 * the takeout selected calls Succ. The takeout on the man, or any tap on the hair without it,
 * calls DoFail, which plays a chained climb-and-fall sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission4 : MissionBase
    {
        public RectTransform MoveBg;
        public Image Chat;
        public Image ChatNeed;
        public Cat ManMove;
        public Image ManFall;
        public Image ManClimb;
        public ExchangeImage Climb;
        public Image ManFright;
        public Image Girl;
        public Image GoldHair;
        public Image GoldHairTieBox;
        Window_Bag Bag;

        void Start() {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Input stays blocked for the 2-second bubble intro. The takeout is added to the bag
            // here, so the scene starts with it in hand.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Bag.GetItem(GameDataManager.GetItemInfo("M4Takeout"));
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        public void Btn_Man() {
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M4Takeout")) {
                Bag.UseItem();
                // Handing the takeout to the man plays the same failure as tapping the hair
                // without it.
                DoFail("WomanUgly");
            }
            else {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }

        public void Btn_Hair() {
            if (Bag.IsSelect("M4Takeout")) {
                Bag.UseItem();
                Succ();
            } else {
                // Tapping the hair without the takeout selected, including with nothing selected,
                // also ends in failure.
                DoFail("WomanUgly");
            }
        }

        public override void DoFail(string operationName) {
            base.DoFail(operationName);
            if (operationName == "WomanUgly") {

                // Each stage starts from the previous stage's completion callback: a 0.8 s run, a
                // 5 s climb while the background scrolls, 0.5 s for the girl to appear, a 0.5 s
                // pause and a 1 s fall. That is about 7.8 s in total before the 1 s ground shake.
                ManMove.CatRun(new Vector2(-73, -874), 0.8f, () => {
                    ManMove.SetActive(false);
                    ManClimb.SetActive(true);
                    Climb.PlayAnim();
                    MoveBg.DOAnchorPos(new Vector2(0, 0), 5).SetEase(Ease.Linear);
                    ManClimb.rectTransform.DOAnchorPos(new Vector2(35, -150), 5).SetEase(Ease.Linear).OnComplete(() => {
                        Climb.StopAnim();
                        Girl.rectTransform.DOAnchorPos(new Vector2(44, 235), 0.5f).OnComplete(() => {
                            ManClimb.SetActive(false);
                            ManFright.SetActive(true);
                            CoroutineManager.Instance.DelayStart(0.5f, () => {
                                ManFright.SetActive(true);
                                SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
                                ManFright.rectTransform.DOAnchorPos(new Vector2(35, -1200), 1).OnComplete(() => {
                                    MoveBg.DOShakePosition(1, new Vector2(50, 30), 10, 90).SetEase(Ease.Linear);
                                    ManFright.SetActive(false);
                                    ManFall.SetActive(true);
                                });
                            });
                        });
                    });
                });
                GameDataManager.AddCollect("M2Collect1", MissionType.Mission2);
                // The fail result is timed apart from the chain, at 8.5 s, so it opens partway
                // through the shake.
                CoroutineManager.Instance.DelayStart(8.5f, () => {
                    Window_Result.Fail(0);
                });
            }
        }

        public override void Succ() {
            base.Succ();
            GoldHair.SetActive(false);
            GoldHairTieBox.SetActive(true);
            // The tie box rises to (38, 550) over 3 seconds, and the success result opens when it
            // arrives.
            GoldHairTieBox.rectTransform.DOAnchorPos(new Vector2(38, 550), 3).OnComplete(() => {
                Window_Result.Succ();
            });
        }
    }
}
