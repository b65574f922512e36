/*
 * Forwards pointer press and release on this object to the assigned Mission25's KeyDown and KeyUp.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace Takeout2
{
    public class PointDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Mission25 Miss;
        public void OnPointerDown(PointerEventData eventData)
        {
            Miss.KeyDown();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Miss.KeyUp();
        }
    }
}
