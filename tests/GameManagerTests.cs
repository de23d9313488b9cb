/*
 * Checks how GameManager.Found reads tracked names, how CardType sorts names and animal groups
 * into features, and which channels each AudioManager stop call silences. CardTypeTests and
 * AudioManagerTests build no scene; they reset Host and, where needed, reload ConfigManager
 * themselves.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests : SceneTest
{
    [Fact]
    public void FoundReadsBookAndCardIdsAndBareNames()
    {
        GameManager game = GameManager.Instance;
        // A book_card name sets the current book to the part before the underscore and shows the
        // animal.
        game.Found("2210000000001_1");
        Assert.Equal("2210000000001", game.CurrBookCode);
        Assert.Equal("haitun(Clone)", Model().name);
        game.Found("2200000000001_0");
        Assert.Equal("2200000000001", game.CurrBookCode);
        // A bare food name keeps the current book and places the food on the shown animal.
        game.Found("yu_food");
        Assert.Equal("2200000000001", game.CurrBookCode);
        Assert.Equal("yu(Clone)", Model().Find("body").GetChild(0).name);
        // A bare animal name switches the book back to the animal book and swaps the model.
        game.Found("laohu");
        Run(0.1f);
        Assert.Equal("2210000000001", game.CurrBookCode);
        Assert.Equal("laohu(Clone)", Model().name);
    }
}

public class CardTypeTests
{
    public CardTypeTests()
    {
        Host.Reset();
        ConfigManager.Instance.ClearData();
        ConfigManager.Instance.InitAllConfig();
    }

    [Fact]
    public void ConfigNamesWinOverFeatureNames()
    {
        // haitun and yu are config names, so they map to Animals and FootEats; the three feature
        // words map to their features, and apple to None.
        Assert.Equal(CardTypes.Animals, CardType.getCardType("haitun"));
        Assert.Equal(CardTypes.FootEats, CardType.getCardType("yu"));
        Assert.Equal(CardTypes.TextureInfo, CardType.getCardType("textureInfo"));
        Assert.Equal(CardTypes.Scale, CardType.getCardType("scale"));
        Assert.Equal(CardTypes.GrowUpForm, CardType.getCardType("growUpForm"));
        Assert.Equal(CardTypes.None, CardType.getCardType("apple"));
    }

    [Theory]
    [InlineData(AnimalType.OceanAnim, true, true, true, false)]
    [InlineData(AnimalType.LandAnim, true, true, false, false)]
    [InlineData(AnimalType.SkyAnim, true, true, false, false)]
    [InlineData(AnimalType.InsectAnim, false, true, false, true)]
    [InlineData(AnimalType.DinosoursAnim, false, true, true, false)]
    public void EachGroupOffersItsFeatures(AnimalType group, bool food, bool pictures, bool size, bool growth)
    {
        // Each row lists food, pictures, size and growth; only ocean animals take all but growth,
        // and only insects take growth.
        var funcs = CardType.GetFuncTypes(group);
        Assert.Equal(new[] { food, pictures, size, growth }, new[] { funcs[CardTypes.FootEats], funcs[CardTypes.TextureInfo], funcs[CardTypes.Scale], funcs[CardTypes.GrowUpForm] });
    }

    [Fact]
    public void UnlistedGroupHasNoFeatures()
    {
        // The None group gives null rather than an empty table.
        Assert.Null(CardType.GetFuncTypes(AnimalType.None));
    }
}

public class AudioManagerTests
{
    /// <summary>
    /// Console output is captured here so stop lines can be read back.
    /// </summary>
    private readonly System.IO.StringWriter _output = new System.IO.StringWriter();

    [Fact]
    public void EachStopStopsItsOwnChannels()
    {
        Host.Reset();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(_output);
        AudioManager audio = AudioManager.Instance;
        // PlayAudio returns 1 for scale, and 0 for a missing clip or an empty path.
        Assert.Equal(1f, audio.PlayAudio("Audio/Common/scale", SoundType.PlaySound), 2);
        audio.PlayAudio("Audio/Common/guide2", SoundType.PlayOtherSound);
        audio.PlayAudio("Audio/Common/nextPage", SoundType.PlayBgSub, true);
        audio.PlayAudio("Audio/Common/funcCards", SoundType.PlayTip);
        audio.PlayAudio("Audio/Common/guide3", SoundType.PlayBg);
        Assert.Equal(0f, audio.PlayAudio("Audio/Common/missing", SoundType.PlaySound));
        Assert.Equal(0f, audio.PlayAudio(string.Empty, SoundType.PlaySound));
        audio.StopSingleSound(SoundType.PlayBg);
        // PlayBg stops guide3, PlayOneShot stops none of these, and PlayOtherSound stops guide2.
        audio.StopSingleSound(SoundType.PlayOneShot);
        audio.StopSingleSound(SoundType.PlayOtherSound);
        Assert.Equal("[sound] stop guide3|[sound] stop guide2", Stops());
        audio.StopAllSound();
        // StopAllSound adds scale and the PlayBgSub nextPage but leaves the PlayTip sound; StopAll
        // then stops funcCards too. The output is never cleared, so each expected string repeats
        // earlier stops.
        Assert.Equal("[sound] stop guide3|[sound] stop guide2|[sound] stop scale|[sound] stop nextPage", Stops());
        audio.StopAll();
        Assert.Equal("[sound] stop guide3|[sound] stop guide2|[sound] stop scale|[sound] stop nextPage|[sound] stop funcCards", Stops());
        System.Console.SetOut(console);
        Host.Reset();
    }

    private string Stops()
    {
        // Keeps only stop lines, in order, joined by |.
        return string.Join("|", System.Array.FindAll(_output.ToString().Split('\n'), l => l.StartsWith("[sound] stop")));
    }
}
