/// <summary>
/// A sealed class with no state and only a parameterless constructor.
/// </summary>
internal sealed class PlainRecord
{
    public PlainRecord()
    {
    }
}
