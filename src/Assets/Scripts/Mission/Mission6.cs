/*
 * Runs one puzzle scene. Tapping the cloud switches between day and night: it swaps which light,
 * dark, fog and apple images are visible, pauses or resumes two looping sway tweens, and moves the
 * cloud. Giving the apple item to the man in daylight wins. Giving it at night, using the stone on
 * a tree in daylight, or tapping the apple each lead to a scripted failure through DoFail. IsDark
 * is read by every tap handler. TreeIndex must be set before DoFail("M6StoneTree") runs. Screen
 * input is blocked through the loading background's raycastTarget during the opening chat fade and
 * from the start of any failure.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
namespace Takeout2
{
    public class Mission6 : MissionBase
    {
        public RectTransform MoveBg;
        public Cat Man;
        public Cat ManFeeling;
        
        public Image ManThrowStone;//人在扔石头
        public RectTransform ManThrowLeg;//人抬腿
        public RectTransform ThrowStone;//被扔的石头
        
        public Image Chat;
        public Image ChatNeed;
        
        public Image Cloud;
        public Image Moon;
        public Image MoonOpenEyes;//眼睛
        
        public Image ShineMask;
        public Image DarkMask;//蒙上阴影 变黑

        public Image[] LightImage;
        public Image[] DarkImage;
        public Image[] FogImage;
        public Image[] AppleImage;
        
        public GameObject ManBeat;
        public GameObject ManFall;
        
        public Image[] TreeInjured;
        public Image NightFog;
        /// <summary>
        /// Starts false, so the scene opens in daylight. Only Btn_Cloud changes it.
        /// </summary>
        private bool IsDark;
        private Window_Bag Bag;
        
        private int ClickNumber;
        /// <summary>
        /// Stays -1 until a stone hits a tree. The values 0 to 2 match the throw cases in DoFail
        /// and index TreeInjured.
        /// </summary>
        private int TreeIndex=-1;
        
        private void Start()
        {
            // With -1 loops and Yoyo, each fog image drifts back and forth forever, 2 seconds each
            // way. Hiding the images at daylight does not stop these tweens.
            FogImage[0].rectTransform.DOAnchorPos(new Vector2(-115,0), 2).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
            FogImage[1].rectTransform.DOAnchorPos(new Vector2(140,60), 2).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
            FogImage[2].rectTransform.DOAnchorPos(new Vector2(55,-100), 2).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
            // These two sway tweens are the ones paused at night and resumed by DOPlay in
            // daylight.
            LightImage[0].rectTransform.DOLocalRotate(new Vector3(0,0,-10), 3).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
            DarkImage[0].rectTransform.DOLocalRotate(new Vector3(0,0,-10), 3).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Input is blocked while the chat bubbles fade in and back out once. Two Yoyo loops of
            // 1 second take 2 seconds in all, then Chat's callback unblocks input.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            // ChatNeed has no callback of its own, because it runs for the same time as Chat.
            ChatNeed.DOFade(1, 1).SetLoops(2,LoopType.Yoyo);
            Chat.DOFade(1, 1).SetLoops(2,LoopType.Yoyo).OnComplete(() =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        public void Btn_Apple()
        {
            // Tapping the apple fails at once, with no check of the item or the time of day.
            DoFail("M6TreeBeatDown");
        }

        public void Btn_Tree(int index)
        {
            // The stone only works in daylight. At night the tap does nothing and the stone stays
            // selected.
            if (Bag.IsSelect("M6Stone")&&!IsDark)
            {
                Bag.UseItem();
                // The StoneTree branch of DoFail reads TreeIndex both in its switch and in delayed
                // callbacks, so it has to be set first.
                TreeIndex = index;
                DoFail("M6StoneTree");
            }
        }
        
        public void Btn_Moon()
        {
            // The moon cannot be tapped while its eyes fade up for 0.8 s and down for 0.8 s, so
            // the fade can't restart halfway through.
            Moon.raycastTarget=false;
            MoonOpenEyes.DOFade(1, 0.8f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                Moon.raycastTarget=true;
            });
        }
        
        public void Btn_Cloud()
        {
            if (IsDark)
            {
                // Once "GetM6Apple" is recorded, the apple images are left as they are. In
                // daylight AppleImage[0] is shown and AppleImage[1] hidden.
                if (!GameDataManager.GetOperation("GetM6Apple"))
                {
                    AppleImage[0].Show(true);
                    AppleImage[1].Hide(false);
                }

                // The darkness overlay fades to fully clear over 1 s. Night fades it to 0.3 alpha
                // instead.
                DarkMask.DOFade(0,1).SetEase(Ease.Linear);
                LightImage[3].Show();
                LightImage[4].Show();
                LightImage[5].Show();
                LightImage[6].Show();
                foreach (var image in FogImage)
                {
                    image.Hide();
                }

                foreach (var image in DarkImage)
                {
                    image.Hide();
                }
                NightFog.Hide();
                // Resumes the sway tweens that were paused when night fell.
                LightImage[0].rectTransform.DOPlay();
                DarkImage[0].rectTransform.DOPlay();
                
                // Records "DayLight" in GameDataManager; the night branch records "DayNight".
                GameDataManager.SetOperation("DayLight");
                IsDark = false;
                // The cloud slides back to y 390 and makes the moon tappable again once its
                // 1-second move ends.
                Cloud.rectTransform.DOAnchorPos(new Vector2(-60, 390), 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Moon.raycastTarget=true;
                });
            }
            else
            {
                // The night branch mirrors the day branch: the night apple, fog, dark images and
                // NightFog are shown, and lights 3 to 6 are hidden.
                if (!GameDataManager.GetOperation("GetM6Apple"))
                {
                    AppleImage[0].Hide(false);
                    AppleImage[1].Show(true);
                }

                DarkMask.DOFade(0.3f,1).SetEase(Ease.Linear);
                LightImage[3].Hide();
                LightImage[4].Hide();
                LightImage[5].Hide();
                LightImage[6].Hide();
                foreach (var image in FogImage)
                {
                    image.Show();
                }

                foreach (var image in DarkImage)
                {
                    image.Show();
                }
                NightFog.Show();
                LightImage[0].rectTransform.DOPause();
                DarkImage[0].rectTransform.DOPause();
                
                GameDataManager.SetOperation("DayNight");
                IsDark = true;
                
                // The cloud rises to y 460, and the moon stops taking taps once the move ends.
                Cloud.rectTransform.DOAnchorPos(new Vector2(-60, 460), 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Moon.raycastTarget=false;
                });
            }
        }
        
        public void Btn_Man()
        {
            // Jumps any running chat fades to their end without firing their callbacks, so a new
            // hint fade can start from a known state.
            Chat.DOComplete(false);
            ChatNeed.DOComplete(false);
            // The apple is used up whether the outcome is a win or a loss. Night gives the ManFall
            // failure and day gives success.
            if (Bag.IsSelect("M6Apple"))
            {
                Bag.UseItem();
                if (IsDark)
                {
                    DoFail("M6ManFall");
                }
                else
                {
                    Succ();
                }
            }
            else
            {
                ChatNeed.DOFade(1, 1).SetLoops(2,LoopType.Yoyo);
                Chat.DOFade(1, 1).SetLoops(2,LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Each known failure calls the base first, blocks input, plays its own animation, adds a
        /// collect entry for Mission16, and opens Window_Result.Fail with a code after a delay. Any
        /// other name gets only the base call and the input block.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "M6TreeBeatDown")
            {
                LightImage[0].rectTransform.DOPause();
                // The tree swings to -85 degrees in 0.3 s. When it lands, the impact sound plays
                // and the man is swapped for ManBeat. The result window opens at 1.5 s.
                LightImage[0].rectTransform.DOLocalRotate(new Vector3(0, 0, -85), 0.3f).OnComplete(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                    Man.gameObject.SetActive(false);
                    ManBeat.SetActive(true);
                });
                GameDataManager.AddCollect("M16Collect1", MissionType.Mission16);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(9);
                });
            }
            else if (operationName == "M6ManFall")
            {
                Man.SetActive(false);
                ManFeeling.SetActive(true);
                // When ManFeeling's CatRun toward (0,-200) over 1 s completes, the fall image
                // appears and the background shakes for 1 s with strength (50,30) and vibrato 10.
                // The result opens at 2.5 s.
                ManFeeling.CatRun(new Vector2(0,-200),1, () =>
                {
                    ManFeeling.SetActive(false);
                    ManFall.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprise);
                    MoveBg.DOShakePosition(1,new Vector2(50,30),10).SetEase(Ease.Linear);
                });
                GameDataManager.AddCollect("M16Collect2", MissionType.Mission16);
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(26);
                });
            }
            else if (operationName == "M6StoneTree")
            {
                Man.SetActive(false);
                ManThrowStone.SetActive(true);
                // Each case sets the thrower's facing through its x scale (mirrored for tree 0),
                // raises the leg over 0.5 s, then flies the stone to that tree's position in about
                // 0.5 s. At about 1.0 s the tree's injured image appears and the stone hides.
                switch (TreeIndex)
                {
                    case 0:
                        ManThrowStone.rectTransform.localScale=new Vector3(-1.05f,1.05f,1);
                        ManThrowLeg.DOLocalRotate(new Vector3(0,0,40),0.5f).OnComplete(() =>
                        {
                            ThrowStone.DOAnchorPos(new Vector2(135, 108), 0.51f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                                TreeInjured[TreeIndex].SetActive(true);
                                ThrowStone.gameObject.SetActive(false);
                            });
                        });
                        break;
                    case 1:
                        ManThrowStone.rectTransform.localScale=new Vector3(1.05f,1.05f,1);
                        ManThrowLeg.DOLocalRotate(new Vector3(0,0,53),0.5f).OnComplete(() =>
                        {
                            ThrowStone.DOAnchorPos(new Vector2(168, 35), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                                TreeInjured[TreeIndex].SetActive(true);
                                ThrowStone.gameObject.SetActive(false);
                                
                            });
                        });
                        break;
                    case 2:
                        ManThrowStone.rectTransform.localScale=new Vector3(1.05f,1.05f,1);
                        ManThrowLeg.DOLocalRotate(new Vector3(0,0,40),0.5f).OnComplete(() =>
                        {
                            ThrowStone.DOAnchorPos(new Vector2(340, -5), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
                                TreeInjured[TreeIndex].SetActive(true);
                                ThrowStone.gameObject.SetActive(false);
                            });
                        });
                        break;
                }
                // At 1.3 s the injured image is hidden again, after showing for roughly 0.3 s, and
                // the same tree swing as TreeBeatDown plays. It ends at 1.6 s, and the result
                // follows at 3 s.
                CoroutineManager.Instance.DelayStart(1.3f, () =>
                {
                    TreeInjured[TreeIndex].SetActive(false);
                    LightImage[0].rectTransform.DOPause();
                    LightImage[0].rectTransform.DOLocalRotate(new Vector3(0, 0, -85), 0.3f).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                        ManThrowStone.SetActive(false);
                        ManBeat.SetActive(true);
                    });
                });
                GameDataManager.AddCollect("M16Collect3", MissionType.Mission16);
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(9);
                });
            }
            
        }

        public override void Succ()
        {
            base.Succ();
            // The man runs to (400,-200) over 2.5 s, and only then does the success window open.
            Man.CatRun(new Vector2(400, -200), 2.5f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
