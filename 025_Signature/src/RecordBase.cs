/// <summary>
/// Base of typed records.
/// </summary>
internal abstract class RecordBase
{
    /// <summary>
    /// Each subclass returns a fixed byte for its kind; RecordEntry returns 4.
    /// </summary>
    public abstract byte RecordType { get; }
}
