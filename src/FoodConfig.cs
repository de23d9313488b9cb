using UnityEngine;
/// <summary>
/// One row of the food table. Id and Name each key a separate lookup, so both must be unique.
/// </summary>
public class FoodConfig
{
    public string Id;//ID
    public string Name;//名字
    public string Cname;//名字
}
