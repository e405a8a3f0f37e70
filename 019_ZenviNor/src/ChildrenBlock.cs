/*
 * Describes a chunk whose size, flags and id are fixed constants and whose CRC comes from the
 * constructor. It also holds a child image-source array and a raw byte payload.
 */
using System;

[StringValue]
internal sealed partial class ChildrenBlock : ChunkDescriptor, IBinaryPayload
{
    private readonly int crc;
    private byte[] payload;

    public ChildrenBlock(int crc)
    {
        this.crc = crc;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return 1282552626;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ImageSource[] GetChildren()
    {
        return children;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetChildren(ImageSource[] value)
    {
        children = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCrc()
    {
        return crc;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 5;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetId()
    {
        return 943868237;
    }

    /// <summary>
    /// This is an explicit interface implementation, so the payload can only be reached through an
    /// IBinaryPayload reference. The array is stored and returned by reference, with no copy.
    /// </summary>
    byte[] IBinaryPayload.GetPayload()
    {
        return payload;
    }

    void IBinaryPayload.SetPayload(byte[] value)
    {
        payload = value;
    }

    public override void WriteBody(ZenviNor.StreamContainer stream, int length)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-923788227));
    }
}
