/*
 * Defines a drag-to-launch body and the mission that decides how it ends. Dragging draws a line
 * from the body to the pointer, and releasing pushes the body toward the pointer with 0.3 of the
 * offset as force. Its trigger hits, matched by collider name, add items, pan the background, set
 * Mission21.InScope, or call Succ or DoFail on the current mission by SendMessage.
 * Mission21.InstallC4 grows an explosion ring for 3s and then reads InScope to choose between
 * failure and clearing the meteorites. IsEnd lets only the first of DoFail or Succ run.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Takeout2 {
    /// <summary>
    /// Works on UI coordinates: positions are taken in the parent RectTransform's local space and
    /// compared with the body's anchoredPosition.
    /// </summary>
    public class DragRigidbody2 : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Bounds, in parent-local units, for the drag point; the defaults of plus and minus 9999
        /// leave it practically unbounded.
        /// </summary>
        public Vector2 m_Max = new Vector2(9999, 9999);
        public Vector2 m_Min = new Vector2(-9999, -9999);
        public RectTransform m_trans {
            get;
            protected set;
        }
        public RectTransform m_parent {
            get;
            protected set;
        }
        public Rigidbody2D m_Rigidbody2D {
            get;
            protected set;
        }
        protected Camera m_camera;
        protected Vector2 m_NowPos;
        protected Vector2 m_Offset;

        public RectTransform Line;
        public Image Mask;
        private Vector2 Point2 = new Vector2(0,0);    
        public RectTransform MoveBG;
        public RectTransform m_SpaceSuit;
        /// <summary>
        /// Holds 1 or 2 to record which half of the background is in view; the MovePanel case flips
        /// it when its pan ends.
        /// </summary>
        private int MoveIndex = 1;
        private bool m_Init;
        public Image SpaceWindow;
        public Mission21 Miss;
        private Window_Bag Bag;
        private void Awake() {
            // The m_Init guard keeps Init from running twice when it was already called before
            // Awake.
            if (m_Init) {
                return;
            }
            Init();
        }
        public virtual void Init() {
            m_trans = transform as RectTransform;
            m_parent = transform.parent.transform as RectTransform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            // ScreenPointToLocalPointInRectangle needs this camera to map pointer positions into
            // the parent rectangle.
            m_camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
            m_Init = true;
        }

        private void Start() {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            Line.gameObject.SetActive(true);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // The clamped pointer position is kept in m_NowPos, and OnEndDrag reuses it to size
            // the launch force.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera, out m_NowPos);
            m_NowPos.x = Mathf.Clamp(m_NowPos.x, m_Min.x, m_Max.x);
            m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);
            // The line stretches to the distance and turns by the atan2 angle; with the body at
            // (0, 0) and the pointer at (100, 100) it becomes about 141 long at 45 degrees.
            Line.sizeDelta = new Vector2(Vector2.Distance(m_NowPos, m_trans.anchoredPosition), 66);
            Vector2 tDir = m_NowPos - m_trans.anchoredPosition;
            float tRad = Mathf.Atan2(tDir.y, tDir.x);
            Line.localRotation = Quaternion.Euler(0, 0, tRad * Mathf.Rad2Deg);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            Line.gameObject.SetActive(false);
            // Resets the line to its resting size so the next drag starts from it.
            Line.sizeDelta = new Vector2(75, 50);
            // The force is 0.3 times the offset from body to pointer, so an offset of (100, 0)
            // pushes with (30, 0).
            m_Rigidbody2D.AddForce((m_NowPos - m_trans.anchoredPosition) * 0.3f);
        }

        //碰撞检测
        private void OnTriggerEnter2D(Collider2D other) {
            // Any collider whose name is not listed falls to default and fails the mission, so
            // every harmless trigger needs a case here.
            switch (other.name) {
                case "Card":
                    Bag.PopAddItem("M17Card",true,true);
                    other.gameObject.SetActive(false);
                    GameDataManager.SetOperation("GetM17Card");
                    break;
                case "SpaceStation":
                    // Without the card the station does nothing; with it the card is removed and
                    // the window opens.
                    if(Bag.ConatinsItem("M17Card")) {
                        Bag.DeleteItem("M17Card");
                        SpaceWindow.SetActive(true);
                    }
                    break;
                case "M17C4":
                    Bag.PopAddItem("M17C4", true, true);
                    other.gameObject.SetActive(false);
                    GameDataManager.SetOperation("GetM17C4");
                    break;
                case "MovePanel":
                    // The Mask blocks input during the 1s pan; from half 1 the body faces left, is
                    // pushed toward x = -640 and the background slides to 640, and from half 2
                    // this is reversed toward x = 160.
                    Mask.raycastTarget = true;
                    if(MoveIndex==1) {
                        m_SpaceSuit.localScale = new Vector3(-0.6f,0.6f,1);
                        // The target keeps the body's own y, so the push is horizontal; at x = 100
                        // it is (-740, 0) * 0.3 = (-222, 0).
                        m_Rigidbody2D.AddForce((new Vector2(-640, m_trans.anchoredPosition.y) - m_trans.anchoredPosition) * 0.3f);
                        MoveBG.DOAnchorPos(new Vector2(640, 0), 1).SetEase(Ease.Linear).OnComplete(() => {Mask.raycastTarget = false;MoveIndex = 2; });
                    }
                    else {
                        m_SpaceSuit.localScale = new Vector3(0.6f, 0.6f, 1);
                        m_Rigidbody2D.AddForce((new Vector2(160, m_trans.anchoredPosition.y) - m_trans.anchoredPosition) * 0.3f);
                        MoveBG.DOAnchorPos(new Vector2(0, 0), 1).SetEase(Ease.Linear).OnComplete(() => { Mask.raycastTarget = false;MoveIndex = 1; });
                    }
                    break;
                case "无限手套":
                    Bag.GetItem(GameDataManager.GetItemInfo("M17InfiniteGlovesNoGem"), true);
                    // SendMessage calls Succ by name on whichever mission object is current.
                    MissionManager.Instance.m_MissionNow.SendMessage("Succ");
                    break;
                case "爆炸范围大圈":
                    Debug.Log("进");
                    // Entering, staying in or leaving the large ring keeps InScope up to date, and
                    // InstallC4 reads it once, when its explosion fires.
                    Miss.InScope = true;
                    break;
                default:
                    MissionManager.Instance.m_MissionNow.SendMessage("DoFail", "ManSpaceSuitBreak");
                    break;
            }
        }

        //碰撞检测
        private void OnTriggerStay2D(Collider2D other) {
            if (other.name == "爆炸范围大圈") {
                Debug.Log("在其中");
                Miss.InScope = true;
            }
        }
        private void OnTriggerExit2D(Collider2D other) {
            if (other.name == "爆炸范围大圈") {
                Debug.Log("出");
                Miss.InScope = false;
            }
        }

        System.Collections.IEnumerator Delay() {
            yield return 1;
            Debug.Log("获得卡片");
        }
    }

    public class Mission21 : MissionBase{
        public Image SpaceSuitBreak;
        public Image AllC4;
        public Image ExplosionScope;
        public Image BigExplosionScope;
        public Image ScreenRed1;
        public Image ScreenRed2;

        public Image[] Meteorites;
        public Image M17InfiniteGlovesNoGem;
        /// <summary>
        /// Set by the draggable body's trigger callbacks and read once, when the explosion tween
        /// finishes.
        /// </summary>
        public bool InScope;
        public Image M_Anim;
        private Window_Bag Bag;
        private void Start() {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void InstallC4() {
            if(Bag.IsSelect("M17C4")) {
                Bag.UseItem();
                AllC4.SetActive(true);
                ExplosionScope.SetActive(true);
                BigExplosionScope.SetActive(true);
                // InScope starts as true, so the player counts as caught unless a trigger exit
                // clears it before the 3s grow ends.
                InScope = true;
                // The ring scales to 3x over 3s; on completion InScope picks between the failure
                // and the cleared field with the gloves showing.
                ExplosionScope.rectTransform.DOScale(new Vector3(3,3, 1), 3).OnComplete(()=> {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);
                    ScreenRed1.SetActive(true);
                    ScreenRed2.SetActive(true);
                    if(InScope) {
                        DoFail("CaughtUpExplosion");//抓被波及炸死
                    }
                    else {
                        foreach (var item in Meteorites) {
                            item.SetActive(false);
                        }
                        M17InfiniteGlovesNoGem.SetActive(true);
                        AllC4.SetActive(false);
                        //红屏、范围变淡
                        ScreenRed1.DOFade(0, 1.5f).SetEase(Ease.Linear);
                        ScreenRed2.DOFade(0, 1.5f).SetEase(Ease.Linear);
                        ExplosionScope.DOFade(0, 1.5f).SetEase(Ease.Linear);
                        BigExplosionScope.DOFade(0, 1.5f).SetEase(Ease.Linear);
                        GameDataManager.SetOperation("ExplosionEnd");
                    }
                });   
            }
        }

        public override void DoFail(string operationName)
        {
            // IsEnd is shared with Succ, so repeated trigger hits or a late success cannot start a
            // second ending.
            if(IsEnd) {
                return;
            }
            IsEnd = true;
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "CaughtUpExplosion") {
                SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
                SpaceSuitBreak.SetActive(true);
                GameDataManager.AddCollect("M29Collect1", MissionType.Mission29);
                // SetUpdate(true) runs the fade on unscaled time, and fail result 56 opens when it
                // ends.
                M_Anim.DOFade(0, 1).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>  { Window_Result.Fail(56);});
            }
            else if(operationName=="ManSpaceSuitBreak") {
                SoundManager.Instance.PlayEffect(SoundName.effect_SmallExplosion);
                SpaceSuitBreak.SetActive(true);
                GameDataManager.AddCollect("M29Collect2", MissionType.Mission29);
                // Hitting a hazard fades over 2s rather than 1s but opens the same fail result 56.
                M_Anim.DOFade(0, 2).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => { Window_Result.Fail(56); });
            }
        }
        public override void Succ()
        {
            if (IsEnd){
                return;
            }
            IsEnd = true;
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            // Hides the gloves shown by the explosion, then fades the animation on unscaled time
            // before opening the success window.
            M17InfiniteGlovesNoGem.SetActive(false);
            M_Anim.DOFade(0, 1).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => { Window_Result.Succ(); });
        }
    }
}
