/// <summary>
/// Reads raw bits through the inherited contextTables. DecodeTruncated decodes a truncated binary
/// code: for range 5, bitCount is 3 and threshold is 3, so values 0–2 take two bits and 3–4 take
/// three.
/// </summary>
internal sealed class TruncatedBinaryDecoder : AvifContextSelector {
    public int DecodeSymbol(int bitCount) {
        return contextTables.ReadLiteralBits(bitCount);
    }

    public int ParseSymbol(string name) {
        return GetNamedIndex(name);
    }

    public int DecodeTruncated(int range) {
        int bitCount = checked(BitMath.FloorLog2(range) + 1);
        int threshold = checked((1 << bitCount) - range);
        int value = DecodeSymbol(checked(bitCount - 1));
        if (value < threshold) {
            return value;
        }

        int extraBit = DecodeSymbol(1);
        return checked((value << 1) - threshold + extraBit);
    }
}
