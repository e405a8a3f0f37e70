/// <summary>
/// LegacyBase subtype that adds no fields and has an empty constructor.
/// </summary>
internal sealed class PlaceholderSection2 : LegacyBase
{
    public PlaceholderSection2()
    {
    }
}
