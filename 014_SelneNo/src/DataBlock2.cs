/// <summary>
/// Describes a binary-serialized block. Its version, reserved and signature values are fixed
/// constants, and its flags come from the constructor and cannot change afterwards. It carries a
/// settable PsdLayer array and a raw byte array that is reachable only through IByteBuffer.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class DataBlock2 : ImageHeaderBase, IByteBuffer
{
    [Serialized]
    private readonly int flags;
    private PsdLayer[] items;
    private byte[] bytes;

    [DefaultConstructor]
    public DataBlock2(int flags)
    {
        this.flags = flags;
    }

    public override int GetVersion()
    {
        return 1282552626;
    }

    [Serialized]
    public PsdLayer[] Items
    {
        get { return this.items; }
        set { this.items = value; }
    }

    public override int GetFlags()
    {
        return this.flags;
    }

    public override int GetReserved()
    {
        return 5;
    }

    public override int GetSignature()
    {
        return 943868237;
    }

    /// <summary>
    /// Returns null until SetBytes has been called through the interface.
    /// </summary>
    byte[] IByteBuffer.GetBytes()
    {
        return this.bytes;
    }

    void IByteBuffer.SetBytes(byte[] value)
    {
        this.bytes = value;
    }
}
