/*
 * Plays Mission21 with a DragRigidbody2 suit loaded from the missions asset bundle, faking its
 * trigger contacts by message. In the success test the suit touches M17C4 and the C4 is installed.
 * The suit then leaves the outer named area and touches the named gloves object, which ends in
 * success with M17InfiniteGlovesNoGem in the bag. Installing C4 without leaving gives fail 56 and
 * CollectM28.
 */
using UnityEngine;
using Xunit;

namespace Takeout2.Tests
{
    public class Mission21Tests : GameTest
    {
        [Fact]
        public void C4BlastFromOutsideThenTheGlovesSucceed()
        {
            Mission21 mission = Play<Mission21>(MissionName.Mission21);
            DragRigidbody2 suit = SpaceSuit(mission);
            // This test never gives M17C4; the selection that follows relies on this contact.
            Contact(suit, "M17C4", "OnTriggerEnter2D");
            Bag.Btn_SelectItem("M17C4");
            mission.InstallC4();
            Contact(suit, "爆炸范围大圈", "OnTriggerExit2D");
            Wait(3.5f);
            Contact(suit, "无限手套", "OnTriggerEnter2D");
            Wait(1.5f);
            AssertResult("Succ Mission21");
            Assert.True(Bag.ConatinsItem("M17InfiniteGlovesNoGem"));
            Assert.Equal(29, GameDataManager.Mission);
        }

        [Fact]
        public void C4BlastInsideTheScopeFailsWithItsCollect()
        {
            Mission21 mission = Play<Mission21>(MissionName.Mission21);
            Give("M17C4");
            Bag.Btn_SelectItem("M17C4");
            mission.InstallC4();
            Wait(4.5f);
            AssertResult("Fail 56 Mission21");
            Assert.Equal("1", GameDataManager.GetCollectData("CollectM28", "0"));
        }

        // The space suit the player drags, as the mission's scene holds it.
        private static DragRigidbody2 SpaceSuit(Mission21 mission)
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.missions, "DragRigidbody2");
            DragRigidbody2 suit = Object.Instantiate(prefab, mission.transform).GetComponent<DragRigidbody2>();
            suit.Miss = mission;
            Wait(0.1f);
            return suit;
        }

        private static void Contact(DragRigidbody2 suit, string name, string message)
        {
            // SendMessage calls the named method on each script of the suit. It passes a
            // Collider2D on a new object with the given name, so a handler that reads the other
            // object's name sees that name.
            suit.gameObject.SendMessage(message, new GameObject(name).AddComponent<Collider2D>());
        }
    }
}
