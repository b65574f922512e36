/*
 * Plays the twelfth mission: bone then mouse into the cracks before going succeeds, and going at
 * once fails.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission12Tests : GameTest
    {
        [Fact]
        public void BoneThenMouseInTheCracksThenGoSucceeds()
        {
            Mission12 mission = Play<Mission12>(MissionName.Mission12);
            // Both tests wait two seconds before their first tap.
            Wait(2);
            Give("M12Bone");
            Give("M12Mouse");
            Bag.Btn_SelectItem("M12Bone");
            mission.Btn_Cracks();
            Bag.Btn_SelectItem("M12Mouse");
            mission.Btn_Cracks();
            mission.Btn_Go();
            Wait(4);
            AssertResult("Succ Mission12");
        }

        [Fact]
        public void GoingPastTheDogFailsWithItsCollect()
        {
            Mission12 mission = Play<Mission12>(MissionName.Mission12);
            Wait(2);
            mission.Btn_Go();
            Wait(2);
            // Failure code 36 saves CollectM20.
            AssertResult("Fail 36 Mission12");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM20", "0"));
        }
    }
}
