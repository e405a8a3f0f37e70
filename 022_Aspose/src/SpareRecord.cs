/// <summary>
/// Empty sealed type with no fields and a do-nothing constructor.
/// </summary>
internal sealed class SpareRecord
{
    public SpareRecord()
    {
    }
}
