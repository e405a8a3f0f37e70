/// <summary>
/// Adds no members; its constructor only hands the source record to RecordBase3's constructor.
/// </summary>
internal sealed class EntityCopy : RecordBase3
{
    internal EntityCopy(RecordBase3 source) : base(source)
    {
    }
}
