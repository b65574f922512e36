/*
 * Sets a target frame rate of 60 and draws a frame-rate readout on screen. Start runs as an
 * endless coroutine that refreshes the label every 0.2 seconds. OnGUI draws the latest label with
 * the configured colour and font size on every GUI pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Takeout2
{
    public class FrameRateManager : MonoBehaviour
    {
        private float count;

        [Header("OnGUI for frame rate---")]
        public Color textColor = Color.white;
        public int guiFontSize = 50;
        private string label = string.Empty;
        private GUIStyle style = new GUIStyle();

        private void Awake()
        {
            Application.targetFrameRate = 60;
        }

        IEnumerator Start()
        {
            while (true)
            {
                // This samples a single frame rather than taking an average: a deltaTime of 0.0167
                // gives 59.88.
                count = 1 / Time.deltaTime;
                label = string.Format("{0:N2}", count);
                yield return new WaitForSeconds(0.2f);
            }
        }

        private void OnGUI()
        {
            style.fontSize = guiFontSize;
            style.normal.textColor = textColor;
            GUI.Label(new Rect(300, 200, 500, 300), label, style);
        }
    }
}
