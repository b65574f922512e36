/*
 * Exercises OperationAnimaion by adding one to the Box object of a fresh Mission25 and filling in
 * its fields by hand. A tap with M9Box selected records the OpenBox operation and swaps M9Box for
 * M9Contributes. It also runs each AnimationInfo tween, fires each callback trigger and the
 * completion trigger, and shows the single canvas group. A tap without the selection only shows
 * top text 181 for a while. The tests check the objects' states, the bag and the output lines of
 * the form "Trigger <name>".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Takeout2.Tests
{
    public class OperationAnimaionTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the constructor sets up both fields afresh
        /// every time.
        /// </summary>
        private Mission25 m_Mission;
        private OperationAnimaion m_Box;

        // A box in the scene: M9Box opens it, it moves the man, fades the smoke, shows a panel and hands over the suit.
        public OperationAnimaionTests()
        {
            m_Mission = Play<Mission25>(MissionName.Mission25);
            m_Box = m_Mission.transform.Find("Box").gameObject.AddComponent<OperationAnimaion>();
            // The default tweens move the standing man to (100, 50) and fade the smoke after a
            // delay of 0.5; neither sets m_Time or a callback.
            m_Box.m_AnimInfos = new[]
            {
                new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = m_Mission.ManStand.rectTransform, m_Value = new Vector3(100, 50, 0) },
                new AnimationInfo { m_AnimType = AnimType.Fade, m_Image = m_Mission.Smoke, m_Delay = 0.5f },
            };
            m_Box.m_EventTriggerCompleteTween = Trigger("Opened");
            m_Box.m_NeedSelectItemName = "M9Box";
            m_Box.m_GetItemNames = new[] { "M9Contributes" };
            m_Box.m_DeleteItemNames = new[] { "M9Box" };
            m_Box.m_OperationName = "OpenBox";
            m_Box.m_FailedTopTextId = "181";
            // Only the first existing show group is kept, made invisible and inactive so that the
            // tap's effect on it can be asserted; no group is hidden.
            m_Box.m_CanvasGroupShow = new[] { m_Box.m_CanvasGroupShow[0] };
            m_Box.m_CanvasGroupShow[0].alpha = 0;
            m_Box.m_CanvasGroupShow[0].gameObject.SetActive(false);
            m_Box.m_CanvasGroupHide = new CanvasGroup[0];
        }

        /// <summary>
        /// A bare EventTrigger on a new object named for the event; the tests detect it firing by
        /// its "Trigger &lt;name&gt;" line in Output.
        /// </summary>
        private static EventTrigger Trigger(string name) => new GameObject(name).AddComponent<EventTrigger>();

        /// <summary>
        /// Tap waits briefly, gives and selects M9Box, then clicks the box with a PointerEventData
        /// that has no event system.
        /// </summary>
        private void Tap()
        {
            Wait(0.1f);
            Give("M9Box");
            Bag.Btn_SelectItem("M9Box");
            m_Box.OnPointerClick(new PointerEventData(null));
        }

        [Fact]
        public void TappingWithTheBoxPlaysItsTweensAndSwapsTheItems()
        {
            Tap();
            Assert.True(GameDataManager.GetOperation("OpenBox"));
            Assert.False(Bag.ConatinsItem("M9Box"));
            Assert.True(Bag.ConatinsItem("M9Contributes"));
            // the man wears the suit before the tweens end: the end hands it over no second time
            Bag.Btn_SelectItem("M9Contributes");
            m_Mission.Btn_Man();
            Wait(3);
            Assert.False(Bag.ConatinsItem("M9Contributes"));
            Assert.Contains("Trigger Opened", Output);
            // The move takes the x and y of m_Value, so (100, 50, 0) becomes the anchored position
            // (100, 50).
            Assert.Equal(new Vector2(100, 50), m_Mission.ManStand.rectTransform.anchoredPosition);
            Assert.Equal(0f, m_Mission.Smoke.color.a);
            Assert.True(m_Box.m_CanvasGroupShow[0].gameObject.activeSelf);
            Assert.Equal(1f, m_Box.m_CanvasGroupShow[0].alpha);
            Assert.DoesNotContain("Exception", Output);
        }

        [Fact]
        public void EachTweenCallsItsOwnCallbackWhenItEnds()
        {
            m_Box.m_AnimInfos = new[]
            {
                new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = m_Mission.ManStand.rectTransform, m_Time = 1, m_CallBack = Trigger("Moved") },
                new AnimationInfo { m_AnimType = AnimType.PunchRotate, m_Trans = m_Mission.ManJump.rectTransform, m_Time = 0.8f, m_CallBack = Trigger("Punched") },
                new AnimationInfo { m_AnimType = AnimType.Rotate, m_Trans = m_Mission.ManTie.rectTransform, m_Time = 0.6f, m_CallBack = Trigger("Rotated") },
                new AnimationInfo { m_AnimType = AnimType.Jump, m_Trans = m_Mission.ManLanding.rectTransform, m_Time = 0.4f, m_CallBack = Trigger("Jumped") },
                new AnimationInfo { m_AnimType = AnimType.Fade, m_Image = m_Mission.Smoke, m_Time = 0.2f, m_CallBack = Trigger("Faded") },
            };
            Tap();
            Wait(1.5f);
            // Output is split into lines, and only those starting with "Trigger " are kept,
            // trimmed, in the order they were written.
            string[] triggers = Output.Split('\n').Where(line => line.StartsWith("Trigger ")).Select(line => line.Trim()).ToArray();
            // The order follows the durations: the fade takes 0.2, the jump 0.4, the rotate 0.6,
            // the punch 0.8 and the move 1, so the shortest ends first. Opened comes last, after
            // the longest tween, within the wait of 1.5.
            Assert.Equal(new[] { "Trigger Faded", "Trigger Jumped", "Trigger Rotated", "Trigger Punched", "Trigger Moved", "Trigger Opened" }, triggers);
        }

        [Fact]
        public void TappingWithoutTheBoxOnlyShowsTheTopText()
        {
            // M9Box is in the bag but not selected, so the click takes the failure branch.
            Wait(0.1f);
            Give("M9Box");
            m_Box.OnPointerClick(new PointerEventData(null));
            Text top = UIRoot.Instance.m_TopText;
            Assert.True(top.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("181"), top.text);
            // After 2.5 the top text is hidden again and nothing else has changed: no operation is
            // recorded, the box stays in the bag and the man is still at zero.
            Wait(2.5f);
            Assert.False(top.gameObject.activeSelf);
            Assert.False(GameDataManager.GetOperation("OpenBox"));
            Assert.True(Bag.ConatinsItem("M9Box"));
            Assert.Equal(Vector2.zero, m_Mission.ManStand.rectTransform.anchoredPosition);
        }
    }
}
