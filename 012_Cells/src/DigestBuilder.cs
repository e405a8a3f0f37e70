/*
 * Returns a 32-byte digest by letting the base class write a 64-byte result and keeping only its
 * second half. GetNext builds a new instance linked to the current one.
 */
using System;

internal sealed class DigestBuilder : BlockHashBase
{
    private static readonly byte[] initialState;

    public DigestBuilder(DigestBuilder other) : base(initialState)
    {
        SetNext(other);
    }

    public override string Description()
    {
        return StringPool.Lookup(-188384382);
    }

    public override int Length()
    {
        return 32;
    }

    public override int CopyTo(byte[] output, int offset)
    {
        // The base CopyTo writes 64 bytes here. Bytes 32 to 63 go to the output, so output needs
        // 32 free bytes from offset.
        byte[] array = new byte[64];
        base.CopyTo(array, 0);
        Array.Copy(array, 32, output, offset, 32);
        return 32;
    }

    public override IChainable GetNext()
    {
        return new DigestBuilder(this);
    }
}
