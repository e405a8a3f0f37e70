/// <summary>
/// Reports its block kind as Binary and itself as always terminated, and ReadFirstByte returns the
/// first element of the payload.
/// </summary>
internal sealed class BinaryFormatRecord : ElementFactory2
{
    internal override BlockKind CreateElement()
    {
        return BlockKind.Binary;
    }

    internal byte ReadFirstByte()
    {
        return this.GetPayload()[0];
    }

    internal override bool IsTerminated()
    {
        return true;
    }
}
