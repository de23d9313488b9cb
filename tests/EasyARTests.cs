using System.Linq;
using EasyAR;
using UnityEngine;
using Xunit;

public class EasyARTests : SceneTest
{
    private static EasyImageTarget[] Targets()
    {
        return GameObject.Find("Target").GetComponentsInChildren<EasyImageTarget>();
    }

    [Fact]
    public void LoadsAreCountedAndTrackingStartsWithTheLastWhenAskedFirst()
    {
        EasyARManager manager = EasyARManager.Instance;
        ImageTrackerBehaviour tracker = Object.FindObjectOfType<ImageTrackerBehaviour>();
        manager.StartTrack();
        EasyImageTarget[] targets = Targets();
        foreach (EasyImageTarget target in targets.Skip(1))
        {
            target.RaiseTargetLoad(true);
        }
        Assert.Equal(targets.Length - 1, manager.CurNum);
        Assert.False(manager.IsLoaded);
        Assert.False(tracker.IsTracking);
        targets[0].RaiseTargetLoad(true);
        Assert.True(manager.IsLoaded);
        Assert.True(tracker.IsTracking);
    }

    [Fact]
    public void LoadingCompletesWhenOneEntryHasNoImage()
    {
        GameObject.Find("EasyAR").GetComponent<InitEasyAR>().BuildEasyAR("{\"images\":[{\"image\":\"pic/missing.jpg\",\"name\":\"missing\"}]}", true);
        Run(0.1f);
        foreach (EasyImageTarget target in Targets())
        {
            target.RaiseTargetLoad(true);
        }
        Assert.True(EasyARManager.Instance.IsLoaded);
    }
}
