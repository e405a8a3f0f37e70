/// <summary>
/// Abstract base with no members; only derived classes can construct it.
/// </summary>
internal abstract class RecordBase3
{
    protected RecordBase3()
    {
    }
}
