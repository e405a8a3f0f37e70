/// <summary>
/// A footer record whose flag constructors store a single data byte; FirstFlag, SecondFlag and
/// ThirdFlag are bits 1, 2 and 4, and TestFlag checks them against ecmc[0].
/// </summary>
internal sealed class FooterRecord : BinaryRecord5
{
    public static readonly byte FirstFlag = 1;

    public static readonly byte SecondFlag = 2;

    public static readonly byte ThirdFlag = 4;

    public FooterRecord(bool first, bool second, byte[] data) : base(RecordKind2.Footer, first, second, data)
    {
    }

    public FooterRecord(bool first, byte flags) : this(first, false, ToBytes(flags))
    {
    }

    /// <summary>
    /// Only the low byte survives the cast, so 0x105 is stored as 5.
    /// </summary>
    public FooterRecord(bool first, int flags) : this(first, false, ToBytes((byte)flags))
    {
    }

    private static byte[] ToBytes(byte value)
    {
        return new byte[]{value};
    }

    public bool HasFirstFlag()
    {
        return TestFlag(FirstFlag);
    }

    public bool TestFlag(byte flag)
    {
        return (ecmc[0] & flag) != 0;
    }
}
