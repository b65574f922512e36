/*
 * Drives the bag window through missions started from the menu, checking its item list, its single
 * selection and its paid skip offer. Items come either from a mission's own start or from Give,
 * and each check reads the bag through ConatinsItem, IsSelect and the log in Output. The skip
 * tests hang a LockBase and a ComponentSkip on a mission's Door child, then watch the bag's
 * SkipPanel and the saved gold. A skip id already paid for opens its lock again at no cost.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Takeout2.Tests
{
    public class BagTests : GameTest
    {
        /// <summary>
        /// True while the bag shows its skip offer, read from the SkipPanel child's own active
        /// flag.
        /// </summary>
        private static bool SkipShown => Bag.transform.Find("SkipPanel").gameObject.activeSelf;

        private static LockBase AddSkip(MissionBase mission, string skipId)
        {
            GameObject door = mission.transform.Find("Door").gameObject;
            // The door is off while the components are added, so m_SkipID is already set when
            // their enable callbacks run as the door comes back on.
            door.SetActive(false);
            LockBase lockBase = door.AddComponent<LockBase>();
            door.AddComponent<ComponentSkip>().m_SkipID = skipId;
            door.SetActive(true);
            // A tenth of a second gives the bag time to show the offer before callers assert on
            // it.
            Wait(0.1f);
            return lockBase;
        }

        [Fact]
        public void TheMissionsAppleIsGainedPickedAndUsed()
        {
            // Mission7 starts with M6Apple already in the bag; using it on the man drops the
            // selection but keeps the item.
            Mission7 mission = Play<Mission7>(MissionName.Mission7);
            Assert.True(Bag.ConatinsItem("M6Apple"));
            Bag.Btn_SelectItem("M6Apple");
            Assert.True(Bag.IsSelect("M6Apple"));
            mission.Btn_Man();
            Assert.False(Bag.IsSelect("M6Apple"));
            Assert.True(Bag.ConatinsItem("M6Apple"));
            Assert.Contains("Bag: use M6Apple", Output);
        }

        [Fact]
        public void SelectionTogglesSwitchesAndClearsWhenItemsGo()
        {
            Play<Mission25>(MissionName.Mission25);
            Give("M9Box");
            Give("M9Box");
            Give("M9Contributes");
            // Giving the same item twice logs a single gain, so the bag holds no duplicate.
            Assert.Single(Regex.Matches(Output, "Bag: get M9Box"));
            // M9Hummer is not in the bag yet, so selecting it selects nothing; tapping a selected
            // item again deselects it, and tapping another item moves the selection.
            Bag.Btn_SelectItem("M9Hummer");
            Assert.False(Bag.IsSelect("M9Hummer"));
            Bag.Btn_SelectItem("M9Box");
            Bag.Btn_SelectItem("M9Box");
            Assert.False(Bag.IsSelect("M9Box"));
            Bag.Btn_SelectItem("M9Box");
            Bag.Btn_SelectItem("M9Contributes");
            Assert.False(Bag.IsSelect("M9Box"));
            Assert.True(Bag.IsSelect("M9Contributes"));
            // Deleting the selected item, adding another through PopAddItem and using the item
            // with UseItem(true) each drop the selection; the last also removes the item.
            Bag.DeleteItem("M9Contributes");
            Assert.False(Bag.IsSelect("M9Contributes"));
            Assert.False(Bag.ConatinsItem("M9Contributes"));
            Bag.Btn_SelectItem("M9Box");
            Bag.PopAddItem("M9Hummer", true, true);
            Assert.False(Bag.IsSelect("M9Box"));
            Assert.True(Bag.ConatinsItem("M9Hummer"));
            Bag.Btn_SelectItem("M9Box");
            Bag.UseItem(true);
            Assert.False(Bag.ConatinsItem("M9Box"));

            // A new run of the mission does not keep the hammer added above.
            Play<Mission25>(MissionName.Mission25);
            Assert.False(Bag.ConatinsItem("M9Hummer"));
        }

        [Fact]
        public void SkipSpendsGoldOnceThenOpensTheLockFree()
        {
            // With 15 gold the offer names a price of 10, so paying leaves 5 and the gold label
            // shows it.
            GameDataManager.Gold = 15;
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            LockBase lockBase = AddSkip(mission, "SkipM3");
            Assert.True(SkipShown);
            Assert.Equal(string.Format(LanguageManager.Instance.GetText("UI_SkipOffer"), 10), Bag.transform.Find("SkipPanel").GetComponent<Text>().text);
            Bag.Btn_Skip();
            Assert.True(lockBase.m_LockOpend);
            Assert.False(SkipShown);
            Assert.Equal(5, GameDataManager.Gold);
            Assert.Equal("5", Bag.m_GoldText.text);

            // Same skip id on a fresh run: the lock opens and gold stays at 5, so a skip is paid
            // for once.
            mission = Play<Mission25>(MissionName.Mission25);
            lockBase = AddSkip(mission, "SkipM3");
            Bag.Btn_Skip();
            Assert.True(lockBase.m_LockOpend);
            Assert.Equal(5, GameDataManager.Gold);
        }

        [Fact]
        public void TheSkipOfferGoesWhenTheLockOpensOrItsObjectHides()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            LockBase lockBase = AddSkip(mission, "SkipM3");
            // Opening the lock by play withdraws the offer and switches off its ComponentSkip; the
            // wait lets that take effect.
            lockBase.LockOpen();
            Wait(0.1f);
            Assert.False(SkipShown);
            Assert.False(lockBase.GetComponent<ComponentSkip>().enabled);

            // A new skip id brings a fresh offer; hiding its door withdraws it, and Btn_Skip then
            // leaves the lock shut.
            lockBase = AddSkip(Play<Mission25>(MissionName.Mission25), "SkipM3b");
            lockBase.gameObject.SetActive(false);
            Assert.False(SkipShown);
            Bag.Btn_Skip();
            Assert.False(lockBase.m_LockOpend);
        }
    }
}
