/*
 * Makes ControlImage accept raycasts only while another 2D collider is inside this object's
 * trigger, switching raycastTarget on when the collider enters and off when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class ColiderControl : MonoBehaviour
    {
        public Image ControlImage;
        private void OnTriggerEnter2D(Collider2D other)
        {
            ControlImage.raycastTarget = true;
            Debug.Log("true");
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            ControlImage.raycastTarget = false;
            Debug.Log("false");
        }
    }
}
