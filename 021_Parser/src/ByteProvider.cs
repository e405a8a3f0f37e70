/// <summary>
/// Abstract source that yields one byte on each NextByte call.
/// </summary>
internal abstract class ByteProvider
{
    public abstract byte NextByte();
}
