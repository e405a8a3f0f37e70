/// <summary>
/// Reads five buffered values from the inflater. Unless the inflater reports an error, it passes
/// the first two to SetCopy and discards the other three.
/// </summary>
internal sealed class IntArrayVisitor : ObjectFactory
{
    public override void Apply(StreamInflater reader)
    {
        int num = reader.ReadBufferedBits();
        int elementId = reader.ReadBufferedBits();
        reader.ReadBufferedBits();
        reader.ReadBufferedBits();
        reader.ReadBufferedBits();
        if (!reader.HasError())
        {
            reader.SetCopy(num, elementId);
        }
    }
}
