/// <summary>
/// Sealed class with only an empty public constructor, and no fields or behavior.
/// </summary>
internal sealed class PlaceholderRecord
{
    public PlaceholderRecord()
    {
    }
}
