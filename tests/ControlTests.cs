/*
 * Drives a tracked haitun through remote keys, on-screen buttons, idle timers and quit, pause and
 * resume, checking printed sound lines and the model's yaw.
 */
using cc.selvirel.rtv.u3d;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlTests : SceneTest
{
    [Fact]
    public void RemoteKeysReplayTurnAndPage()
    {
        U3DBridge.Track("2210000000001_1");
        Run(7f);
        U3DBridge.Key("23");
        // Key 23 adds a second Cn_haitun play to the one from the first seven seconds.
        Assert.Equal(2, Count("[sound] play Cn_haitun"));
        U3DBridge.Key("21");
        Run(0.1f);
        float turnedLeft = Model().localEulerAngles.y;
        Assert.True(turnedLeft > 200.5f);
        U3DBridge.Key("22");
        Run(0.1f);
        Assert.True(Model().localEulerAngles.y < turnedLeft);
        // With the picture card open, key 22 turns a page instead of the model.
        U3DBridge.Track("2200000000001_1001");
        Run(0.5f);
        U3DBridge.Key("22");
        Assert.Equal(1, Count("[sound] play nextPage"));
    }

    [Fact]
    public void ButtonsTurnWhileHeldPageOnReleaseAndReplay()
    {
        U3DBridge.Track("2210000000001_1");
        Run(7f);
        Program.Run("down Btns/Left");
        Run(1f);
        Program.Run("up Btns/Left");
        Run(0.5f);
        // Holding Left for one second, then settling for half a second, turns yaw from 200 to 245.
        Assert.Equal(245f, Model().localEulerAngles.y, 0);
        Program.Run("up Btns/OK");
        Assert.Equal(2, Count("[sound] play Cn_haitun"));
        U3DBridge.Track("2200000000001_1001");
        Run(0.5f);
        Program.Run("down Btns/Right");
        Run(0.5f);
        // Paging waits for the button to be released; pressing alone plays nothing.
        Assert.Equal(0, Count("[sound] play nextPage"));
        Program.Run("up Btns/Right");
        Assert.Equal(1, Count("[sound] play nextPage"));
    }

    [Fact]
    public void IdleAnimalPlaysAnActionAndSpokenHintsRepeat()
    {
        U3DBridge.Track("2210000000001_1");
        Run(11.5f);
        // The idle action first plays between 11.5 and 12.5 seconds after tracking.
        Assert.Equal(0, Count("播放动画action"));
        Run(1f);
        Assert.Equal(1, Count("播放动画action"));
        Run(10f);
        int hints = Count("[sound] play guide2") + Count("[sound] play guide3");
        Assert.Equal(1, hints);
        Run(16f);
        // One spoken hint by 22.5 seconds and a second by 38.5, whichever of guide2 or guide3 is
        // chosen.
        Assert.Equal(2, Count("[sound] play guide2") + Count("[sound] play guide3"));
    }

    [Fact]
    public void QuitAndPauseDropTheAnimalAndResumeRestartsTheEngine()
    {
        U3DBridge.Track("2210000000001_1");
        Run(2.5f);
        Program.Run("send GameManager Quit");
        Run(0.1f);
        Assert.Null(Model());
        Assert.False(Find("ModelPanel").activeSelf);
        Assert.Equal("bg", Find("BG").GetComponent<RawImage>().texture.name);
        Assert.True(Printed("[sound] stop C_haitun"));
        // Quit stops the animal's sound but leaves background sound running.
        Assert.DoesNotContain("[sound] stop bgsound", Output.ToString());
        Program.Run("pause");
        Assert.True(Engine.IsPaused);
        Program.Run("resume");
        Run(0.5f);
        // Resume lifts the pause only after more than half a second, and by 1.1 seconds.
        Assert.True(Engine.IsPaused);
        Run(0.6f);
        Assert.False(Engine.IsPaused);
        U3DBridge.Track("2210000000001_1");
        Run(0.2f);
        Assert.Equal("haitun(Clone)", Model().name);
        // A second OceanAnimShow means the animal is shown afresh after resume.
        Assert.Equal(2, Count("[sound] play OceanAnimShow"));
    }
}
