/*
 * Reads and writes a packet whose body ends in a marker byte of 3 followed by three bytes:
 * version, kind and mode. The stream constructor reads these bytes. The other two constructors
 * take the kind and mode as arguments and fix the version at 1. Every constructor runs both
 * validations after setting the fields, so no instance exists with an out-of-range kind or mode.
 * WriteBody writes the base body and then the same four bytes, in the order the stream constructor
 * reads them back.
 */
using System;
using System.Linq;

internal sealed class ConfigPacket : PacketBase
{
    private readonly byte m_FillType;

    private readonly BlockKind m_Color;

    private readonly KeyAlgorithm m_FillTo;

    public ConfigPacket(PeekableStream stream) : base(stream)
    {
        // WriteBody emits the same marker value, so any stream not written by it fails here before
        // the header is read.
        if (stream.ReadSingleByte() != 3)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077981574));
        }

        var header = new byte[3];
        stream.ReadFully(header);
        this.m_FillType = header[0];
        this.m_Color = (BlockKind)header[1];
        this.m_FillTo = (KeyAlgorithm)header[2];
        this.ValidateKind();
        this.ValidateMode();
    }

    public ConfigPacket(ResourceKey2 key, Expression3 expression, BlockKind kind, KeyAlgorithm mode) : base(key, expression)
    {
        // Packets built in code always get version 1, while parsed packets keep whatever version
        // byte the stream held.
        this.m_FillType = 1;
        this.m_Color = kind;
        this.m_FillTo = mode;
        this.ValidateKind();
        this.ValidateMode();
    }

    public ConfigPacket(ResourceKey2 key, BigNumber number, BlockKind kind, KeyAlgorithm mode) : base(key, number)
    {
        this.m_FillType = 1;
        this.m_Color = kind;
        this.m_FillTo = mode;
        this.ValidateKind();
        this.ValidateMode();
    }

    public byte GetVersion()
    {
        return this.m_FillType;
    }

    public BlockKind GetKind()
    {
        return this.m_Color;
    }

    public KeyAlgorithm GetMode()
    {
        return this.m_FillTo;
    }

    public override void WriteBody(BinaryObjectWriter writer)
    {
        base.WriteBody(writer);
        writer.WriteByte(3);
        writer.WriteByte(this.m_FillType);
        writer.WriteByte((byte)this.m_Color);
        writer.WriteByte((byte)this.m_FillTo);
    }

    private void ValidateKind()
    {
        BlockKind cc = this.m_Color;

        // The unsigned subtraction accepts only 8, 9 and 10. For example, 7 gives -1, which
        // becomes 0xFFFFFFFF and is rejected, and 11 gives 3, which is also rejected.
        if ((uint)((int)cc - 8) <= 2u)
        {
            return;
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2077981551));
    }

    private void ValidateMode()
    {
        KeyAlgorithm cc = this.m_FillTo;

        // The same trick accepts only 7, 8 and 9 for the mode.
        if ((uint)((int)cc - 7) <= 2u)
        {
            return;
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2077981529));
    }
}
