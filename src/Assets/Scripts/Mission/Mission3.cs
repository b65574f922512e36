/*
 * Runs a UI puzzle scene in which the player drops bag items on a man on a motorbike and on a
 * woman, while a timed wind blows three collectible items across the screen in turn. Start plays
 * an intro bubble and only then lets Update count down to gusts. Each gust advances WhichFly, and
 * Judge flies the next item whose collect flag is still unset. Btn_Man and Btn_BigMom turn the
 * selected bag item into a reaction, into the fuel flag that gates success, or into DoFail with a
 * named ending. DoFail and Succ both clear IsRun, so no further gusts start during their closing
 * animations.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission3 : MissionBase
    {
        /// <summary>
        /// Seconds until the next gust. The first gust comes 3 seconds after the intro ends; later
        /// gusts come every 5 seconds because Blowing resets this value.
        /// </summary>
        private float m_Timer = 3;
        private Window_Bag Bag;
        public Image Chat;
        public Image ChatNeed;
        public Image ChatFail;
        public Image Day;
        public Image Dusk;
        public Image DuskFilter;
        public Image DuskSunShine;
        public RectTransform ManMove;
        public Image ManOnMotor;
        public Image ManAddOil;
        public Image BigMom;
        public Image BigMomLookNews;
        public RectTransform[] Wheel;
        public Image Wind;
        /// <summary>
        /// Frame animator on the Wind image, fetched once in Start.
        /// </summary>
        PlayFrameBySprites WindAnim;
        public Image FlyNewsPaper;
        public Image FlySilkStockings;
        public Image FlyGrass;
        /// <summary>
        /// Selects which collectible the current gust carries: 1 is the newspaper, 2 the silk
        /// stockings and 3 the grass. Blowing advances it before Judge reads it, so starting at 1
        /// makes the first gust carry the stockings.
        /// </summary>
        int WhichFly=1;
        public Image BlackSmoke;
        public Image ManBlackLine;
        public Image Boom;
        public GameObject ManSmoke;
        public GameObject ManLookNews;
        public GameObject ManWakeUp;
        public GameObject ManRob;
        public GameObject ManReady;
        public GameObject BigMomReady;
        public GameObject ManDuel;
        public GameObject BigMomDuel;
        public RectTransform DuelGrass;
        public Image[] ScreenGun;
        public GameObject ManShy;
        public GameObject BigMomSeduce;
        public RectTransform BigMomKiss;
        /// <summary>
        /// Gates the gust loop in Update. It is set when the intro bubble finishes and cleared when
        /// all three items are held or an ending starts.
        /// </summary>
        bool IsRun = false;

        void Start() {
            WindAnim = Wind.GetComponent<PlayFrameBySprites>();
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Blocking raycasts on the loading background keeps taps off the scene until the intro
            // bubble completes.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            // Yoyo with two loops fades each bubble in over 1 second and back out over 1 second,
            // so the intro lasts 2 seconds before IsRun is set.
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                IsRun = true;
            });
        }

        void Update() {
            if (!IsRun)
                return;
            // Once the countdown drops below zero, Blowing fires and puts it back to 5, so gusts
            // repeat roughly every 5 seconds.
            if (m_Timer > 0)
                m_Timer -= Time.deltaTime;
            if (m_Timer < 0)
                Blowing();
        }

        public void Blowing() {
            m_Timer = 5;
            Wind.Visiable();
            WindAnim.Play();
            // Advances the turn from 1 to 2 to 3 and back to 1 before Judge decides what actually
            // flies.
            switch (WhichFly) {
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

        void Judge() {
            // An item flies only when WhichFly points at it and its collect flag is unset. The
            // image snaps to (400, 250) and slides linearly to (-400, -300) over 3 seconds.
            if (GameDataManager.GetOperation("GetM3NewsPaper") == false && WhichFly == 1) {
                FlyNewsPaper.rectTransform.DOAnchorPos(new Vector2(400, 250), 0);
                FlyNewsPaper.rectTransform.DOAnchorPos(new Vector2(-400, -300), 3).SetEase(Ease.Linear).OnComplete(() => {
                    // After each flight, if all three flags are now set, the gust loop stops.
                    if (GameDataManager.GetOperation("GetM3NewsPaper") && GameDataManager.GetOperation("GetM3SilkStockings") && GameDataManager.GetOperation("GetM3Grass")) {
                        IsRun = false;
                    }
                });
            }
            else if (GameDataManager.GetOperation("GetM3NewsPaper") && WhichFly == 1) {
                WhichFly++;
                Judge();
            }

            if (GameDataManager.GetOperation("GetM3SilkStockings") == false && WhichFly == 2) {
                FlySilkStockings.rectTransform.DOAnchorPos(new Vector2(400, 250), 0);
                FlySilkStockings.rectTransform.DOAnchorPos(new Vector2(-400, -300), 3).SetEase(Ease.Linear).OnComplete(() => {
                    if (GameDataManager.GetOperation("GetM3NewsPaper") && GameDataManager.GetOperation("GetM3SilkStockings") && GameDataManager.GetOperation("GetM3Grass")) {
                        IsRun = false;
                    }
                });
            }
            else if (GameDataManager.GetOperation("GetM3SilkStockings") && WhichFly == 2) {
                WhichFly++;
                Judge();
            }

            if (GameDataManager.GetOperation("GetM3Grass") == false && WhichFly == 3) {
                FlyGrass.rectTransform.DOAnchorPos(new Vector2(400, 250), 0);
                FlyGrass.rectTransform.DOAnchorPos(new Vector2(-400, -300), 3).SetEase(Ease.Linear).OnComplete(() => {
                    if (GameDataManager.GetOperation("GetM3NewsPaper") && GameDataManager.GetOperation("GetM3SilkStockings") && GameDataManager.GetOperation("GetM3Grass")) {
                        IsRun = false;
                    }
                });
            }
            else if (GameDataManager.GetOperation("GetM3Grass") && WhichFly == 3) {
                // Wrapping from the grass back to the newspaper matches the cycle in Blowing.
                WhichFly = 1;
                Judge();
            }
        }

        public void Btn_BigMom() {
            // The newspaper is the only item that doesn't end the scene here: the woman switches
            // to a reading pose and a flag is recorded. The stockings and the grass lead to fail
            // endings, and with no such item selected she only plays a sound.
            if (Bag.IsSelect("M3NewsPaper")) {
                Bag.UseItem();
                BigMom.SetActive(false);
                BigMomLookNews.SetActive(true);
                GameDataManager.SetOperation("SetM3NewsPaper");
            }
            else if (Bag.IsSelect("M3SilkStockings")) {
                Bag.UseItem();
                DoFail("M3BigMomSeduce");
            }
            else if (Bag.IsSelect("M3Grass")) {
                Bag.UseItem();
                DoFail("M3WesternDuel");
            }
            else {
                SoundManager.Instance.PlayEffect(SoundName.effect_bigmom);
            }
        }

        public void Btn_Man() {
            // Jumping any running bubble, smoke and shake tweens to their end state lets a new tap
            // start its reactions cleanly instead of stacking them on half-finished ones.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            ChatFail.DOComplete();
            BlackSmoke.DOComplete();
            ManMove.DOComplete();
            if (Bag.IsSelect("M3HotDog")) {
                // The hot dog only wins once the oil barrels have set the AddOil flag. Before that
                // the item is kept and the bike sputters with a fail bubble, a motor sound, a
                // smoke puff and a 2-second shake of the rider.
                if (GameDataManager.GetOperation("AddOil")) {
                    Bag.UseItem();
                    Succ();
                }
                else {
                    Chat.DOFade(1, 0.5f).SetLoops(2, LoopType.Yoyo);
                    ChatFail.DOFade(1, 0.5f).SetLoops(2, LoopType.Yoyo);
                    SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
                    BlackSmoke.DOFade(1, 0.5f).SetLoops(2, LoopType.Yoyo);
                    ManMove.DOShakeAnchorPos(2, 5, 4, 0);
                }
                
            }
            else if (Bag.IsSelect("M3Smoke")) {
                Bag.UseItem();
                DoFail("M3ManSmoke");
            }
            else if (Bag.IsSelect("M3NewsPaper")) {
                Bag.UseItem();
                DoFail("M3ManNewsPaper");
            }
            else if (Bag.IsSelect("M3SilkStockings")) {
                Bag.UseItem();
                DoFail("M3ManRob");
            }
            else if (Bag.IsSelect("M3Grass")) {
                Bag.UseItem();
                DoFail("M3WesternDuel");
            }
            else if(Bag.IsSelect("M3BarrelsOfOil")) {
                // Refuelling shows the pouring pose for 1 second with input blocked, then restores
                // the rider. The AddOil flag it sets is what the hot dog branch checks.
                Bag.UseItem();
                ManOnMotor.SetActive(false);
                ManAddOil.SetActive(true);
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                GameDataManager.SetOperation("AddOil");
                CoroutineManager.Instance.DelayStart(1, () => {
                    ManOnMotor.SetActive(true);
                    ManAddOil.SetActive(false);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
            else {
                // With no relevant item selected, the intro bubble is replayed as a hint.
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }


        public override void DoFail(string operationName) {
            // Each ending stops the gusts, plays its own animation, records a collect entry for
            // Mission26 and opens the fail result after a fixed delay.
            base.DoFail(operationName);
            IsRun = false;
            if (operationName == "M3ManSmoke") {
                ManOnMotor.gameObject.SetActive(false);
                ManSmoke.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Smoke);
                // The explosion follows the smoke half a second later, and the fail result comes
                // another half second after that.
                CoroutineManager.Instance.DelayStart(0.5f, () => { Boom.SetActive(true); SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);});
                GameDataManager.AddCollect("M26Collect1", MissionType.Mission26);
                CoroutineManager.Instance.DelayStart(1, () => {
                    Window_Result.Fail(19);
                });
            }
            else if (operationName == "M3ManNewsPaper") {
                ManOnMotor.gameObject.SetActive(false);
                ManLookNews.SetActive(true);
                // The sky crossfades from day to dusk over 3 seconds. At 4 seconds the man wakes
                // with a surprise sound, and the fail result follows at 5 seconds.
                DuskFilter.DOFade(1, 3).SetEase(Ease.Linear);
                DuskSunShine.DOFade(1, 3).SetEase(Ease.Linear);
                Dusk.DOFade(1, 3).SetEase(Ease.Linear);
                Day.DOFade(0, 3).SetEase(Ease.Linear);
                CoroutineManager.Instance.DelayStart(4, () => {
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                    ManLookNews.SetActive(false);
                    ManWakeUp.SetActive(true);
                });
                GameDataManager.AddCollect("M26Collect2", MissionType.Mission26);
                CoroutineManager.Instance.DelayStart(5, () => {
                    Window_Result.Fail(46);
                });
            }
            else if (operationName == "M3ManRob") {
                BigMom.SetActive(false);
                ManOnMotor.gameObject.SetActive(false);
                ManRob.SetActive(true);
                BigMomDuel.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                GameDataManager.AddCollect("M26Collect3", MissionType.Mission26);
                CoroutineManager.Instance.DelayStart(2.5f, () => {
                    Window_Result.Fail(47);
                });
            } 
            else if (operationName == "M3WesternDuel") {
                BigMom.SetActive(false);
                ManOnMotor.gameObject.SetActive(false);
                ManReady.SetActive(true);
                BigMomReady.SetActive(true);
                // Rotating 1 degree every 0.01 seconds with incremental loops spins the tumbleweed
                // about 100 degrees per second, with no end, while it rolls to (-400, -300) over 2
                // seconds.
                DuelGrass.DOLocalRotate(new Vector3(0, 0, 1), 0.01f).SetLoops(-1, LoopType.Incremental);
                DuelGrass.DOAnchorPos(new Vector2(-400, -300), 2).OnComplete(() => {
                    ManReady.SetActive(false);
                    BigMomReady.SetActive(false);
                    ManDuel.SetActive(true);
                    BigMomDuel.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_DuelGun);
                    // The four screen gunshots appear at 0, 0.4, 0.6 and 0.8 seconds after the
                    // tumbleweed arrives. All of them come before the fail result, which is
                    // scheduled 6 seconds after the ending starts.
                    ScreenGun[0].SetActive(true);
                    CoroutineManager.Instance.DelayStart(0.4f, () => { ScreenGun[1].SetActive(true); });
                    CoroutineManager.Instance.DelayStart(0.6f, () => { ScreenGun[2].SetActive(true); });
                    CoroutineManager.Instance.DelayStart(0.8f, () => { ScreenGun[3].SetActive(true); });
                });     
                GameDataManager.AddCollect("M26Collect4", MissionType.Mission26);
                CoroutineManager.Instance.DelayStart(6, () => {
                    Window_Result.Fail(48);
                }); 
            }
            else if (operationName == "M3BigMomSeduce") {
                BigMom.SetActive(false);
                ManOnMotor.gameObject.SetActive(false);
                ManShy.SetActive(true);
                BigMomSeduce.SetActive(true);
                // The kiss mark travels and grows to 1.3 times its size over the same 1.5 seconds,
                // and the fail result comes at 3 seconds.
                BigMomKiss.DOAnchorPos(new Vector2(-65, 155), 1.5f).SetEase(Ease.Linear);
                BigMomKiss.DOScale(new Vector3(1.3f, 1.3f, 1), 1.5f);
                GameDataManager.AddCollect("M26Collect5", MissionType.Mission26);
                CoroutineManager.Instance.DelayStart(3, () => {
                    Window_Result.Fail(49);
                });
            }
        }

        public override void Succ() {
            base.Succ();
            IsRun = false;
            SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
            // Each wheel turns -15 degrees every 0.1 seconds, about 150 degrees per second
            // clockwise, with no end while the rider drives to (550, -240) over 1.5 seconds. The
            // success result opens when that drive ends.
            Wheel[0].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
            Wheel[1].DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetLoops(-1, LoopType.Incremental);
            ManMove.DOAnchorPos(new Vector2(550, -240), 1.5f).SetEase(Ease.Linear).OnComplete(()=> {
                Window_Result.Succ();
            });
        }
    }
}
