/// <summary>
/// BlendBase subtype with no fields and an empty constructor.
/// </summary>
internal sealed class UnitPlaceholder : BlendBase
{
    public UnitPlaceholder()
    {
    }
}
