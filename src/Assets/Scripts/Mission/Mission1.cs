/*
 * Runs one level. On start it fetches the bag window and runs a chain of four guided clicks, each
 * started from the previous one's callback. Clicking the man with "M1Box" selected uses the item,
 * makes the man run, and fades in a mask. PlayAnim then switches the scene behind the mask and
 * schedules staged image changes that end in Succ, which records the mission as finished.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Takeout2
{
    public class Mission1 : MissionBase
    {
        public GameObject M1Bg2;
        public Cat Man;
        /// <summary>
        /// Cached in Start so that Guide04 can place its click target relative to the man's height.
        /// </summary>
        RectTransform ManRect;
        public Image Light;
        public Image Takeout;
        public Image Blue;
        public Sprite BlueBlush;
        public Sprite BlueTears;
        public Image BlueCry;
        public Image Yellow;
        public Image YellowDie;
        public PlayFrameBySprites YellowDieAnim;
        public Image Mask;

        Window_Bag Bag;
        private void Start()
        {
            ManRect = Man.GetComponent<RectTransform>();
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Guide01();
        }

        public void Btn_Man()
        {
            // Clicks made without the box selected do nothing.
            if (Bag.IsSelect("M1Box"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_ManSucces);
                // Makes the loading background catch raycasts while the run and the animation
                // play.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                Bag.UseItem(true);
                Man.CatRun(new Vector2(460, -85), 3, () =>
                {
                    Mask.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        PlayAnim();
                    });
                });
            }
        }

        void PlayAnim()
        {
            Bag.Close();
            // M1Bg2 is shown while the mask is fully opaque after Btn_Man's fade-in, so the switch
            // is hidden until the mask fades back out over 1 second.
            M1Bg2.SetActive(true);
            Mask.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                // All four delays start together when the fade-out completes, so each time counts
                // from that moment: 0.5 s blush and yellow swap, 2.5 s tears and the death
                // animation, 4 s the crying image, 6 s success.
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    Blue.sprite = BlueBlush;
                    Yellow.SetActive(false);
                    YellowDie.SetActive(true);
                    Light.DOFade(1, 1);
                });

                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Blue.sprite = BlueTears;
                    YellowDieAnim.Play();
                });

                CoroutineManager.Instance.DelayStart(4, () =>
                {
                    Light.SetActive(false);
                    Takeout.SetActive(false);
                    Blue.SetActive(false);
                    BlueCry.SetActive(true);
                });

                CoroutineManager.Instance.DelayStart(6, () =>
                {
                    Succ();
                });
            });
        }

        void Guide01()
        {
            UIRoot.Instance.m_Guide.InitClick(new Vector2(50, -15), 50, "Guide01", () => { Guide02(); }, 0, LanguageManager.Instance.GetText("180"));
        }

        void Guide02()
        {
            UIRoot.Instance.m_Guide.InitClick(new Vector2(50, -100), 50, "Guide02", () => { Guide03(); }, 0, LanguageManager.Instance.GetText("180"));
        }

        void Guide03()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Puts the hint near the top of the bag background. For example, a localPosition.y of
            // -300 and a height of 200 give y = -300 + 200 - 60 = -160.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(20, bag.BagBg.localPosition.y+bag.BagBg.rect.height-60), 40, "Guide03", () => { Guide04(); }, 0, LanguageManager.Instance.GetText("181"));
        }

        void Guide04()
        {
            UIRoot.Instance.m_Guide.InitClick(new Vector2(-120, ManRect.anchoredPosition.y+50), 70, "Guide04", () => {
                // The guide is saved as seen only after the fourth click, at the end of the chain.
                GameDataManager.SaveSetting("HasGuide", "1");
            }, 0, LanguageManager.Instance.GetText("182"));
        }

        public override void Succ()
        {
            base.Succ();
            Window_Result.Succ();
            // The finish flag is written only when it is not already set, so replaying the level
            // does not write it again.
            if(!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                GameDataManager.SaveSetting("Mission1Finsh", "1");
            }
        }
    }
}
