/*
 * Plays a configurable click animation. Each AnimationInfo entry adds one tween to a paused,
 * reusable DOTween Sequence at its own delay. A click first checks that the required bag item is
 * selected. It then hands out and removes the configured items, plays the sequence forward,
 * records the operation and clears the selection. When the sequence completes, canvas groups are
 * faded out or in and an optional trigger runs; when it rewinds, FlipTween is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

namespace Takeout2
{
    /// <summary>
    /// One tween step; m_AnimType decides which fields GenerateSequence reads.
    /// </summary>
    [Serializable]
    public class AnimationInfo
    {
        public AnimType m_AnimType;
        /// <summary>
        /// Only the Fade type uses m_Image; every other type animates m_Trans.
        /// </summary>
        public Image m_Image;
        public RectTransform m_Trans;
        /// <summary>
        /// Read as the anchored position for Move (z dropped), Euler angles for Rotate, punch
        /// strength for PunchRotate, and local target for Jump (power 50, one jump). For Fade only
        /// z is used, as the target alpha; for example (0,0,0.5) fades to half.
        /// </summary>
        public Vector3 m_Value;
        /// <summary>
        /// Start time of this step inside the sequence, in seconds; steps with overlapping delays
        /// and times play together.
        /// </summary>
        public float m_Delay;
        public float m_Time = 1;
        public int m_Vibrato = 10;
        public int m_Randomness = 90;
        public EventTrigger m_CallBack;
    }

    public class OperationAnimaion : OperationBase, IPointerClickHandler
    {

        public AnimationInfo[] m_AnimInfos;

        public bool m_CanRewind;

        [Tooltip("执行动画之前把图片改为显示状态")]public Image m_BeforeAinmationShow;

        [Tooltip("动画完成后回调")]public EventTrigger m_EventTriggerCompleteTween;

        protected Sequence m_Tweener;

        public CanvasGroup[] m_CanvasGroupShow;
        public CanvasGroup[] m_CanvasGroupHide;

        

        private void Start()
        { 
          
            GenerateSequence();
        }

        public override void Init()
        {
            base.Init();
        
        }

        //生成动画
        public virtual void GenerateSequence()
        {
            // SetAutoKill(false) keeps the sequence alive after it completes so it can be rewound
            // or played again; Pause keeps it from starting before a click.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                // Copies the loop counter so each callback indexes its own entry. The lambdas
                // capture the variable, and i would hold m_AnimInfos.Length by the time they run.
                int index = i;
                switch (m_AnimInfos[i].m_AnimType)
                {
                    case AnimType.Move:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, 
                            m_AnimInfos[i].m_Trans.DOAnchorPos(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(()=> {
                                if (m_AnimInfos[index].m_CallBack!=null) {
                                    m_AnimInfos[index].m_CallBack.Invoke();
                                }
                                Debug.Log("Tweener Move OnComplete");
                            }));
                        break;
                    case AnimType.PunchRotate:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, 
                            m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato).OnComplete(() => {
                                if (m_AnimInfos[index].m_CallBack != null) {
                                    m_AnimInfos[index].m_CallBack.Invoke();
                                }
                                Debug.Log("Tweener PunchRotate OnComplete");
                            }));
                        break;
                    case AnimType.Rotate:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, 
                            m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(() => {
                                if (m_AnimInfos[index].m_CallBack != null) {
                                    m_AnimInfos[index].m_CallBack.Invoke();
                                }
                                Debug.Log("Tweener Rotate OnComplete");
                            }));
                        break;
                    case AnimType.Jump:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time).OnComplete(()=> {
                            if (m_AnimInfos[index].m_CallBack != null) {
                                m_AnimInfos[index].m_CallBack.Invoke();

                            }
                            Debug.Log("Tweener Jump OnComplete");
                        }));
                        break;
                    case AnimType.Fade:
                        // DOFade takes one float, so m_Value.z is used as the alpha.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time).OnComplete(() => {
                            if (m_AnimInfos[index].m_CallBack != null) {
                                m_AnimInfos[index].m_CallBack.Invoke();
                            }
                            Debug.Log("Tweener Fade OnComplete");
                        }));
                        break;
                }
               
            }

            // Fires once the whole sequence, with its longest delay plus time, has finished
            // playing forward.
            m_Tweener.OnComplete(()=> {
                CompleteTween();
            });

            // Fires when the sequence is played back to its start, which lets subclasses undo the
            // forward state in FlipTween.
            m_Tweener.OnRewind(()=> {
                FlipTween();
            });
        }

        public override void CompleteTween()
        {
            base.CompleteTween();

            // DOComplete finishes any fade already running on a group before the new 1s fade
            // starts, so the two tweens do not fight over alpha.
            for (int i = 0; i < m_CanvasGroupHide.Length; i++)
            {
                m_CanvasGroupHide[i].DOComplete();
                m_CanvasGroupHide[i].DOFade(0,1);
            }
            for (int i = 0; i < m_CanvasGroupShow.Length; i++)
            {
                // The object is activated before its fade-in so the rising alpha is visible.
                m_CanvasGroupShow[i].gameObject.SetActive(true);
                m_CanvasGroupShow[i].DOComplete();
                m_CanvasGroupShow[i].DOFade(1, 1);
            }

            if (m_EventTriggerCompleteTween!=null) {
                m_EventTriggerCompleteTween.Invoke();
            }
        }

        /// <summary>
        /// Runs the whole operation for one click, in a fixed order: check the requirement, hand
        /// out items, delete items, play, record the operation, then unselect.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // If a required item is set but not selected, only the optional failure text is shown.
            // No items change and the animation does not play.
            if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !bag.IsSelect(m_NeedSelectItemName))
            {
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                return;
            }
            // Items are given before the deletions run, and both happen before the animation
            // starts.
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]),true);
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }
            // PlayForward resumes the paused sequence built in Start from its current position.
            m_Tweener.PlayForward();
            GameDataManager.SetOperation(m_OperationName);
            bag.UnSelect();
        }
    }
}
