/*
 * Checks an animal model's turning, and that destroying a model with an action pending throws
 * nothing.
 */
using cc.selvirel.rtv.u3d;
using UnityEngine;
using Xunit;

public class AnimalModelTests : SceneTest
{
    [Fact]
    public void TurnsTheShorterWayToATargetBehindIt()
    {
        U3DBridge.Track("2210000000001_1");
        Run(0.2f);
        Transform model = Model();
        Assert.Equal(200f, model.localEulerAngles.y, 2);
        // From yaw 200, going up to 10 spans 170 degrees against 190 going down, so a second later
        // yaw sits between 210 and 230.
        model.GetComponent<AnimalModel>().RotateAnimal(new Vector3(0, 10, 0));
        Run(1f);
        Assert.InRange(model.localEulerAngles.y, 210f, 230f);
    }

    [Fact]
    public void RunTimerOfADestroyedModelDoesNothing()
    {
        U3DBridge.Track("2210000000001_2");
        Run(1.5f);
        AnimalModel laohu = Model().GetComponent<AnimalModel>();
        laohu.PlayAnim("action", null);
        Object.Destroy(laohu.gameObject);
        Run(5f);
        Assert.DoesNotContain("Exception", Output.ToString());
    }
}
