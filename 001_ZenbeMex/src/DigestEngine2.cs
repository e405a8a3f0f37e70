/*
 * Digest engine with a 32-byte result: WriteHash runs the base hash into a 64-byte buffer and
 * copies out only its last 32 bytes. Copies and clones start from the same fixed initial state and
 * then take over the other engine's state through CopyFrom.
 */
using System;

internal sealed class DigestEngine2 : ByteArrayBase
{
    public DigestEngine2()
        : base(gInitialState)
    {
    }

    public DigestEngine2(DigestEngine2 other)
        : base(gInitialState)
    {
        CopyFrom((IChainable)other);
    }

    public override string AlgorithmName
    {
        get { return StringTable.Get(1246068013); }
    }

    public override int GetHashSize()
    {
        return 32;
    }

    public override int WriteHash(byte[] output, int offset)
    {
        byte[] fullHash = new byte[64];
        base.WriteHash(fullHash, 0);
        Array.Copy(fullHash, 32, output, offset, 32);
        return 32;
    }

    public override IChainable Clone()
    {
        return new DigestEngine2(this);
    }

    private static readonly byte[] gInitialState = new byte[]
    {
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1
    };
}
