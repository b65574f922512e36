using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Takeout2.Tests
{
    public class OperationAnimaionTests : GameTest
    {
        private Mission25 m_Mission;
        private OperationAnimaion m_Box;

        // A box in the scene: M9Box opens it, it moves the man, fades the smoke, shows a panel and hands over the suit.
        public OperationAnimaionTests()
        {
            m_Mission = Play<Mission25>(MissionName.Mission25);
            m_Box = m_Mission.transform.Find("Box").gameObject.AddComponent<OperationAnimaion>();
            m_Box.m_AnimInfos = new[]
            {
                new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = m_Mission.ManStand.rectTransform, m_Value = new Vector3(100, 50, 0) },
                new AnimationInfo { m_AnimType = AnimType.Fade, m_Image = m_Mission.Smoke, m_Delay = 0.5f },
            };
            m_Box.m_NeedSelectItemName = "M9Box";
            m_Box.m_GetItemNames = new[] { "M9Contributes" };
            m_Box.m_DeleteItemNames = new[] { "M9Box" };
            m_Box.m_OperationName = "OpenBox";
            m_Box.m_FailedTopTextId = "181";
            m_Box.m_CanvasGroupShow = new[] { m_Box.m_CanvasGroupShow[0] };
            m_Box.m_CanvasGroupShow[0].alpha = 0;
            m_Box.m_CanvasGroupShow[0].gameObject.SetActive(false);
            m_Box.m_CanvasGroupHide = new CanvasGroup[0];
            Wait(0.1f);
        }

        [Fact]
        public void TappingWithTheBoxPlaysItsTweensAndSwapsTheItems()
        {
            Give("M9Box");
            Bag.Btn_SelectItem("M9Box");
            m_Box.OnPointerClick(new PointerEventData(null));
            Assert.True(GameDataManager.GetOperation("OpenBox"));
            Assert.False(Bag.ConatinsItem("M9Box"));
            Assert.True(Bag.ConatinsItem("M9Contributes"));
            Wait(3);
            Assert.Equal(new Vector2(100, 50), m_Mission.ManStand.rectTransform.anchoredPosition);
            Assert.Equal(0f, m_Mission.Smoke.color.a);
            Assert.True(m_Box.m_CanvasGroupShow[0].gameObject.activeSelf);
            Assert.Equal(1f, m_Box.m_CanvasGroupShow[0].alpha);
            Assert.DoesNotContain("Exception", Output);
        }

        [Fact]
        public void TappingWithoutTheBoxOnlyShowsTheTopText()
        {
            Give("M9Box");
            m_Box.OnPointerClick(new PointerEventData(null));
            Text top = UIRoot.Instance.m_TopText;
            Assert.True(top.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("181"), top.text);
            Wait(2.5f);
            Assert.False(top.gameObject.activeSelf);
            Assert.False(GameDataManager.GetOperation("OpenBox"));
            Assert.True(Bag.ConatinsItem("M9Box"));
            Assert.Equal(Vector2.zero, m_Mission.ManStand.rectTransform.anchoredPosition);
        }
    }
}
