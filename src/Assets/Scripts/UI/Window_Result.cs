/*
 * Shows how a mission ended. The static Succ, Fail and PassAll open this window, put the localized
 * result text into it and log the outcome, and Succ also unlocks the next mission. The buttons
 * either go back to the start window or restart the current mission.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 结果界面：成功, 失败, 全部通关
    /// </summary>
    public class Window_Result : WindowBase
    {
        #region Fields
        public Text m_ResultText;
        #endregion

        #region Public Methods
        /// <summary>
        /// 成功, 解锁下一关
        /// </summary>
        public static void Succ()
        {
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            // The unlocked mission is raised only when this mission is the highest unlocked or
            // beyond: stored 4 and finishing mission 4 gives 5, while replaying mission 2 leaves
            // 4.
            if (mission != null && GameDataManager.Mission <= (int)mission.m_MissionName)
            {
                // Capped at Mission22, so finishing the last mission does not unlock past it.
                GameDataManager.Mission = Mathf.Min((int)mission.m_MissionName + 1, (int)MissionName.Mission22);
            }
            ShowResult(LanguageManager.Instance.GetText("UI_ResultSucc"));
            Debug.Log("Result: Succ " + NowMissionName());
        }

        /// <summary>
        /// 失败 (第 n 个结局)
        /// </summary>
        public static void Fail(int n)
        {
            // n fills the {0} slot of the localized fail text.
            ShowResult(string.Format(LanguageManager.Instance.GetText("UI_ResultFail"), n));
            Debug.Log("Result: Fail " + n + " " + NowMissionName());
        }

        /// <summary>
        /// 全部通关
        /// </summary>
        public static void PassAll()
        {
            // Saved as "1", which GetSetttingData reads back as true.
            GameDataManager.SaveSetting("PassAllLevel", "1");
            ShowResult(LanguageManager.Instance.GetText("UI_ResultPassAll"));
            Debug.Log("Result: PassAll");
        }
        #endregion

        #region Buttons
        /// <summary>
        /// 回到开始界面
        /// </summary>
        public void Btn_Back()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // The window is closed and the mission unloaded before the start window opens; the bag
            // window is closed too and the loading background is told to stop catching taps.
            Close();
            MissionManager.Instance.UnloadMission();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }

        /// <summary>
        /// 再玩一次
        /// </summary>
        public void Btn_Again()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            // With no current mission only the button sound plays.
            if (mission == null)
            {
                return;
            }
            GameManager.Instance.StartMission(mission.m_MissionName);
        }
        #endregion

        #region Private Methods
        private static void ShowResult(string text)
        {
            Window_Result window = WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result);
            // Relies on the opened window having m_ResultText assigned.
            window.m_ResultText.text = text;
        }

        private static string NowMissionName()
        {
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            return mission != null ? mission.m_MissionName.ToString() : "";
        }
        #endregion
    }
}
