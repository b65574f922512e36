/*
 * Plays Mission7. The rod goes on the man, then firefly move 0, then the lantern. M6Lantern goes
 * to firefly moves 3 and 4, and M6Apple to move 3, which leads to success; a wait follows each
 * stage. Tapping the lantern first, while the tree is awake, gives fail 9 and CollectM18.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission7Tests : GameTest
    {
        [Fact]
        public void FirefliesInTheLanternThenTheAppleSucceeds()
        {
            Mission7 mission = Play<Mission7>(MissionName.Mission7);
            Give("M6Rod");
            Bag.Btn_SelectItem("M6Rod");
            mission.Btn_Man();
            Wait(1);
            mission.Btn_FireFliesMove(0);
            Wait(1);
            mission.Btn_Lantern();
            Bag.Btn_SelectItem("M6Lantern");
            mission.Btn_FireFliesMove(3);
            mission.Btn_FireFliesMove(4);
            Wait(1);
            Bag.Btn_SelectItem("M6Apple");
            mission.Btn_FireFliesMove(3);
            Wait(3);
            AssertResult("Succ Mission7");
        }

        [Fact]
        public void LanternTakenWhileTheTreeIsAwakeFailsWithItsCollect()
        {
            Mission7 mission = Play<Mission7>(MissionName.Mission7);
            mission.Btn_Lantern();
            Wait(2);
            AssertResult("Fail 9 Mission7");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM18", "0"));
        }
    }
}
