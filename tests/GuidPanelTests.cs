/*
 * Drives GuidPanel through Init for each guide type, checking text, slide-in position, sound lines
 * and self-timed close, then Over, the once-only button hint and the idle reminder's left card.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuidPanelTests : SceneTest
{
    private GuidPanel Show(GuidType type)
    {
        Find("GuidPanel").SetActive(true);
        GuidPanel panel = Find("GuidPanel").GetComponent<GuidPanel>();
        panel.Init(type);
        return panel;
    }

    [Theory]
    [InlineData(GuidType.BtnOnClick, "可再次了解小动物", null, 5f)]
    [InlineData(GuidType.FuncCards, "放上功能卡片", "funcCards", 13f)]
    [InlineData(GuidType.ClearOtherCards, "移出多余的卡片", "clearOtherCards", 13f)]
    [InlineData(GuidType.NoneCard, "很长时间没有操作", null, 16f)]
    public void EachGuideSlidesUpWithItsTextAndLeavesByItself(GuidType type, string text, string clip, float closesAfter)
    {
        Show(type);
        Run(2.5f);
        Assert.Contains(text, Find("GuidPanel/Guid/BG/Text").GetComponent<Text>().text);
        Assert.Equal(0f, ((RectTransform)Find("GuidPanel/Guid").transform).anchoredPosition.y, 1);
        // The count covers everything printed since scene setup, so one play line is expected even
        // for guides with no voice clip, and two when a clip plays.
        Assert.Equal(clip == null ? 1 : 2, Count("[sound] play "));
        Assert.True(clip == null || Printed("[sound] play " + clip));
        // With 2.5 s already run, the panel must still be up at closesAfter - 0.5 s and gone by
        // closesAfter + 1.5 s; for FuncCards that is up at 12.5 s and gone by 14.5 s.
        Run(closesAfter - 3f);
        Assert.True(Find("GuidPanel").activeSelf);
        Run(2f);
        Assert.False(Find("GuidPanel").activeSelf);
    }

    [Fact]
    public void OverStopsTheVoiceTipAndTheButtonHintShowsOnlyOnce()
    {
        Show(GuidType.FuncCards).Over();
        Assert.True(Printed("[sound] stop funcCards"));
        Run(1.2f);
        Assert.False(Find("GuidPanel").activeSelf);
        Show(GuidType.BtnOnClick);
        Run(4f);
        // Show sets the panel active before Init, so finding it inactive means the repeated button
        // hint was turned down.
        Show(GuidType.BtnOnClick);
        Assert.False(Find("GuidPanel").activeSelf);
    }

    [Fact]
    public void IdleReminderShowsTheLeftCardThatAHintFadedOut()
    {
        Show(GuidType.FuncCards);
        Run(2.5f);
        Find("GuidPanel").SetActive(false);
        Show(GuidType.NoneCard);
        Run(1.5f);
        Image left = Find("GuidPanel/Guid/Left").GetComponent<Image>();
        Assert.True(left.gameObject.activeSelf);
        Assert.Equal(1f, left.color.a);
    }
}
