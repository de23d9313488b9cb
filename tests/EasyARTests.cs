/*
 * Exercises EasyARManager against the scene's EasyAR objects: target load counting, rebuilding
 * targets from JSON, camera switching, world-center codes, multi-target limits and found and lost
 * events reaching the game. Loads, finds and losses are raised by hand on the target components.
 */
using System.Linq;
using EasyAR;
using UnityEngine;
using Xunit;

public class EasyARTests : SceneTest
{
    private static EasyImageTarget[] Targets()
    {
        // Every image target is a child of the object named Target, so this lists the current set,
        // including after a rebuild.
        return GameObject.Find("Target").GetComponentsInChildren<EasyImageTarget>();
    }

    [Fact]
    public void LoadsAreCountedAndTrackingStartsWithTheLastWhenAskedFirst()
    {
        EasyARManager manager = EasyARManager.Instance;
        ImageTrackerBehaviour tracker = Object.FindObjectOfType<ImageTrackerBehaviour>();
        // StartTrack is asked before any load, so tracking has to wait until loading finishes.
        manager.StartTrack();
        EasyImageTarget[] targets = Targets();
        foreach (EasyImageTarget target in targets.Skip(1))
        {
            target.RaiseTargetLoad(true);
        }
        Assert.Equal(targets.Length - 1, manager.CurNum);
        // With one target still unloaded the count is one short of the total and nothing tracks
        // yet.
        Assert.False(manager.IsLoaded);
        Assert.False(tracker.IsTracking);
        targets[0].RaiseTargetLoad(true);
        Assert.True(manager.IsLoaded);
        Assert.True(tracker.IsTracking);
    }

    [Fact]
    public void RebuildKeepsOnlyTheNewTargetsAndCompletesWhenOneHasNoImage()
    {
        // Two images are listed but only the haitun picture exists, so the rebuild keeps a single
        // target and counts a total of one.
        GameObject.Find("EasyAR").GetComponent<InitEasyAR>().BuildEasyAR("{\"images\":[{\"image\":\"pic/haitun.jpg\",\"name\":\"haitun\"},{\"image\":\"pic/missing.jpg\",\"name\":\"missing\"}]}", true);
        Run(0.1f);
        Assert.Equal(1, EasyARManager.Instance.TotalNum);
        Assert.Single(Targets());
        foreach (EasyImageTarget target in Targets())
        {
            target.RaiseTargetLoad(true);
        }
        Assert.True(EasyARManager.Instance.IsLoaded);
    }

    [Fact]
    public void SwitchingToTheFrontCameraReopensItWithAndroidRotation()
    {
        EasyARManager manager = EasyARManager.Instance;
        // The front camera is reopened with a 180-degree rotation offset; switching back restores
        // the default device and zero offset.
        manager.SwichCamera(true);
        Assert.Equal(CameraDeviceBaseBehaviour.DeviceType.Front, manager.CaDevice.CameraDeviceType);
        Assert.Equal(Engine.RotationOffsetMode.Config180, Engine.RotationOffset);
        Assert.True(manager.CaDevice.IsOpened);
        manager.SwichCamera(false);
        Assert.Equal(CameraDeviceBaseBehaviour.DeviceType.Default, manager.CaDevice.CameraDeviceType);
        Assert.Equal(Engine.RotationOffsetMode.Config0, Engine.RotationOffset);
    }

    [Fact]
    public void WorldCenterFollowsItsCodeAndOtherCodesLeaveIt()
    {
        EasyARManager manager = EasyARManager.Instance;
        manager.SetWorldCenter(1);
        Assert.Equal(ARCameraBaseBehaviour.CenterMode.Camera, manager.Augmenter.WorldCenter);
        // Code 5 matches no mode, so the Camera mode set by code 1 stays.
        manager.SetWorldCenter(5);
        Assert.Equal(ARCameraBaseBehaviour.CenterMode.Camera, manager.Augmenter.WorldCenter);
        manager.SetWorldCenter(2);
        Assert.Equal(ARCameraBaseBehaviour.CenterMode.SpecificTarget, manager.Augmenter.WorldCenter);
        manager.SetWorldCenter(0);
        Assert.Equal(ARCameraBaseBehaviour.CenterMode.FirstTarget, manager.Augmenter.WorldCenter);
    }

    [Fact]
    public void MultiTargetActsOnlyOnceATrackerHasLoaded()
    {
        ImageTrackerBehaviour tracker = Object.FindObjectOfType<ImageTrackerBehaviour>();
        EasyARManager.Instance.SetMultiTarget(3);
        // Before any target has loaded the request is ignored and the tracker keeps one
        // simultaneous target.
        Assert.Equal(1, tracker.SimultaneousNum);
        Targets()[0].RaiseTargetLoad(true);
        EasyARManager.Instance.SetMultiTarget(3);
        Assert.Equal(3, tracker.SimultaneousNum);
    }

    [Fact]
    public void FoundAndLostFromTheSdkReachTheGame()
    {
        EasyImageTarget target = Targets().First(t => t.name == "haitun");
        target.RaiseTargetFound();
        // Found creates the haitun model, and the following Lost must not throw.
        Assert.Equal("haitun(Clone)", Model().name);
        target.RaiseTargetLost();
        Assert.True(Printed("Found: haitun", "Lost: haitun"));
        Assert.DoesNotContain("Exception", Output.ToString());
    }
}
