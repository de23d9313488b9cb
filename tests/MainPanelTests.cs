/*
 * Tracks an animal card and checks when the feature-card guide appears after the narration, that
 * using a feature card keeps it away, and that onDestroy releases the background music bundle.
 */
using cc.selvirel.rtv.u3d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainPanelTests : SceneTest
{
    [Fact]
    public void FeatureCardGuideShowsTenSecondsAfterTheNarrationOfAnAnimalLeftAlone()
    {
        U3DBridge.Track("2210000000001_1");
        Run(7f);
        Assert.True(Printed("介绍完毕！"));
        Assert.False(Find("GuidPanel").activeSelf);
        // The guide must appear between 7 s and 17 s after tracking, and must close again within
        // the next 15 s.
        Run(10f);
        Assert.True(Find("GuidPanel").activeSelf);
        Assert.Contains("功能卡片", Find("GuidPanel/Guid/BG/Text").GetComponent<Text>().text);
        Assert.True(Printed("介绍完毕！", "[sound] play funcCards"));
        Run(15f);
        Assert.False(Find("GuidPanel").activeSelf);
    }

    [Fact]
    public void NoGuideWhenAFeatureCardWasUsed()
    {
        U3DBridge.Track("2210000000001_1");
        Run(2f);
        U3DBridge.Track("2200000000001_1001");
        Run(16f);
        Assert.False(Printed("[sound] play funcCards"));
    }

    [Fact]
    public void OnDestroyReleasesTheMusicBundle()
    {
        // onDestroy is given a ModelPanel/Menu holding one child before it runs.
        Transform menu = new GameObject("Menu").transform;
        menu.SetParent(Find("ModelPanel").transform, false);
        new GameObject("item").transform.SetParent(menu, false);
        GameObject.Find("MainPanel").GetComponent<MainPanel>().onDestroy();
        Assert.True(Printed("释放assetbundle:2200000000000/audio/bg/bgsound.assetbundle"));
    }
}
