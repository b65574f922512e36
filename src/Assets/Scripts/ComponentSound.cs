/*
 * Plays a named sound effect through SoundManager whenever the UI object this component sits on is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Takeout2
{
    public class ComponentSound : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Set in the Inspector and passed unchanged to PlayEffect on every click.
        /// </summary>
        public string m_SoundName;

        public void OnPointerClick(PointerEventData eventData)
        {
            SoundManager.Instance.PlayEffect(m_SoundName);
        }
    }
}
