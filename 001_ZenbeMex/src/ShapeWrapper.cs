/// <summary>
/// Adapts a FieldResult to IReaderPair; the writer side is always null.
/// </summary>
internal sealed class ShapeWrapper : IReaderPair
{
    internal ShapeWrapper(FieldResult fieldResult)
    {
        this.fieldResult = fieldResult;
    }

    FieldResult IReaderPair.GetReader()
    {
        return this.fieldResult;
    }

    NodeRange IReaderPair.GetWriter()
    {
        return null;
    }

    private readonly FieldResult fieldResult;
}
