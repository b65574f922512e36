/*
 * Each time its object becomes active, shows the top text identified by m_TextID through UIRoot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Takeout2
{
    public class ComponentEnableShowTop : MonoBehaviour
    {
        public string m_TextID;

        private void OnEnable()
        {
            UIRoot.Instance.ShowTop(m_TextID);
        }
    }
}
