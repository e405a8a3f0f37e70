/// <summary>
/// Key made of two byte arrays, passed to the base with false and owner. The second constructor
/// splits one combined array at offset 32. CombineParts joins the two parts back together through
/// ArrayComparer.bxfz.
/// </summary>
internal sealed class SplitKey : mec
{
    internal readonly byte[] firstPart;
    internal readonly byte[] secondPart;

    public SplitKey(fhn owner, byte[] first, byte[] second) : base(false, owner)
    {
        firstPart = ArrayComparer.bxfv(first);
        secondPart = ArrayComparer.bxfv(second);
    }

    public SplitKey(fhn owner, byte[] combined) : base(false, owner)
    {
        firstPart = ArrayComparer.bxfw(combined, 0, 32);
        secondPart = ArrayComparer.bxfw(combined, 32, combined.Length);
    }

    internal static byte[] Combine(byte[] first, byte[] second) => ArrayComparer.bxfz(first, second);

    public byte[] CombineParts() => Combine(firstPart, secondPart);

    public byte[] GetFirstPart() => ArrayComparer.bxfv(firstPart);

    public byte[] GetSecondPart() => ArrayComparer.bxfv(secondPart);
}
