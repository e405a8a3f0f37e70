/// <summary>
/// Empty sealed type with no fields and a constructor that does nothing.
/// </summary>
internal sealed class ReservedRecord
{
    public ReservedRecord()
    {
    }
}
