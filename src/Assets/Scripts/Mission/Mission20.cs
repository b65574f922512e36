/*
 * Runs a rotating-panel puzzle where the player turns a wheel of panels, uses bag items on
 * hotspots and ends the mission in success or one of two failures. PanelIndex changes only through
 * the arrow buttons, and it decides both which hotspot responds and which arrows LightButton
 * shows. Progress is kept as GameDataManager operation flags, so the rocket parts installed in
 * Btn_Rockets are what Btn_Man checks before launching. While an animation plays,
 * Mask.raycastTarget blocks clicks, and the ending paths block input through the loading
 * background before opening the result window.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class Mission20 : MissionBase
    {
        public Image Chat;
        public Image ChatNeed;
        public Image ChatFail;
        public Image ChatFail1;
        private Window_Bag Bag;
        public Cat Man;
        private RectTransform ManRect;
        public Image BtnLeft;
        public Image BtnRight;
        public RectTransform Rotate;

        /// <summary>
        /// Degrees turned per panel step; the target z rotation is PanelIndex * 72, so PanelIndex 2
        /// rotates to 144 and -1 to -72.
        /// </summary>
        private int RotateAngle = 72;
        private float MoveTime = 1f;
        public Image Mask;
        /// <summary>
        /// Starts at 0; LightButton handles -1 through 3 and leaves the arrows unchanged for any
        /// other value.
        /// </summary>
        private int PanelIndex;
        public Image RocketsLimitLeft; 
        public Image RocketsLimitRight;
        public Image Rockets;
        public Image RocketsFire;
        public Image RocketsShelf;
        public Image RocketsLeft;
        public Image RocketsRight;
        public Image Panel2ManDig;
        public Image Panel2Pit;
        public Image Panel2Item;
        public Image Panel3ManDig;
        public Image Panel3Pit;
        public Image Panel3Item;
        public Image Panel4Mountain;
        public Image Panel4Collapse;
        public Image Panel4Sign;
        public Sprite[] Panel4MountainSprites;
        public Image Panel4ManDig;
        public Image Panel4Bomb;
        public Image Panel4Explosion;
        public Image Panel4ManFaint;
        public Image Panel4ManTired;
        public Image Panel4RedGem;

        private void Start()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Puts M4Takeout into the bag at start; Btn_Man only launches when this item is
            // selected.
            Bag.GetItem(GameDataManager.GetItemInfo("M4Takeout"),false);
            ManRect = Man.gameObject.GetComponent<RectTransform>();
            // Sets the arrows for the starting PanelIndex of 0.
            LightButton();

            //点击透明不穿透
            Panel4Mountain.alphaHitTestMinimumThreshold = 0.1f;

            //智慧语动画
            Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            // A fade in of 1s plus the yoyo back takes 2s, and only then is the loading
            // background's raycast turned off to let input through.
            ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() => { UIRoot.Instance.m_LoadingBg.raycastTarget = false; });
        }

        public void Btn_Man()
        {
            // Finishing any running chat fades first keeps the new fades below from starting on
            // top of half-done ones.
            Chat.DOComplete();
            ChatNeed.DOComplete();
            ChatFail.DOComplete();
            ChatFail1.DOComplete();

            if (Bag.IsSelect("M4Takeout"))
            {
                // Launch needs both rocket halves flagged as installed and the wheel back at panel
                // 0; any other state shows the fail chat.
                if (GameDataManager.GetOperation("SetM17RocketsLeft") && GameDataManager.GetOperation("SetM17RocketsRight") && PanelIndex==0)
                {
                    Bag.UseItem();
                    // Positive x scale faces the man right before he runs.
                    ManRect.localScale = new Vector3(0.5f, 0.5f, 1);
                    Succ();
                }
                else
                {
                    Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                    ChatFail.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                    ChatFail1.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                }
            }
            else
            {
                Chat.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
                ChatNeed.DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            }
        }
        public void Btn_Panel1Pit() {
            // Digs only with the shovel selected and the wheel at panel 1; the Mask blocks input
            // during the 1s dig, after which the pit is replaced by its item.
            if (Bag.IsSelect("M17Shovel") && PanelIndex==1) {
                Man.SetActive(false);
                Panel2ManDig.SetActive(true);
                Mask.raycastTarget = true;
                CoroutineManager.Instance.DelayStart(1f, () => {
                    Man.SetActive(true);
                    Panel2Pit.SetActive(false);
                    Panel2ManDig.SetActive(false);
                    Panel2Item.SetActive(true);
                    Mask.raycastTarget = false;
                });
            }
        }
        public void Btn_Panel2Pit() {
            // Same dig sequence as the panel 1 pit, but it needs the wheel at panel 2.
            if (Bag.IsSelect("M17Shovel") && PanelIndex == 2) {
                Man.SetActive(false);
                Panel3ManDig.SetActive(true);
                Mask.raycastTarget = true;
                CoroutineManager.Instance.DelayStart(1f, () => {
                    Man.SetActive(true);
                    Panel3Pit.SetActive(false);
                    Panel3ManDig.SetActive(false);
                    Panel3Item.SetActive(true);
                    Mask.raycastTarget = false;
                });
            }
        }

        /// <summary>
        /// Counts finished digs on the mountain; it is never reset, so the stages below follow each
        /// other in order.
        /// </summary>
        private int ClickNumber;

        public void Btn_Mountain() {
            if (Bag.IsSelect("M17Shovel") && PanelIndex == 3) {
                // The shovel is unselected after each dig, so every further dig needs it selected
                // again.
                Bag.UnSelect();
                Man.SetActive(false);
                Panel4ManDig.SetActive(true);
                Mask.raycastTarget = true;
                CoroutineManager.Instance.DelayStart(1f, () => {
                    Man.SetActive(true);
                    Panel4ManDig.SetActive(false);
                    Mask.raycastTarget = false;
                    // Trace: dig 1 shows sprite 0; digs 2 and 3 show sprite 1 and make the sign
                    // clickable; dig 4 shows sprite 2 and slides the red gem to (-313, -313) over
                    // 0.8s before it becomes clickable; dig 5 fails with ManTired.
                    ClickNumber++;
                    if (ClickNumber > 4) {
                        DoFail("ManTired");
                    }
                    else if (ClickNumber > 3) {
                        Panel4Mountain.sprite = Panel4MountainSprites[2];
                        Panel4RedGem.SetActive(true);
                        Panel4RedGem.rectTransform.DOAnchorPos(new Vector2(-313, -313), 0.8f).SetEase(Ease.Linear).OnComplete(() => {
                            Panel4RedGem.raycastTarget = true;
                        });
                    }
                    else if (ClickNumber > 1) {
                        Panel4Mountain.sprite = Panel4MountainSprites[1];
                        Panel4Sign.raycastTarget = true;
                    }
                    else {  //小于2
                        Panel4Mountain.sprite = Panel4MountainSprites[0];
                    }

                });
            }
            else if(Bag.IsSelect("M17Bomb")) {
                Bag.UseItem();
                DoFail("MountainExplosion");
            }
        }
        public void AddSetting() {
            // Records the red gem pickup as a saved setting.
            GameDataManager.SaveSetting("GetRedGem", "1");
        }

        //火箭
        public void Btn_Rockets() {
            // The shelf has to go in first, because the left and right branches also require the
            // SetM17RocketsShelf flag; each install uses up its item and sets its own flag.
            if(Bag.IsSelect("M17RocketsShelf")) {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM17RocketsShelf");
                RocketsShelf.SetActive(true);
            }
            else if(Bag.IsSelect("M17RocketsLeft")&& GameDataManager.GetOperation("SetM17RocketsShelf")) {
                Bag.UseItem();
                RocketsLeft.SetActive(true);
                GameDataManager.SetOperation("SetM17RocketsLeft");
            }
            else if(Bag.IsSelect("M17RocketsRight")&& GameDataManager.GetOperation("SetM17RocketsShelf")) {
                Bag.UseItem();
                RocketsRight.SetActive(true);
                GameDataManager.SetOperation("SetM17RocketsRight");
            }
        }

        public void Btn_Left()
        {
            // The Mask blocks clicks until the rotation ends; LightButton then runs in OnComplete
            // with the new index.
            Mask.raycastTarget = true;
            // Negative x scale turns the man to face left; LightButton reads the sign of this
            // scale at panel 3.
            ManRect.localScale = new Vector3(-0.5f, 0.5f, 1);
            // The index is changed before the tween so the target angle uses the new value; from 0
            // a left step rotates to -72 degrees.
            PanelIndex -= 1; 
            Rotate.DOLocalRotate(new Vector3(0, 0, PanelIndex * RotateAngle),MoveTime).SetEase(Ease.Linear).OnComplete(() => { Mask.raycastTarget = false;LightButton();}) ;
            Man.MarkTime(MoveTime);
        }
        public void Btn_Right()
        {
            Mask.raycastTarget = true;
            ManRect.localScale = new Vector3(0.5f, 0.5f, 1);
            PanelIndex += 1; 
            Rotate.DOLocalRotate(new Vector3(0, 0, PanelIndex * RotateAngle), MoveTime).SetEase(Ease.Linear).OnComplete(() => { Mask.raycastTarget = false; LightButton();});
            Man.MarkTime(MoveTime);
        }

        public void LightButton()
        {
            switch (PanelIndex) { 
                case -1:
                    BtnLeft.SetActive(false);
                    BtnRight.SetActive(true);
                    break;
                case 0:     //火箭
                    // Panel 0 offers the left arrow only after the SetM17Sign flag has been set.
                    if (GameDataManager.GetOperation("SetM17Sign")){
                        BtnLeft.SetActive(true);
                    }
                    else {
                        BtnLeft.SetActive(false);
                    }
                    BtnRight.SetActive(true);
                    break;

                case 1:
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                    break;

                case 2:
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                    break;

                case 3:
                    // At panel 3 the arrow follows the man's facing: facing right shows only the
                    // left arrow, and facing left shows only the right arrow.
                    if (ManRect.localScale.x > 0){
                        BtnLeft.SetActive(true);
                        BtnRight.SetActive(false);
                    }
                    else {
                        BtnLeft.SetActive(false);
                        BtnRight.SetActive(true);
                    }
                    break;
            }
        }

        //揪出重复的两个物品
        private int Pick;   
        /// <summary>
        /// Each call adds one, and the second and any later call set the PickTwoItem flag.
        /// </summary>
        public void PickTwoItem() {
            Pick++;
            if(Pick>1) {
                GameDataManager.SetOperation("PickTwoItem");
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Turning on the loading background's raycast blocks all input while the failure plays
            // out.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            // The explosion shows the bomb, swaps in the collapse, explosion and fainted man after
            // 1s, and opens fail result 50 after 2s.
            if (operationName == "MountainExplosion") {
                Panel4Bomb.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);
                CoroutineManager.Instance.DelayStart(1f, () => {
                    Man.SetActive(false);
                    Panel4Bomb.SetActive(false);
                    Panel4Mountain.SetActive(false);
                    Panel4Collapse.SetActive(true);
                    Panel4Explosion.SetActive(true);
                    Panel4ManFaint.SetActive(true);
                });
                GameDataManager.AddCollect("M27Collect1", MissionType.Mission27);
                CoroutineManager.Instance.DelayStart(2f, () => { Window_Result.Fail(50); });                
            }
            else if(operationName=="ManTired") {
                Man.SetActive(false);
                Panel4ManTired.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_ManTired);
                GameDataManager.AddCollect("M27Collect2", MissionType.Mission27);
                CoroutineManager.Instance.DelayStart(1.5f, () => { Window_Result.Fail(51); });
            }
        }

        public override void Succ()
        {
            base.Succ();
            // The callback given to CatRun hides the rocket limits, shows the fire and tweens the
            // rocket to (140, 800) over 2s, and the success window opens only when that tween
            // finishes.
            Man.CatRun(new Vector2(70, 0),1,()=>{
                SoundManager.Instance.PlayEffect(SoundName.effect_RocketLaunch);
                RocketsLimitLeft.SetActive(false);
                RocketsLimitRight.SetActive(false);
                RocketsFire.SetActive(true);
                Rockets.rectTransform.DOAnchorPos(new Vector2(140, 800), 2).OnComplete(()=>{ 
                    Window_Result.Succ();
                });
            });
        }
    } 
}
