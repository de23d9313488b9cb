/*
 * Builds a temporary Resources/Config folder of CSV tables, points Application.dataPath at it and
 * reloads ConfigManager, then checks how the rows become animal, food and group lookups. The
 * constructor and Dispose bracket each test, so the singleton and Host are reset and the saved
 * dataPath is restored every time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigManagerTests : IDisposable
{
    /// <summary>
    /// A new GUID per instance gives each test its own folder.
    /// </summary>
    private readonly string _root = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
    private readonly string _dataPath = Application.dataPath;

    public ConfigManagerTests()
    {
        Host.Reset();
        Directory.CreateDirectory(Path.Combine(_root, "Resources", "Config"));
        Application.dataPath = _root;
        Write("AnimFoods", "1,yu,鱼", "2,rou,肉");
        Write("AnimGroupOneInfo", "7,haitun", "8,hudie");
        // Columns run id, name, Chinese name, position and rotation as x|y|z, scale, food ids
        // split on |, and English name, as the test below reads them.
        Write("OceanAnimInfo", "101,haitun,海豚,0|1.5|-2,0|90|0,2.5,1|2,Dolphin");
        Write("SkyAnimInfo", "301,maotouying,猫头鹰,,,1,3,Owl");
        Write("LandAnimInfo", "201,laohu,老虎,1|0|0,,3,2,Tiger");
        Write("InsectAnimInfo", "401,hudie,蝴蝶,0|0|0,0|45|0,1.5,4,Butterfly");
        Write("DinosoursAnimInfo", "601,bawanglong,霸王龙,0|-1|0,0|120|0,0.5,T-Rex");
        // Cleared first so rows loaded by an earlier test do not remain in the singleton.
        ConfigManager.Instance.ClearData();
        ConfigManager.Instance.InitAllConfig();
    }

    public void Dispose()
    {
        ConfigManager.Instance.ClearData();
        Application.dataPath = _dataPath;
        Host.Reset();
        Directory.Delete(_root, true);
    }

    private void Write(string table, params string[] rows)
    {
        // Each table gets a header row, a description row, the data rows and two trailing
        // newlines; the lookups below rely on the first two lines and the blank ending being
        // skipped.
        File.WriteAllText(Path.Combine(_root, "Resources", "Config", table + ".csv"), "Id,Name\n说明\n" + string.Join("\n", rows) + "\n\n");
    }

    [Theory]
    [InlineData("haitun", "101", "OceanAnim")]
    [InlineData("maotouying", "301", "SkyAnim")]
    [InlineData("laohu", "201", "LandAnim")]
    public void ReadsTheFeedingTables(string name, string id, string type)
    {
        AnimConfig config = ConfigManager.Instance.GetModelConfigure(name);
        Assert.Same(config, ConfigManager.Instance.GetModelConfigureById(id));
        Assert.Equal(type, config.Type);
        Assert.Equal(3, config.TextureNumber);
    }

    [Fact]
    public void ParsesPositionRotationScaleFoodsAndEnglishName()
    {
        AnimConfig ocean = ConfigManager.Instance.GetModelConfigure("haitun");
        Assert.Equal("海豚", ocean.Cname);
        Assert.Equal(new Vector3(0, 1.5f, -2), ocean.Pos);
        Assert.Equal(new Vector3(0, 90, 0), ocean.Rotation);
        Assert.Equal(2.5f, ocean.Scale);
        Assert.Equal(new[] { "1", "2" }, ocean.FoodsEat);
        Assert.Equal("Dolphin", ocean.Ename);
        AnimConfig sky = ConfigManager.Instance.GetModelConfigure("maotouying");
        // The sky row leaves position and rotation empty, and both come back as Vector3.zero.
        Assert.Equal(Vector3.zero, sky.Pos);
        Assert.Equal(Vector3.zero, sky.Rotation);
    }

    [Fact]
    public void ReadsInsectGrowthStages()
    {
        AnimConfig insect = ConfigManager.Instance.GetModelConfigure("hudie");
        Assert.Equal("InsectAnim", insect.Type);
        // The insect row's seventh field, where the feeding tables hold foods, is read as the
        // growth stage count 4, and FoodsEat stays null.
        Assert.Equal(4, insect.GrowUpFormNumber);
        Assert.Equal("Butterfly", insect.Ename);
        Assert.Null(insect.FoodsEat);
    }

    [Fact]
    public void ReadsDinosaursWithoutFoodColumn()
    {
        AnimConfig dinosaur = ConfigManager.Instance.GetModelConfigure("bawanglong");
        Assert.Equal("DinosoursAnim", dinosaur.Type);
        Assert.Equal("T-Rex", dinosaur.Ename);
        // The dinosaur row has seven fields and no food column; its English name is the seventh
        // field and TextureNumber comes back as 1.
        Assert.Equal(1, dinosaur.TextureNumber);
        Assert.Null(dinosaur.FoodsEat);
    }

    [Fact]
    public void ReadsFoodsAndCardGroups()
    {
        Assert.Equal("rou", ConfigManager.Instance.GetFoodConfigureById("2").Name);
        Assert.Equal("1", ConfigManager.Instance.GetFoodConfigureByName("yu").Id);
        Assert.Equal("hudie", ConfigManager.Instance.GetGroupOneNameById("8"));
        // No row has id 9, so the group lookup gives null rather than throwing.
        Assert.Null(ConfigManager.Instance.GetGroupOneNameById("9"));
    }
}
