/*
 * Runs a rice-cooking scene: raw rice is put in the pan, the pan popup opens once FirePan has set
 * IsFire, and each stir click plays a short cooking animation. Only stirs that finish while the
 * fire is on are counted. The third to fifth counted stirs mark the rice cooked, and the sixth
 * burns it. Pouring the pan into the empty box gives boxed rice or raw rice depending on IsCooked,
 * and serving it to the man decides Succ or DoFail.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Takeout2;
namespace Takeout2
{
    public class Mission28 : MissionBase
    {
        public Image Chat, ChatNeed;
        public Cat Man;
        public Image ManSurprised1;
        public Image SceneRice;
        public Image SceneRawRice;
        public PopBase PopPan;//整个锅
        public Image[] PopBtn;//锅操作按钮
        public Image PutUncookedRice;
        private Image CookImage;
        public Image CookRice;
        public Sprite[] CookRiceSprites;//煮饭状态
        public Image PopRice;
        public Sprite[] PopRiceSprites;
        public Image PopRiceLight;
        public Image RicePaste;//烧焦后的图片
        public Image CustomerAngry;
        public Image[] HandOutFood;

        private Window_Bag Bag;
        /// <summary>
        /// Set only through FirePan; it gates both opening the pan popup and counting stirs.
        /// </summary>
        private bool IsFire;
        /// <summary>
        /// Becomes true on the third counted stir and is reset only by burning. Emptying the pan
        /// leaves it set.
        /// </summary>
        private bool IsCooked;
        private bool PanHasRice;

        private int TrueNumber;
        /// <summary>
        /// Only the number of entries matters; each counted stir adds one.
        /// </summary>
        private List<int> m_Click = new List<int>();
        /// <summary>
        /// True during the 0.5 s stir animation, so clicks made during it are ignored.
        /// </summary>
        private bool IsCook;

        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
        /// <summary>
        /// Putting rice in shows the raw rice in the scene and the popup, and enables every stir
        /// button.
        /// </summary>
        public void Btn_PutUncookedRice()
        {
            if (Bag.IsSelect("M8UncookedRice"))
            {
                Bag.UseItem();
                PutUncookedRice.SetActive(false);
                PanHasRice = true;
                SceneRawRice.SetActive(true);
                PopRice.SetActive(true);//打开生米图片
                for (int i = 0; i < PopBtn.Length; i++)
                {
                    PopBtn[i].SetActive(true);//打开拨锅按钮
                }
                GameDataManager.SetOperation("SetM8UncookedRice");
            }
        }
        public void Pop_Pan()
        {
            // Empties the pan only if the empty box is selected and the pan holds rice; clearing
            // PanHasRice stops a second pour.
            if (Bag.IsSelect("M8BoxNoRice") && PanHasRice)
            {
                Bag.UseItem();
                PanHasRice = false;//侧翻后重置为false
                PopRice.SetActive(false);//生米图片关闭
                PopRiceLight.SetActive(false);
                for (int i = 0; i < PopBtn.Length; i++)
                {
                    PopBtn[i].SetActive(false);
                }
                // The cooked state decides the item: M8BoxRice, with the cooked-scene image hidden
                // and GetM8BoxRice recorded, or else M8RawRice with the raw image hidden.
                if (IsCooked)
                {
                    Bag.PopAddItem("M8BoxRice", true);
                    SceneRice.SetActive(false);
                    GameDataManager.SetOperation("GetM8BoxRice");
                }
                else
                {
                    Bag.PopAddItem("M8RawRice", true);
                    SceneRawRice.SetActive(false);
                }
            }
        }
        public void FirePan()
        {
            IsFire = true;
        }
        public void Btn_Pan()
        {
            // Checked first, so a selected empty box is used for pouring before either other
            // branch.
            if (Bag.IsSelect("M8BoxNoRice")&&PanHasRice)
            {
                Bag.UseItem();
                PanHasRice = false;//侧翻后重置为false
                PopRice.SetActive(false);//生米图片关闭
                PopRiceLight.SetActive(false);
                for (int i = 0; i < PopBtn.Length; i++)
                {
                    PopBtn[i].SetActive(false);
                }
                if (IsCooked)
                {
                    Bag.PopAddItem("M8BoxRice", true);
                    SceneRice.SetActive(false);
                    GameDataManager.SetOperation("GetM8BoxRice");
                }
                else
                {
                    Bag.PopAddItem("M8RawRice", true);
                    SceneRawRice.SetActive(false);
                }
            }
            else
            if (Bag.IsSelect("M8UncookedRice"))
            {
                Bag.UseItem();
                PutUncookedRice.SetActive(false);
                PanHasRice = true;
                SceneRawRice.SetActive(true);
                PopRice.SetActive(true);//打开生米图片
                for (int i = 0; i < PopBtn.Length; i++)
                {
                    PopBtn[i].SetActive(true);//打开拨锅按钮
                }
                GameDataManager.SetOperation("SetM8UncookedRice");
            }
            else if (IsFire)
            {
                PopPan.Btn_Open();
            }
        }

        public void Btn_Man()
        {
            Chat.DOComplete();
            ChatNeed.DOComplete();

            if (Bag.IsSelect("M8BoxRice"))
            {
                Bag.UseItem();
                // Serving the boxed rice succeeds only if it was cooked; the empty box and raw
                // rice always lead to RefusedEat.
                if (IsCooked)
                {
                    Succ();
                }
                else
                {
                    DoFail("RefusedEat");
                }
            }
            else if (Bag.IsSelect("M8BoxNoRice"))
            {
                Bag.UseItem();
                DoFail("RefusedEat");
            }
            else if (Bag.IsSelect("M8RawRice"))
            {
                Bag.UseItem();
                // Swaps the hand image to the raw-rice version before the refusal plays.
                HandOutFood[0].SetActive(false);
                HandOutFood[1].SetActive(true);
                DoFail("RefusedEat");
            }
            else
            {
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }
        public void Btn_Direction(int index)
        {
            if (IsCook)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Starts the coroutine by name; the IsCook guard above keeps two stir animations from
            // running at once.
            StartCoroutine("CookStart");
        }
        IEnumerator CookStart()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
            IsCook = true;
            CookImage = CookRice;
            CookImage.SetActive(true);
            PopRice.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            CookImage.SetActive(false);
            PopRice.SetActive(true);
            IsCook = false;
            // The fire check happens after the 0.5 s wait, so a stir counts only if the fire is on
            // when its animation ends.
            if (IsFire)
            {
                m_Click.Add(1);
                // Worked count: stirs 1 and 2 change nothing, stirs 3, 4 and 5 each apply the
                // cooked sprites again, and stir 6 burns the rice.
                if (m_Click.Count > 5)
                {
                    PopRiceLight.SetActive(false);
                    DoFail("RicePaste");
                    IsCooked = false;
                }
                else if (m_Click.Count >= 3)
                {
                    PopRiceLight.SetActive(true);
                    CookRice.sprite = CookRiceSprites[1];
                    PopRice.sprite = PopRiceSprites[1];
                    IsCooked = true;
                    SceneRice.SetActive(true);
                    SceneRawRice.SetActive(false);
                    GameDataManager.SetOperation("RiceCooked");
                }
            }



        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "RefusedEat")
            {
                // The man walks for 2.5 s and then closes the bag and shows anger, and the fail
                // result follows at 4 s from this call.
                Man.CatRun(new Vector2(400, -50), 2.5f, () =>
                {
                    Bag.Close();
                    CustomerAngry.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_不吃);
                });
                GameDataManager.AddCollect("M13Collect1", MissionType.Mission13);

                CoroutineManager.Instance.DelayStart(4f, () =>
                 {
                     Window_Result.Fail(20);
                 });
            }
            else if (operationName == "RicePaste")
            {
                // The burnt image replaces the pan contents at once; 1 s later the popup closes
                // and the surprised man appears, and the result follows at 2.5 s.
                PopRiceLight.SetActive(false);
                PopRice.SetActive(false);
                RicePaste.SetActive(true);
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    PopPan.Btn_Close();
                    Man.SetActive(false);
                    ManSurprised1.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                });
                GameDataManager.AddCollect("M13Collect2", MissionType.Mission13);

                CoroutineManager.Instance.DelayStart(2.5f, () =>
                 {
                     Window_Result.Fail(21);
                 });
            }
        }
        public override void Succ()
        {
            base.Succ();
            // The success window opens only after the 2.5 s walk finishes.
            Man.CatRun(new Vector2(400, -50), 2.5f, () =>
             {
                 Window_Result.Succ();
             });
        }
    }
}
