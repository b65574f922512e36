/*
 * Checks the first mission's tutorial guide: four taps step through its texts, only the last tap
 * saves HasGuide, and a later run skips the guide.
 */
using Xunit;

namespace Takeout2.Tests
{
    public class GuideTests : GameTest
    {
        [Fact]
        public void FourTapsThroughTheFirstMissionsGuideSaveHasGuide()
        {
            Play<Mission1>(MissionName.Mission1);
            Guide guide = UIRoot.Instance.m_Guide;
            // Language keys of the four guide steps, the first key shown twice.
            string[] texts = { "180", "180", "181", "182" };
            for (int i = 0; i < 4; i++)
            {
                Assert.True(guide.gameObject.activeSelf);
                Assert.Equal(LanguageManager.Instance.GetText(texts[i]), guide.m_Text.text);
                Assert.False(GameDataManager.GetSetttingData("HasGuide", false));
                guide.Btn_Click();
            }
            Assert.False(guide.gameObject.activeSelf);
            Assert.True(GameDataManager.GetSetttingData("HasGuide", false));
            Assert.Contains("Guide: Guide04 click", Output);

            // Output still holds the first run's log, so a split into exactly two pieces means the
            // first step's line was logged once, in the first run only.
            Boot();
            Play<Mission1>(MissionName.Mission1);
            Assert.False(UIRoot.Instance.m_Guide.gameObject.activeSelf);
            Assert.Equal(2, Output.Split("Guide: Guide01 " + LanguageManager.Instance.GetText("180")).Length);
        }
    }
}
