/*
 * Plays Mission25 with M9Box and M9Contributes given up front by Start. Giving the suit, opening
 * the clasp once and then giving the box succeeds with a mission value of 3. Tapping the clasp
 * twice gives fail 1, and skipping the suit gives fail 2; both set CollectM2.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission25Tests : GameTest
    {
        private Mission25 Start()
        {
            Mission25 mission = Play<Mission25>(MissionName.Mission25);
            Give("M9Box");
            Give("M9Contributes");
            return mission;
        }

        /// <summary>
        /// Use only selects and taps the man; the items it selects come from Start.
        /// </summary>
        private static void Use(string item, Mission25 mission)
        {
            Bag.Btn_SelectItem(item);
            mission.Btn_Man();
        }

        [Fact]
        public void SuitThenOpenClaspThenBoxSucceeds()
        {
            Mission25 mission = Start();
            Use("M9Contributes", mission);
            mission.Btn_SafetyClasp();
            Use("M9Box", mission);
            Wait(7);
            AssertResult("Succ Mission25");
            Assert.Equal(3, GameDataManager.Mission);
        }

        [Fact]
        public void BoxWithTheClaspClosedFailsWithItsCollect()
        {
            Mission25 mission = Start();
            Use("M9Contributes", mission);
            mission.Btn_SafetyClasp();
            // The second tap undoes the first, so the box goes in with the clasp closed.
            mission.Btn_SafetyClasp();
            Use("M9Box", mission);
            Wait(3);
            AssertResult("Fail 1 Mission25");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM2", "0"));
        }

        [Fact]
        public void BoxWithoutTheSuitFailsAsTheManFalls()
        {
            Mission25 mission = Start();
            mission.Btn_SafetyClasp();
            Use("M9Box", mission);
            Wait(8);
            AssertResult("Fail 2 Mission25");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM2", "0"));
        }
    }
}
