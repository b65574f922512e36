/*
 * Runs a mission in which a red point circles endlessly, and the man (a Cat) runs toward or past
 * it when a box is used. Using the grass item switches the scene from day to night and records
 * "SetM10Grass" through GameDataManager. Using the box afterwards succeeds only if that operation
 * is recorded, and otherwise it fails with a helmet break. Start also fades two hint bubbles while
 * input is blocked by the loading background.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Takeout2
{
    public class Mission26 : MissionBase
    {
        public Image Chat;
        public Image ChatNeed;
        public Image[] DayImages;
        public Image[] NightImages;

        public Cat ManHelmet;
        public Image[] ManHelmetSurprised;
        public RectTransform RedPoint;

        protected Sequence m_Tweener;
        /// <summary>
        /// Five points where the first equals the last, which gives a closed diamond around (80,
        /// 250).
        /// </summary>
        Vector3[] Path = new Vector3[5];

        private Window_Bag Bag;
        void Start()
        {
            Path[0] = new Vector3(80f, 300f, 0f);
            Path[1] = new Vector3(120f, 250f, 0f);
            Path[2] = new Vector3(80f, 200f, 0f);
            Path[3] = new Vector3(40f, 250f, 0f);
            Path[4] = new Vector3(80f, 300f, 0f);
            // One lap takes 3 s at constant speed and restarts forever, until DoFail or Succ
            // pauses it.
            RedPoint.DOLocalPath(Path, 3f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => { UIRoot.Instance.m_LoadingBg.raycastTarget = false; });
        }

        public void Btn_Man()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();
            if (Bag.IsSelect("M10Grass"))
            {
                Bag.UseItem(true);
                // Assumes DayImages has at least eight entries.
                DayImages[7].SetActive(true);
                AtNight();
            }
            else if (Bag.IsSelect("M10Box"))
            {
                Bag.UseItem(true);
                // Checks the recorded operation rather than a local flag, so grass used in an
                // earlier tap counts.
                if (GameDataManager.GetOperation("SetM10Grass"))
                    Succ();
                else
                    DoFail("HelmetBreak");
            }
            else
            {
                Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
            }

        }
        void AtNight()
        {
            GameDataManager.SetOperation("SetM10Grass");
            // Moves click handling at index 6 from the day image to its night counterpart.
            DayImages[6].raycastTarget = false;
            NightImages[6].raycastTarget = true;
            for (int i = 0; i < NightImages.Length; i++)
            {
                NightImages[i].Show();
            }
            // Day images are hidden 0.4 s after the night images are shown.
            CoroutineManager.Instance.DelayStart(0.4f, () =>
            {
                for (int i = 0; i < DayImages.Length; i++)
                {
                    DayImages[i].Hide();
                }
            });
        }
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Stops the circling point so it can be tweened to a fixed spot.
            RedPoint.DOPause();
            if (operationName == "HelmetBreak")
            {   
                // After a 1 s run, the point slides to the man in 0.3 s. Another 0.3 s later the
                // shot sound plays and the surprised images appear, about 1.3 s after the fail.
                // The result follows at 2 s.
                ManHelmet.CatRun(new Vector2(0, -220), 1f, () =>
                 {
                     RedPoint.DOAnchorPos(new Vector2(13f, -215f), 0.3f);
                     CoroutineManager.Instance.DelayStart(0.3f, () =>
                     {
                         SoundManager.Instance.PlayEffect(SoundName.effect_LoudShot);
                         for (int i = 0; i < ManHelmetSurprised.Length; i++)
                         {
                             ManHelmetSurprised[i].SetActive(true);
                         }
                     });
                 });
                GameDataManager.AddCollect("M6Collect1", MissionType.Mission6);
                CoroutineManager.Instance.DelayStart(2f, () => { Window_Result.Fail(10); });
            }
        }
        public override void Succ()
        {
            base.Succ();
            RedPoint.DOPause();
            // Runs off to the right over 4 s, and the result opens on arrival rather than on a
            // fixed timer.
            ManHelmet.CatRun(new Vector2(500, -220), 4f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
