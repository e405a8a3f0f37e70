/// <summary>
/// Produces its text by handing the bytes from bfey to Base128Decoder.bozm.
/// </summary>
internal sealed class ByteArrayText : FormattableBase<byte[]>
{
    public override string ToText()
    {
        return Base128Decoder.bozm(bfey());
    }
}
