/// <summary>
/// Holds a byte key as two parts. The parts are either given separately or split from one combined
/// array, and CombineParts joins them again. Each array goes through ByteArrayHelper on the way in
/// and on the way out.
/// </summary>
internal sealed class ChecksumInfo : CryptoKeyBase2 {
    internal readonly byte[] firstPart;

    internal readonly byte[] secondPart;

    public ChecksumInfo(AlignMode mode, byte[] first, byte[] second) : base(false, mode) {
        firstPart = ByteArrayHelper.Clone(first);
        secondPart = ByteArrayHelper.Clone(second);
    }

    public ChecksumInfo(AlignMode mode, byte[] combined) : base(false, mode) {
        // The first 32 bytes become the first part and the rest become the second. This is the
        // reverse of CombineParts.
        firstPart = ByteArrayHelper.CopyRange(combined, 0, 32);
        secondPart = ByteArrayHelper.CopyRange(combined, 32, combined.Length);
    }

    internal static byte[] Combine(byte[] first, byte[] second) {
        return ByteArrayHelper.Concat(first, second);
    }

    public byte[] CombineParts() {
        return Combine(firstPart, secondPart);
    }

    public byte[] GetFirstHalf() {
        return ByteArrayHelper.Clone(firstPart);
    }

    public byte[] GetSecondHalf() {
        return ByteArrayHelper.Clone(secondPart);
    }
}
