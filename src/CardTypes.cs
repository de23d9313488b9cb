/// <summary>
/// Six card kinds, with None first as the zero value.
/// </summary>
public enum CardTypes
{
    None,
    Animals,
    FootEats,
    TextureInfo,
    Scale,
    GrowUpForm
}
