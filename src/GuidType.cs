/// <summary>
/// Four values; BtnOnClick, listed first, is the zero value.
/// </summary>
public enum GuidType
{
    BtnOnClick,
    FuncCards,
    ClearOtherCards,
    NoneCard
}
