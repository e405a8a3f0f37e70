/// <summary>
/// Base for writers that store a TValue into a Record2 using a GraphicsState3.
/// </summary>
internal abstract class RecordWriter5<TValue>
{
    public abstract void WriteValue(Record2 record, TValue value, GraphicsState3 state);
}
