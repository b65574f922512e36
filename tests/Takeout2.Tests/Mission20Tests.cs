/*
 * Plays Mission20 through its buttons. Building the rockets from the shelf, left and right parts
 * and then giving M4Takeout to the man succeeds with a saved mission value of 27. Stepping right
 * three times and digging the mountain five times with M17Shovel gives fail 51 and CollectM26.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class Mission20Tests : GameTest
    {
        [Fact]
        public void RocketBuiltThenTakeoutToTheManSucceeds()
        {
            Mission20 mission = Play<Mission20>(MissionName.Mission20);
            // Each part is given, selected and used on the rockets in turn, with no wait between
            // the parts.
            foreach (string item in new[] { "M17RocketsShelf", "M17RocketsLeft", "M17RocketsRight" })
            {
                Give(item);
                Bag.Btn_SelectItem(item);
                mission.Btn_Rockets();
            }
            Bag.Btn_SelectItem("M4Takeout");
            mission.Btn_Man();
            Wait(3.5f);
            AssertResult("Succ Mission20");
            Assert.Equal(27, GameDataManager.Mission);
        }

        [Fact]
        public void DiggingTheMountainFiveTimesFailsWithItsCollect()
        {
            Mission20 mission = Play<Mission20>(MissionName.Mission20);
            for (int i = 0; i < 3; i++)
            {
                mission.Btn_Right();
                Wait(1.1f);
            }
            Give("M17Shovel");
            // The shovel is given once but selected again before every dig.
            for (int i = 0; i < 5; i++)
            {
                Bag.Btn_SelectItem("M17Shovel");
                mission.Btn_Mountain();
                Wait(1.1f);
            }
            Wait(1.5f);
            AssertResult("Fail 51 Mission20");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM26", "0"));
        }
    }
}
