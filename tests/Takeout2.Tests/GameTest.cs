using System;
using System.IO;
using Takeout2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Takeout2.Tests
{
    /// <summary>
    /// Starts the game as the player does: a fresh data folder, the boot object with GameManager, one frame.
    /// What the game logs is kept in Output.
    /// </summary>
    public abstract class GameTest
    {
        private readonly StringWriter m_Log = new StringWriter();
        /// <summary>
        /// Each test gets a new folder, so no saved data carries over between tests; Boot reuses it
        /// to check what a run saved.
        /// </summary>
        protected readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "takeout2-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            // Console is global, so the log is only this test's own because parallel runs are off
            // for the assembly.
            Console.SetOut(m_Log);
            Application.persistentDataPath = m_DataPath;
            Boot();
        }

        /// <summary>Starts the game again on the same data folder (a new run).</summary>
        protected static void Boot()
        {
            // Reset comes first so the last run's tweens are killed before the new GameManager
            // starts.
            PlayerLoop.Reset();
            new GameObject("GameManager").AddComponent<GameManager>();
            PlayerLoop.RunFrame(1f / 60f);
        }

        protected string Output => m_Log.ToString();

        protected static void Wait(float seconds) => PlayerLoop.Run(seconds);

        protected static T Window<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);

        protected static Window_Start Menu => Window<Window_Start>(WindowName.Window_Start);

        protected static Window_Bag Bag => Window<Window_Bag>(WindowName.Window_Bag);

        /// <summary>Chooses the place of that mission on the menu and starts it, then runs its first second.</summary>
        protected static T Play<T>(MissionName place) where T : MissionBase
        {
            Menu.Btn_StartSelect();
            Menu.Btn_MissionSelect((int)place);
            Menu.Btn_MissionClick();
            Wait(1);
            return (T)MissionManager.Instance.m_MissionNow;
        }

        /// <summary>Puts an item in the bag, as the mission's scene objects would hand it over.</summary>
        protected static void Give(string item) => Bag.GetItem(GameDataManager.GetItemInfo(item), false);

        /// <summary>The result line Window_Result logged, and no exception on the way.</summary>
        protected void AssertResult(string result)
        {
            // A logged exception fails the test even when the result line is there.
            Assert.DoesNotContain("Exception", Output);
            Assert.Contains("Result: " + result, Output);
        }
    }
}
