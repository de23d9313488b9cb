/*
 * Checks the two singleton bases and two small scene scripts, resetting Host before and after each
 * test.
 */
using System;
using UnityEngine;
using Xunit;

public class SceneScriptTests : IDisposable
{
    public class Keeper : UnityNormalSingleton<Keeper>
    {
    }

    public class Plain : Singleton<Plain>
    {
    }

    public SceneScriptTests()
    {
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    [Fact]
    public void UnityNormalSingletonFindsTheSceneInstanceOrMakesOne()
    {
        // A component already in the scene is returned by Instance. After Host.Reset a new one is
        // made and named with typeof(Keeper).ToString(), which for this nested class is
        // "SceneScriptTests+Keeper".
        Keeper placed = new GameObject("placed").AddComponent<Keeper>();
        Assert.Same(placed, Keeper.Instance);
        Host.Reset();
        Keeper made = Keeper.Instance;
        Assert.NotSame(placed, made);
        Assert.Equal(typeof(Keeper).ToString(), made.name);
    }

    [Fact]
    public void SingletonMakesOneInstance()
    {
        Assert.NotNull(Plain.Instance);
        Assert.Same(Plain.Instance, Plain.Instance);
    }

    [Fact]
    public void MYTestSwaysBetweenZeroAndTwentyDegrees()
    {
        Transform sway = new GameObject("sway").AddComponent<MYTest>().transform;
        float highest = 0;
        // 120 frames of 0.05 s cover 6 s; the z angle must stay within 0 to 20, reach 20 at its
        // peak and end near 10.
        for (int frame = 0; frame < 120; frame++)
        {
            Host.Frame(0.05f);
            Assert.InRange(sway.localEulerAngles.z, 0f, 20f);
            highest = Math.Max(highest, sway.localEulerAngles.z);
        }
        Assert.Equal(20f, highest, 1);
        Assert.Equal(10f, sway.localEulerAngles.z, 1);
    }

    [Fact]
    public void NewBehaviourScriptShowsTheCameraOnItsRenderer()
    {
        GameObject screen = new GameObject("screen");
        Renderer renderer = screen.AddComponent<Renderer>();
        screen.AddComponent<NewBehaviourScript>();
        // One frame is enough for the script to put a playing WebCamTexture on the renderer's
        // material.
        Host.Frame(0.05f);
        WebCamTexture texture = Assert.IsType<WebCamTexture>(renderer.material.mainTexture);
        Assert.True(texture.isPlaying);
    }
}
