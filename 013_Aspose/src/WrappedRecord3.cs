/// <summary>
/// Abstract BoxRecord subclass that adds no members and is built only from an existing BoxRecord.
/// </summary>
internal abstract class WrappedRecord3 : BoxRecord
{
    protected WrappedRecord3(BoxRecord d)
        : base(d)
    {
    }
}
