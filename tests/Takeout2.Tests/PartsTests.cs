/*
 * Tests single scene components of missions 25, 21 and 1. Each test plays a fresh mission,
 * attaches the component under test to one of the mission's named children, and calls its handlers
 * directly. Pointer events are built without an event system, trigger callbacks go through
 * SendMessage with colliders taken from sibling children, and Wait lets tweens and timers run
 * between asserts. The asserts check each component's visible effect: active flags, raycast
 * targets, positions, sprites, bag contents, saved data and the captured Output.
 */
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Takeout2.Tests
{
    public class PartsTests : GameTest
    {
        /// <summary>
        /// Adds a new T to the named child instead of fetching one, so the test always drives a
        /// fresh instance. Transform.Find returns null for an unknown name, so a misspelt child
        /// fails here with a NullReferenceException.
        /// </summary>
        private static T Part<T>(MissionBase mission, string name) where T : Component =>
            mission.transform.Find(name).gameObject.AddComponent<T>();

        /// <summary>
        /// Fetches the Collider2D already on the named child; it is the argument the trigger
        /// handlers receive.
        /// </summary>
        private static Collider2D Contact(MissionBase mission, string name) =>
            mission.transform.Find(name).GetComponent<Collider2D>();

        [Fact]
        public void SoundPartPlaysItsEffectAndShowTopPartShowsItsText()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            ComponentSound sound = Part<ComponentSound>(mission, "Bell");
            sound.m_SoundName = SoundName.effect_Impact;
            // The handler is called directly rather than through an event system, so the event
            // data is built with a null EventSystem.
            sound.OnPointerClick(new PointerEventData(null));
            Assert.Contains("Sound " + SoundName.effect_Impact, Output);

            GameObject sign = mission.transform.Find("Sign").gameObject;
            // The sign is deactivated before adding the component. AddComponent on an active
            // object enables the component at once, which would happen before m_TextID is set;
            // reactivating afterwards makes the enable run with the ID in place.
            sign.SetActive(false);
            sign.AddComponent<ComponentEnableShowTop>().m_TextID = "181";
            sign.SetActive(true);
            Assert.True(UIRoot.Instance.m_TopText.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("181"), UIRoot.Instance.m_TopText.text);
        }

        [Fact]
        public void HoldingTheButtonPausesTheWindAndReleasingItSucceedsMission25()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            PointDown button = Part<PointDown>(mission, "Button");
            RectTransform blown = mission.ManBlownAway.rectTransform;
            // Starts a 2-second move towards x 600 so there is motion for the button to pause.
            blown.DOAnchorPos(new Vector2(600, 0), 2);
            button.OnPointerDown(new PointerEventData(null));
            // The position is recorded right after the press; if it is unchanged one second later,
            // the tween was held and not just slowed.
            Vector2 held = blown.anchoredPosition;
            Wait(1);
            Assert.Equal(held, blown.anchoredPosition);
            button.OnPointerUp(new PointerEventData(null));
            // Six seconds covers what is left of the 2-second tween plus the mission's own success
            // sequence.
            Wait(6);
            AssertResult("Succ Mission25");
        }

        [Fact]
        public void ContactsLightTheImageAndMakeTheManShiver()
        {
            Mission21 mission = Play<Mission21>(MissionName.Mission21);
            ColiderControl control = Part<ColiderControl>(mission, "Hatch");
            ColiderHead head = Part<ColiderHead>(mission, "Head");
            // The shivering object and the image's raycast flag are forced to the opposite state
            // first, so each assert proves the contact itself changed them.
            head.ManShivering.SetActive(false);
            Collider2D man = Contact(mission, "SpaceMan");
            control.ControlImage.raycastTarget = false;
            // SendMessage reaches the trigger method by name, so the test needs no physics step or
            // overlapping bodies.
            control.SendMessage("OnTriggerEnter2D", man);
            Assert.True(control.ControlImage.raycastTarget);
            control.SendMessage("OnTriggerExit2D", man);
            Assert.False(control.ControlImage.raycastTarget);
            head.SendMessage("OnTriggerEnter2D", man);
            Assert.True(head.ManShivering.activeSelf);
            Assert.False(head.Man.activeSelf);
            head.SendMessage("OnTriggerExit2D", man);
            Assert.True(head.Man.activeSelf);
            Assert.False(head.ManShivering.activeSelf);
        }

        [Fact]
        public void TheSpaceMansContactsTakeTheCardToTheStationAndMarkTheBlastScope()
        {
            Mission21 mission = Play<Mission21>(MissionName.Mission21);
            DragRigidbody2 spaceMan = Part<DragRigidbody2>(mission, "SpaceMan");
            // The window is hidden first so that the later check shows the station contact opened
            // it.
            spaceMan.SpaceWindow.SetActive(false);
            Wait(0.1f);
            // The card contact expects M17C4 to be held and selected; it should swap it for
            // M17Card, clear the selection, record the GetM17Card operation and hide the card.
            Give("M17C4");
            Bag.Btn_SelectItem("M17C4");
            spaceMan.SendMessage("OnTriggerEnter2D", Contact(mission, "Card"));
            Assert.True(Bag.ConatinsItem("M17Card"));
            Assert.False(Bag.IsSelect("M17C4"));
            Assert.True(GameDataManager.GetOperation("GetM17Card"));
            Assert.False(mission.transform.Find("Card").gameObject.activeSelf);
            // The station contact consumes M17Card.
            spaceMan.SendMessage("OnTriggerEnter2D", Contact(mission, "SpaceStation"));
            Assert.False(Bag.ConatinsItem("M17Card"));
            Assert.True(spaceMan.SpaceWindow.gameObject.activeSelf);
            // Entering and leaving this collider should switch mission.InScope on and then off.
            spaceMan.SendMessage("OnTriggerEnter2D", Contact(mission, "爆炸范围大圈"));
            Assert.True(mission.InScope);
            spaceMan.SendMessage("OnTriggerExit2D", Contact(mission, "爆炸范围大圈"));
            Assert.False(mission.InScope);
        }

        [Fact]
        public void AnyOtherContactBreaksTheSpaceSuit()
        {
            Mission21 mission = Play<Mission21>(MissionName.Mission21);
            DragRigidbody2 spaceMan = Part<DragRigidbody2>(mission, "SpaceMan");
            Wait(0.1f);
            // After 1.1 seconds the MovePanel contact should leave MoveBG at (640, 0) and switch
            // off the mask's raycast target.
            spaceMan.SendMessage("OnTriggerEnter2D", Contact(mission, "MovePanel"));
            Wait(1.1f);
            Assert.Equal(new Vector2(640, 0), spaceMan.MoveBG.anchoredPosition);
            Assert.False(spaceMan.Mask.raycastTarget);
            // A meteorite contact should end in failure 56 within 2.5 seconds and set the
            // CollectM28 collect data to "1".
            spaceMan.SendMessage("OnTriggerEnter2D", Contact(mission, "Meteorite"));
            Wait(2.5f);
            AssertResult("Fail 56 Mission21");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM28", "0"));
        }

        [Fact]
        public void TheCatRunsStopsAndMarksTime()
        {
            Cat cat = Play<Mission1>(MissionName.Mission1).Man;
            bool ran = false;
            // Runs towards x 100 over one second and stops at the halfway point. The callback must
            // not fire, the position must stay frozen, and x must lie strictly between 1 and 99,
            // so the cat stopped partway.
            cat.CatRun(new Vector2(100, 0), 1, () => ran = true);
            Wait(0.5f);
            cat.RunStop();
            Vector2 stopped = cat.m_RectTransform.anchoredPosition;
            Wait(1);
            Assert.False(ran);
            Assert.Equal(stopped, cat.m_RectTransform.anchoredPosition);
            Assert.InRange(stopped.x, 1f, 99f);

            bool marked = false;
            Image frames = cat.m_PlayFrame.GetComponent<Image>();
            // At 0.25 s the sprite must differ from the first frame, so the frames are playing. By
            // 0.55 s the 0.5 s callback has fired. 0.3 s later the sprite must be unchanged, so
            // the animation has stopped.
            cat.MarkTime(0.5f, () => marked = true);
            Wait(0.25f);
            Assert.NotEqual(cat.m_PlayFrame.m_Sprites[0], frames.sprite);
            Wait(0.3f);
            Assert.True(marked);
            Sprite last = frames.sprite;
            Wait(0.3f);
            Assert.Same(last, frames.sprite);
            cat.SetStand();
            Assert.Equal("CatM2_01_0023_猫", cat.m_Image.sprite.name);
        }

        [Fact]
        public void TheFrameRateLabelShowsSixtyFramesASecond()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            FrameRateManager counter = Part<FrameRateManager>(mission, "FrameRate");
            Wait(0.5f);
            // The label is a private field, so it is read through reflection. Both sides are
            // formatted with N2 under the same culture, so the decimal separator cannot break the
            // comparison.
            string label = (string)typeof(FrameRateManager).GetField("label", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(counter);
            Assert.Equal(60f.ToString("N2"), label);
        }
    }
}
