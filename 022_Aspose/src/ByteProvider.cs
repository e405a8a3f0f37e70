/// <summary>
/// Abstract source that supplies one byte per GetByte call.
/// </summary>
internal abstract class ByteProvider
{
    public abstract byte GetByte();

    protected ByteProvider()
    {
    }
}
