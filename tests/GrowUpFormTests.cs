/*
 * Opens the GrowUpFormPanel by tracking two card ids, presses key "22" four times, and expects
 * stage 4's bg marker still active after paging past the end.
 */
using cc.selvirel.rtv.u3d;
using UnityEngine;
using Xunit;

public class GrowUpFormTests : SceneTest
{
    [Fact]
    public void PagingPastTheLastStageKeepsItsMarkerLit()
    {
        U3DBridge.Track("2210000000001_4");
        Run(1f);
        U3DBridge.Track("2200000000001_1003");
        Run(0.5f);
        Assert.True(Find("ModelPanel/GrowUpFormPanel").activeSelf);
        for (int i = 0; i < 4; i++)
        {
            U3DBridge.Key("22");
        }
        Assert.True(Find("ModelPanel/GrowUpFormPanel/Window/TypeOne/4/bg").activeSelf);
    }
}
