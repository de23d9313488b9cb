/*
 * Checks what scene start sets up (tables, looping music, the main panel and the EasyAR targets)
 * and how tracked strings, either card ids or bare model names, decide which animal is shown.
 */
using System.Linq;
using cc.selvirel.rtv.u3d;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void StartLoadsTablesPlaysMusicAndPlacesTheMainPanel()
    {
        // The tables are already loaded by the time the SceneTest constructor returns.
        Assert.Equal("OceanAnim", ConfigManager.Instance.GetModelConfigure("haitun").Type);
        Assert.True(Printed("[sound] play bgsound (loop)"));
        Assert.NotNull(GameObject.Find("MainPanel").GetComponent<MainPanel>());
        Assert.False(Find("ModelPanel").activeSelf);
        Assert.True(Find("Btns").activeSelf);
    }

    [Fact]
    public void AnimalCardFromTheBridgeShowsTheAnimalWithItsNamesMenuAndClips()
    {
        U3DBridge.Track("2210000000001_2");
        // Eight seconds cover the show sound, both name clips and the narration line, and Printed
        // checks them in that order.
        Run(8f);
        Transform model = Model();
        Assert.Equal("laohu(Clone)", model.name);
        Assert.Equal(new Vector3(0, -1, 0), model.localPosition);
        Assert.Equal(240f, model.localEulerAngles.y, 2);
        Assert.Equal(Vector3.one * 1.5f, model.localScale);
        Assert.Equal("老虎", Find("ModelPanel/AnimalName/Text").GetComponent<Text>().text);
        Assert.Equal("Tiger", Find("ModelPanel/AnimalName/English").GetComponent<Text>().text);
        Assert.True(Find("ModelPanel/AnimalName").activeSelf);
        // Card _2 gets the LandBG background and the feed and pic buttons, with no contrast or
        // grow buttons.
        Assert.Equal("LandBG", Find("BG").GetComponent<RawImage>().texture.name);
        Assert.True(Find("bottom/grid/feed").activeSelf && Find("bottom/grid/pic").activeSelf);
        Assert.False(Find("bottom/grid/contrast").activeSelf || Find("bottom/grid/grow").activeSelf);
        Assert.True(Printed("[sound] play LandAnimShow", "[sound] play C_laohu", "[sound] play Cn_laohu", "介绍完毕！"));
    }

    [Fact]
    public void BareNameCardShowsTheAnimal()
    {
        // A bare model name works as a tracking string, just as a card id does.
        U3DBridge.Track("haitun");
        Run(0.5f);
        Assert.Equal("haitun(Clone)", Model().name);
    }

    [Fact]
    public void CardIdZeroAndUnknownIdShowNothingAndPlayGoesOn()
    {
        // Ids 0 and 99 show no model and leave ModelPanel hidden, yet a valid id tracked
        // afterwards still loads haitun.
        U3DBridge.Track("2210000000001_0");
        U3DBridge.Track("2210000000001_99");
        Run(1f);
        Assert.Null(Model());
        Assert.False(Find("ModelPanel").activeSelf);
        U3DBridge.Track("2210000000001_1");
        Run(0.5f);
        Assert.Equal("haitun(Clone)", Model().name);
    }

    [Fact]
    public void EasyARStartIsRefusedButBuildsTheTargetsFromTheJson()
    {
        // The key is refused at start, yet all 12 targets are built from the JSON, each with a
        // tracker, while IsLoaded stays false.
        Assert.True(Printed("EasyAR: the key was refused"));
        EasyImageTarget[] targets = GameObject.Find("Target").GetComponentsInChildren<EasyImageTarget>();
        Assert.Equal(12, targets.Length);
        Assert.Contains(targets, t => t.name == "haitun" && t.Target.Name == "haitun");
        Assert.All(targets, t => Assert.NotNull(t.Tracker));
        Assert.Equal(12, EasyARManager.Instance.TotalNum);
        Assert.False(EasyARManager.Instance.IsLoaded);
    }
}
