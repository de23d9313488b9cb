/// <summary>
/// Six animal groups, with None first as the zero value.
/// </summary>
public enum AnimalType
{
    None,
    OceanAnim,
    LandAnim,
    SkyAnim,
    InsectAnim,
    DinosoursAnim
}
