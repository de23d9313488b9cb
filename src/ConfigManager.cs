/*
 * Loads CSV tables from Unity Resources into in-memory lookup dictionaries and serves them through
 * a lazily created singleton. InitAllConfig must run before any getter returns data. It reads the
 * food table, the group table, then five animal tables; each reader skips two header lines, splits
 * rows on commas and splits sub-fields on '|'. Rows from all five animal tables go into one
 * name-keyed and one id-keyed dictionary, so a name or id repeated anywhere makes Dictionary.Add
 * throw and stops the rest of loading. Getters return null for unknown keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
/// <summary>
/// One row of an animal table. The loader sets Type to a fixed tag for each table and TextureNumber
/// to 3, or 1 for dinosaurs. FoodsEat stays null for insect and dinosaur rows, and GrowUpFormNumber
/// stays 0 outside the insect table.
/// </summary>
public class AnimConfig
{
    public string Id;//ID
    public string Name;//名字
    public string Cname;//名字
    public string Ename;//名字
    public string Type;//类型
    public Vector3 Pos;//初始坐标
    public Vector3 Rotation;//旋转角度
    public float Scale;//缩放比例
    /// <summary>
    /// Split from a single '|'-separated cell, so an empty cell gives a one-element array holding
    /// an empty string, not an empty array.
    /// </summary>
    public string[] FoodsEat;//食物喜好;
    public int TextureNumber;//number of gallery pictures
    public int GrowUpFormNumber;//number of growth stages
}
public class ConfigManager
{
    private static ConfigManager _instance;
    /// <summary>
    /// Keyed by Name across all five animal tables, so a name must be unique over every table, not
    /// just within one.
    /// </summary>
    private Dictionary<string, AnimConfig> _modelList = new Dictionary<string, AnimConfig>();
    /// <summary>
    /// Holds the same AnimConfig objects as _modelList, keyed by Id instead.
    /// </summary>
    private Dictionary<string, AnimConfig> _modelByIdList = new Dictionary<string, AnimConfig>();
    /// <summary>
    /// Food rows keyed by Name; _foodByIdList holds the same objects keyed by Id.
    /// </summary>
    private Dictionary<string, FoodConfig> _foodList = new Dictionary<string, FoodConfig>();
    private Dictionary<string, FoodConfig> _foodByIdList = new Dictionary<string, FoodConfig>();
    /// <summary>
    /// Id 与 狩猎类型组 对应
    /// </summary>
    private Dictionary<string, string> _groupOne = new Dictionary<string, string> ();
    /// <summary>
    /// Created on first access. After ClearData, the next access builds a new manager whose
    /// dictionaries stay empty until InitAllConfig runs again.
    /// </summary>
    public static ConfigManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ConfigManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Checks ContainsKey first, so an unknown name gives null instead of KeyNotFoundException; a
    /// null name still makes ContainsKey throw ArgumentNullException.
    /// </summary>
    public AnimConfig GetModelConfigure(string name)
    {
        if (_modelList.ContainsKey(name))
        {
            return _modelList[name];
        }
        return null;
    }
    public AnimConfig GetModelConfigureById(string id)
    {
        if (_modelByIdList.ContainsKey(id))
        {
            return _modelByIdList[id];
        }
        return null;
    }
    public FoodConfig GetFoodConfigureById(string id)
    {
        if (_foodByIdList.ContainsKey(id))
        {
            return _foodByIdList[id];
        }
        return null;
    }
    public FoodConfig GetFoodConfigureByName(string name)
    {
        if (_foodList.ContainsKey(name))
        {
            return _foodList[name];
        }
        return null;
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so any change a caller makes also changes
    /// what GetModelConfigure finds.
    /// </summary>
    public Dictionary<string,AnimConfig> GetModelDc()
    {
        return _modelList;
    }
    /// <summary>
    /// Looks up the second column of the group table by its first column, and returns null when the
    /// id is absent.
    /// </summary>
    public string GetGroupOneNameById(string id)
    {
        if (_groupOne.ContainsKey(id))
        {
            return _groupOne [id];
        }
        return null;
    }
    /// <summary>
    /// Only the static reference is reset and the name dictionary nulled; the new instance Instance
    /// creates afterwards starts with fresh, empty dictionaries.
    /// </summary>
    public void ClearData()
    {
        _modelList = null;
        _instance = null;
    }
    /// <summary>
    /// The dictionaries are never cleared here, so a second call on the same instance re-adds the
    /// same keys and throws on the first duplicate.
    /// </summary>
    public void InitAllConfig()
    {
        initAnimFoodsData ();
        initAnimGroupOneData ();
        initOceanAnimData();
        initInsectAnimData();
        initSkyAnimData();
        initLandAnimData();
        initDinosoursAnimData();
    }
    private void initAnimFoodsData()
    {
		// Resources.Load returns null when no asset exists at this path, and reading .bytes on
		// that null throws before any row is parsed.
		TextAsset text_asset = Resources.Load<TextAsset>("Config/AnimFoods");
		byte[] byte_array = text_asset.bytes;
		MemoryStream memory_stream = new MemoryStream(byte_array);
		StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
		// The table's first two lines are headers, so both reads discard them before the data
		// loop.
		reader.ReadLine();
		reader.ReadLine();//多读取两行,表格前两行为介绍行;
		while (!reader.EndOfStream)
		{
			string line_text = reader.ReadLine();
			// Only truly empty lines are skipped; a line of spaces or bare commas is still parsed
			// and fails on missing or bad cells.
			if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
			{
				continue;
			}
			int i = 0;
			// A plain comma split with no quote handling, so a comma inside a cell shifts every
			// later column; fewer than three cells throws IndexOutOfRangeException.
			string[] cells = line_text.Split(',');
			FoodConfig foodConfig = new FoodConfig ();
			foodConfig.Id = cells [i++];
			foodConfig.Name = cells [i++];
			foodConfig.Cname = cells [i++];
			// Id and Name must each be unique within this table, or Add throws ArgumentException.
			_foodByIdList.Add (foodConfig.Id, foodConfig);
			_foodList.Add (foodConfig.Name, foodConfig);
		}
    }

    private void initOceanAnimData()
    {
        TextAsset text_asset = Resources.Load<TextAsset>("Config/OceanAnimInfo");
        byte[] byte_array = text_asset.bytes;
        MemoryStream memory_stream = new MemoryStream(byte_array);
        StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();//多读取两行,表格前两行为介绍行;
        while (!reader.EndOfStream)
        {
            string line_text = reader.ReadLine();
            if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
            {
                continue;
            }
            int i = 0;
            // Columns are Id, Name, Cname, Pos, Rotation, Scale, FoodsEat, Ename. For example
            // "7,Shark,S,0|1|2,,1.5,Fish|Squid,SharkE" gives Pos (0,1,2), Rotation zero, Scale
            // 1.5, FoodsEat ["Fish","Squid"] and Ename "SharkE".
            string[] cells = line_text.Split(',');
            AnimConfig modelData = new AnimConfig();
            modelData.Id = cells[i++];
            modelData.Name = cells[i++];
            modelData.Cname = cells[i++];
            string posString = cells[i++];
            // An empty cell leaves Pos at its default (0,0,0). A non-empty cell needs three
            // '|'-separated numbers, or the indexing or float.Parse throws.
            if (!string.IsNullOrEmpty(posString))
            {
                string[] posArrayString = posString.Split('|');
                modelData.Pos = new Vector3(float.Parse(posArrayString[0]), float.Parse(posArrayString[1]), float.Parse(posArrayString[2]));
            }
            string rotationString = cells[i++];
            if (!string.IsNullOrEmpty(rotationString))
            {
                string[] posArrayRotation = rotationString.Split('|');
                modelData.Rotation = new Vector3(float.Parse(posArrayRotation[0]), float.Parse(posArrayRotation[1]), float.Parse(posArrayRotation[2]));
            }
            else
            {
                // Same value as the default, set explicitly so both branches assign Rotation.
                modelData.Rotation = Vector3.zero;
            }
            // Scale has no empty-cell fallback; float.Parse throws on an empty or non-numeric
            // cell.
            modelData.Scale = float.Parse(cells[i++]);
            modelData.FoodsEat = cells[i++].Split('|');
            modelData.Ename = cells[i++];
            // Fixed for every row of this table; no column supplies it.
            modelData.TextureNumber = 3;
            modelData.Type = "OceanAnim";
            // Throws if the name was already added by this table or by any animal table loaded
            // before it in InitAllConfig.
            _modelList.Add(modelData.Name, modelData);


            _modelByIdList.Add(modelData.Id, modelData);
        }
    }

    /// <summary>
    /// Same layout as the ocean table, except the seventh column is the integer GrowUpFormNumber.
    /// FoodsEat stays null for insects.
    /// </summary>
    private void initInsectAnimData()
    {
        TextAsset text_asset = Resources.Load<TextAsset>("Config/InsectAnimInfo");
        byte[] byte_array = text_asset.bytes;
        MemoryStream memory_stream = new MemoryStream(byte_array);
        StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();//多读取两行,表格前两行为介绍行;
        while (!reader.EndOfStream)
        {
            string line_text = reader.ReadLine();
            if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
            {
                continue;
            }
            int i = 0;
            string[] cells = line_text.Split(',');
            AnimConfig modelData = new AnimConfig();
            modelData.Id = cells[i++];
            modelData.Name = cells[i++];
            modelData.Cname = cells[i++];
            string posString = cells[i++];
            if (!string.IsNullOrEmpty(posString))
            {
                string[] posArrayString = posString.Split('|');
                modelData.Pos = new Vector3(float.Parse(posArrayString[0]), float.Parse(posArrayString[1]), float.Parse(posArrayString[2]));
            }
            string rotationString = cells[i++];
            if (!string.IsNullOrEmpty(rotationString))
            {
                string[] posArrayRotation = rotationString.Split('|');
                modelData.Rotation = new Vector3(float.Parse(posArrayRotation[0]), float.Parse(posArrayRotation[1]), float.Parse(posArrayRotation[2]));
            }
            else
            {
                modelData.Rotation = Vector3.zero;
            }
            modelData.Scale = float.Parse(cells[i++]);
            // int.Parse rejects decimals, so a value such as "2.5" in this column throws
            // FormatException.
            modelData.GrowUpFormNumber = int.Parse (cells [i++]);
            modelData.Ename = cells[i++];
            modelData.TextureNumber = 3;
            modelData.Type = "InsectAnim";
            _modelList.Add(modelData.Name, modelData);


            // The id key is shared with the other animal tables, so an insect id equal to an ocean
            // id throws here.
            _modelByIdList.Add(modelData.Id, modelData);
        }
    }
    /// <summary>
    /// Reads the same eight columns as the ocean table and tags rows "SkyAnim".
    /// </summary>
    private void initSkyAnimData()
    {
        TextAsset text_asset = Resources.Load<TextAsset>("Config/SkyAnimInfo");
        byte[] byte_array = text_asset.bytes;
        MemoryStream memory_stream = new MemoryStream(byte_array);
        StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();//多读取两行,表格前两行为介绍行;
        while (!reader.EndOfStream)
        {
            string line_text = reader.ReadLine();
            if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
            {
                continue;
            }
            int i = 0;
            string[] cells = line_text.Split(',');
            AnimConfig modelData = new AnimConfig();
            modelData.Id = cells[i++];
            modelData.Name = cells[i++];
            modelData.Cname = cells[i++];
            string posString = cells[i++];
            if (!string.IsNullOrEmpty(posString))
            {
                string[] posArrayString = posString.Split('|');
                modelData.Pos = new Vector3(float.Parse(posArrayString[0]), float.Parse(posArrayString[1]), float.Parse(posArrayString[2]));
            }
            string rotationString = cells[i++];
            if (!string.IsNullOrEmpty(rotationString))
            {
                string[] posArrayRotation = rotationString.Split('|');
                modelData.Rotation = new Vector3(float.Parse(posArrayRotation[0]), float.Parse(posArrayRotation[1]), float.Parse(posArrayRotation[2]));
            }
            else
            {
                modelData.Rotation = Vector3.zero;
            }
            modelData.Scale = float.Parse(cells[i++]);
            // An empty food cell still yields a one-element array, so callers cannot test FoodsEat
            // for null to detect "no food" on sky rows.
            modelData.FoodsEat = cells[i++].Split('|');
            modelData.Ename = cells[i++];
            modelData.TextureNumber = 3;
            modelData.Type = "SkyAnim";
            _modelList.Add(modelData.Name, modelData);


            _modelByIdList.Add(modelData.Id, modelData);
        }
    }
    /// <summary>
    /// Reads the same eight columns as the ocean table and tags rows "LandAnim".
    /// </summary>
    private void initLandAnimData()
    {
        TextAsset text_asset = Resources.Load<TextAsset>("Config/LandAnimInfo");
        byte[] byte_array = text_asset.bytes;
        MemoryStream memory_stream = new MemoryStream(byte_array);
        StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();//多读取两行,表格前两行为介绍行;
        while (!reader.EndOfStream)
        {
            string line_text = reader.ReadLine();
            if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
            {
                continue;
            }
            int i = 0;
            string[] cells = line_text.Split(',');
            AnimConfig modelData = new AnimConfig();
            modelData.Id = cells[i++];
            modelData.Name = cells[i++];
            modelData.Cname = cells[i++];
            string posString = cells[i++];
            if (!string.IsNullOrEmpty(posString))
            {
                string[] posArrayString = posString.Split('|');
                modelData.Pos = new Vector3(float.Parse(posArrayString[0]), float.Parse(posArrayString[1]), float.Parse(posArrayString[2]));
            }
            string rotationString = cells[i++];
            if (!string.IsNullOrEmpty(rotationString))
            {
                string[] posArrayRotation = rotationString.Split('|');
                modelData.Rotation = new Vector3(float.Parse(posArrayRotation[0]), float.Parse(posArrayRotation[1]), float.Parse(posArrayRotation[2]));
            }
            else
            {
                modelData.Rotation = Vector3.zero;
            }
            modelData.Scale = float.Parse(cells[i++]);
            modelData.FoodsEat = cells[i++].Split('|');
            modelData.Ename = cells[i++];
            modelData.TextureNumber = 3;
            modelData.Type = "LandAnim";
            _modelList.Add(modelData.Name, modelData);


            _modelByIdList.Add(modelData.Id, modelData);
        }
    }
    /// <summary>
    /// Reads seven columns with no food column: Id, Name, Cname, Pos, Rotation, Scale, Ename.
    /// FoodsEat therefore stays null.
    /// </summary>
    private void initDinosoursAnimData()
    {
        TextAsset text_asset = Resources.Load<TextAsset>("Config/DinosoursAnimInfo");
        byte[] byte_array = text_asset.bytes;
        MemoryStream memory_stream = new MemoryStream(byte_array);
        StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();//多读取两行,表格前两行为介绍行;
        while (!reader.EndOfStream)
        {
            string line_text = reader.ReadLine();
            if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
            {
                continue;
            }
            int i = 0;
            string[] cells = line_text.Split(',');
            AnimConfig modelData = new AnimConfig();
            modelData.Id = cells[i++];
            modelData.Name = cells[i++];
            modelData.Cname = cells[i++];
            string posString = cells[i++];
            if (!string.IsNullOrEmpty(posString))
            {
                string[] posArrayString = posString.Split('|');
                modelData.Pos = new Vector3(float.Parse(posArrayString[0]), float.Parse(posArrayString[1]), float.Parse(posArrayString[2]));
            }
            string rotationString = cells[i++];
            if (!string.IsNullOrEmpty(rotationString))
            {
                string[] posArrayRotation = rotationString.Split('|');
                modelData.Rotation = new Vector3(float.Parse(posArrayRotation[0]), float.Parse(posArrayRotation[1]), float.Parse(posArrayRotation[2]));
            }
            else
            {
                modelData.Rotation = Vector3.zero;
            }
            modelData.Scale = float.Parse(cells[i++]);
            // The seventh column is read as Ename here, while the other animal readers read it as
            // food or growth data.
            modelData.Ename = cells[i++];
            // Dinosaur rows get one gallery picture where the other animal tables get three.
            modelData.TextureNumber =1;
            modelData.Type = "DinosoursAnim";
            _modelList.Add(modelData.Name, modelData);


            _modelByIdList.Add(modelData.Id, modelData);
        }
    }
    /// <summary>
    /// 初始狩猎系统一类型组数据;
    /// </summary>
    private void initAnimGroupOneData()
    {
        // Loads a two-column table mapping each Id to its group name.
        TextAsset text_asset = Resources.Load<TextAsset>("Config/AnimGroupOneInfo");
        byte[] byte_array = text_asset.bytes;
        MemoryStream memory_stream = new MemoryStream(byte_array);
        StreamReader reader = new StreamReader(memory_stream, Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();//多读取两行,表格前两行为介绍行;
        while (!reader.EndOfStream)
        {
            string line_text = reader.ReadLine();
            if (line_text == null || line_text == System.String.Empty || line_text.Length == 0)
            {
                continue;
            }
            int i = 0;
            string[] cells = line_text.Split(',');
            // Columns after the second are ignored, but a row with fewer than two cells throws
            // IndexOutOfRangeException.
            string Id = cells [i++];
            string Name = cells [i++];
            // A repeated Id throws ArgumentException and stops loading of the animal tables that
            // InitAllConfig reads after this one.
            _groupOne.Add (Id, Name);
        }
    }
}
