/*
 * Tracks an animal card from book 2210000000001 and then a feature card from book 2200000000001,
 * checking food, picture, size and growth cards through printed lines, model children and UI
 * state. As used here, feature cards 1 to 3 are foods, 1001 pictures, 1002 size and 1003 growth.
 */
using System.Linq;
using cc.selvirel.rtv.u3d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeatureCardTests : SceneTest
{
    [Fact]
    public void FoodCardIsPlacedOnTheAnimalThenEatenOrRefused()
    {
        U3DBridge.Track("2210000000001_1");
        Run(7f);
        U3DBridge.Track("2200000000001_1");
        Run(0.1f);
        // The food is parented under the animal's body before any eating happens.
        Assert.Equal("yu(Clone)", Model().Find("body").GetChild(0).name);
        Run(3f);
        Assert.True(Printed("[sound] play yu", "播放动画eat", "释放assetbundle:2200000000001/models/foods/yu.assetbundle"));
        // After eating, the food model is removed from the body and its bundle released.
        Assert.Equal(0, Model().Find("body").childCount);
        U3DBridge.Track("2200000000001_2");
        Run(3f);
        Assert.True(Printed("[sound] play rou", "播放动画noteat", "[sound] play idlike"));
    }

    [Fact]
    public void BirdCarriesTheFoodOffToItsFoodTarget()
    {
        U3DBridge.Track("2210000000001_3");
        Run(1f);
        U3DBridge.Track("2200000000001_3");
        // Animal card 3 with food card 3 leaves the laoshu model under the animal's FoodTarget
        // after 3.3 seconds.
        Run(3.3f);
        Assert.Equal("laoshu(Clone)", Model().GetComponentInChildren<FoodTarget>().transform.GetChild(0).name);
    }

    [Fact]
    public void FromTheFourthRefusalAFoodItEatsFadesInThenOut()
    {
        U3DBridge.Track("2210000000001_1");
        Run(7f);
        Image food = Find("ModelPanel/food").GetComponent<Image>();
        foreach (string id in new[] { "2", "3", "2" })
        {
            U3DBridge.Track("2200000000001_" + id);
            Run(2.6f);
        }
        // Three refusals show no food hint yet.
        Assert.Null(food.sprite);
        U3DBridge.Track("2200000000001_3");
        Run(2.6f);
        // On the fourth refusal the panel shows sprite 1, a food this animal eats, partway through
        // a fade in; six seconds later alpha is back to 0.
        Assert.Equal("1", food.sprite.name);
        Assert.InRange(food.color.a, 0.1f, 0.9f);
        Run(6f);
        Assert.Equal(0f, food.color.a);
    }

    [Fact]
    public void FoodCardWithoutFeedingIsRefused()
    {
        // A food card with no animal, then food on animal 4, which has no feeding, each give
        // cardFail and no food is created.
        U3DBridge.Track("2200000000001_1");
        U3DBridge.Track("2210000000001_4");
        Run(1f);
        U3DBridge.Track("2200000000001_1");
        Run(1f);
        Assert.Equal(2, Count("[sound] play cardFail"));
        Assert.DoesNotContain("实例食物", Output.ToString());
    }

    [Fact]
    public void PictureCardOpensTheGalleryPagesOnAndCloses()
    {
        U3DBridge.Track("2210000000001_1");
        Run(1f);
        U3DBridge.Track("2200000000001_1001");
        Run(0.5f);
        GameObject gallery = Find("ModelPanel/TextureInfoPanel");
        Assert.True(gallery.activeSelf);
        // The gallery holds the animal's three pictures, numbered 00 to 02.
        Assert.Equal(new[] { "haitun00", "haitun01", "haitun02" }, gallery.GetComponentsInChildren<RawImage>().Select(p => p.texture.name));
        Run(8f);
        // Pages turn near 8.5 and 14.5 seconds after opening, and the gallery is closed by 21.
        Assert.Equal(1, Count("[sound] play nextPage"));
        Run(6f);
        Assert.Equal(2, Count("[sound] play nextPage"));
        Run(6.5f);
        Assert.False(gallery.activeSelf);
    }

    [Fact]
    public void SizeCardBringsTheDiverThenTurnsBackAndHidesIt()
    {
        U3DBridge.Track("2210000000001_1");
        Run(7f);
        U3DBridge.Track("2200000000001_1002");
        Run(6f);
        Transform diver = GameObject.Find("Model").transform.Find("men(Clone)");
        // The diver stands at x 0 while the animal faces 270; fifteen seconds on the diver is
        // hidden, yaw is back to 200 and MenShow has stopped.
        Assert.Equal(0f, diver.localPosition.x, 2);
        Assert.Equal(270f, Model().localEulerAngles.y, 1);
        Assert.True(Printed("[sound] play MenShow (loop)", "[sound] play scale"));
        Run(15f);
        Assert.False(diver.gameObject.activeSelf);
        Assert.Equal(200f, Model().localEulerAngles.y, 1);
        Assert.True(Printed("[sound] stop MenShow"));
    }

    [Fact]
    public void SizeCardStandsTheFigureBesideADinosaurAndIsRefusedOnLand()
    {
        U3DBridge.Track("2210000000001_6");
        Run(1f);
        U3DBridge.Track("2200000000001_1002");
        Run(0.5f);
        Transform figure = GameObject.Find("Model").transform.Find("men(Clone)");
        // Beside dinosaur 6 the figure sits at (40, -45, 40) with aiAndGao 3; on land animal 2 the
        // same card is refused.
        Assert.Equal(new Vector3(40, -45, 40), figure.localPosition);
        Assert.Equal(3, figure.GetComponent<Animator>().GetInteger("aiAndGao"));
        Run(15f);
        Assert.False(figure.gameObject.activeSelf);
        U3DBridge.Track("2210000000001_2");
        Run(1f);
        U3DBridge.Track("2200000000001_1002");
        Run(0.5f);
        Assert.True(Printed("[sound] play cardFail"));
    }

    [Fact]
    public void GrowthCardShowsEachStageInTurnThenCloses()
    {
        U3DBridge.Track("2210000000001_5");
        Run(1f);
        U3DBridge.Track("2200000000001_1003");
        Run(0.5f);
        string[] clips = { "luan", "ruochong", "chengchong" };
        // Each stage lasts about four seconds: its window bg shows, the texture is qingting0 plus
        // stage minus one, and its clip plays; after the third the panel closes.
        for (int stage = 1; stage <= 3; stage++)
        {
            Assert.True(Find("ModelPanel/GrowUpFormPanel/Window/TypeTwo/" + stage + "/bg").activeSelf);
            Assert.Equal("qingting0" + (stage - 1), Find("ModelPanel/GrowUpFormPanel/Texture").GetComponent<RawImage>().texture.name);
            Assert.True(Printed("[sound] play " + clips[stage - 1]));
            Run(4f);
        }
        Assert.False(Find("ModelPanel/GrowUpFormPanel").activeSelf);
    }
}
