/// <summary>
/// Produces a 48-byte digest on top of lhs. Finish calls cppw, writes the first six of its eight
/// 64-bit state words big-endian, and then resets, so the same object can start a new input. Reset
/// reloads all eight words with fixed starting values after the base reset. Clone and CopyFrom
/// carry the state over through the base copy constructor and cppw(source).
/// </summary>
internal sealed class FixedLengthDigest : lhs
{
    public FixedLengthDigest()
    {
    }

    public FixedLengthDigest(FixedLengthDigest lhs)
        : base(lhs)
    {
    }

    public override string GetAlgorithmName()
    {
        return StringTable2.Lookup(-2076676712);
    }

    public override int GetDigestSize()
    {
        return 48;
    }

    public override int Finish(byte[] dest, int offset)
    {
        cppw();

        // The six words go to offsets 0, 8, 16, 24, 32 and 40, which is 6 × 8 = 48 bytes. The
        // destination therefore needs at least offset + 48 bytes from offset onward.
        EndianBitConverter.WriteUInt64BigEndianAt(cppl, dest, offset);
        EndianBitConverter.WriteUInt64BigEndianAt(cppm, dest, offset + 8);
        EndianBitConverter.WriteUInt64BigEndianAt(cppn, dest, offset + 16);
        EndianBitConverter.WriteUInt64BigEndianAt(cppo, dest, offset + 24);
        EndianBitConverter.WriteUInt64BigEndianAt(cppp, dest, offset + 32);
        EndianBitConverter.WriteUInt64BigEndianAt(cppq, dest, offset + 40);

        // Because of this reset, the state read after Finish holds the starting values, not the
        // data that was just hashed.
        Reset();

        return 48;
    }

    public override void Reset()
    {
        base.Reset();

        // All eight words are reloaded, including cppr and cpps, which Finish never writes out.
        cppl = 14680500436340154072UL;
        cppm = 7105036623409894663UL;
        cppn = 10473403895298186519UL;
        cppo = 1526699215303891257UL;
        cppp = 7436329637833083697UL;
        cppq = 10282925794625328401UL;
        cppr = 15784041429090275239UL;
        cpps = 5167115440072839076UL;
    }

    public override INodeCloner Clone()
    {
        return new FixedLengthDigest(this);
    }

    public override void CopyFrom(INodeCloner other)
    {
        // The cast throws InvalidCastException when other is not a FixedLengthDigest.
        FixedLengthDigest source = (FixedLengthDigest)other;
        this.cppw(source);
    }
}
