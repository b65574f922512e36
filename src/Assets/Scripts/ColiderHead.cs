/*
 * Shows ManShivering in place of Man while a 2D collider is inside this trigger, and swaps them
 * back on exit. Each swap first checks that the object currently shown is active, so repeated
 * enters or exits do not toggle twice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    public class ColiderHead : MonoBehaviour
    {
        public GameObject Man;
        public GameObject ManShivering;
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (Man.activeInHierarchy)
            {
                Man.SetActive(false);
                ManShivering.SetActive(true);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (ManShivering.activeInHierarchy)
            {
                Man.SetActive(true);
                ManShivering.SetActive(false);
            }
        }
    }
}
