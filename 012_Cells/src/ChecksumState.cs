internal sealed partial class ChecksumState : Sha512Digest
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Description()
    {
        return StringPool.Lookup(-188288153);
    }

    public override int Length()
    {
        // The digest is 48 bytes long: six 64-bit words of 8 bytes each.
        return 48;
    }

    public override int CopyTo(byte[] output, int offset)
    {
        // Finish runs before the words are read, so the written words cover all the input.
        this.Finish();
        // Only six of the eight hash words are written, at offsets 0 through 40. The output array
        // needs 48 bytes from offset.
        ArrayUtil.StoreUInt64(HashWord0, output, offset);
        ArrayUtil.StoreUInt64(HashWord1, output, offset + 8);
        ArrayUtil.StoreUInt64(HashWord2, output, offset + 16);
        ArrayUtil.StoreUInt64(HashWord3, output, offset + 24);
        ArrayUtil.StoreUInt64(HashWord4, output, offset + 32);
        ArrayUtil.StoreUInt64(HashWord5, output, offset + 40);
        // Resetting after output lets the same instance take new input right away.
        Flush();
        return 48;
    }

    public override void Flush()
    {
        // The base reset runs first, then all eight words get fixed starting values, even though
        // only six of them reach the output.
        base.Flush();
        HashWord0 = 14680500436340154072ul;
        HashWord1 = 7105036623409894663ul;
        HashWord2 = 10473403895298186519ul;
        HashWord3 = 1526699215303891257ul;
        HashWord4 = 7436329637833083697ul;
        HashWord5 = 10282925794625328401ul;
        HashWord6 = 15784041429090275239ul;
        HashWord7 = 5167115440072839076ul;
    }

    public override IChainable GetNext()
    {
        // Passes this instance to a ChecksumState constructor that takes one.
        return new ChecksumState(this);
    }

    public override void SetNext(IChainable other)
    {
        // The cast throws InvalidCastException if other is a different IChainable type.
        ChecksumState state = (ChecksumState)other;
        this.CopyState(state);
    }
}
