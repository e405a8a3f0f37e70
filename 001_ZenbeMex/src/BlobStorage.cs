/// <summary>
/// Stores a byte array under key 12 of an integer-keyed dictionary after passing it through
/// EncodeBytes, and reads it back through DecodeBytes. It also reads and writes a BigNumber block
/// on a stream, and tests whether the kind that awyw gives for a code lies from 21 to 23.
/// </summary>
internal abstract class BlobStorage {
    protected BlobStorage() {
    }
    public static void StoreInDictionary(System.Collections.Generic.IDictionary<int, byte[]> entries, byte[] data) {
        entries[12] = EncodeBytes(data);
    }
    public static byte[] LoadFromDictionary(System.Collections.Generic.IDictionary<int, byte[]> entries) {
        // Returns null when awyf gives nothing for key 12, so DecodeBytes only sees a non-null
        // entry and cannot throw on a missing one.
        byte[] stored = ArrayHelper.awyf(entries, 12);
        if (stored != null) {
            return DecodeBytes(stored);
        }
        return null;
    }
    public static byte[] EncodeBytes(byte[] data) {
        if (data == null) {
            throw new CodecException2((short)80);
        }
        return ArrayHelper.awyh(data);
    }
    public static byte[] DecodeBytes(byte[] data) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077849281));
        }
        return ArrayHelper.awyf(data, 1);
    }
    public static BigNumber ReadBlock(System.IO.Stream stream) {
        return new BigNumber(1, ArrayHelper.awyg(stream, 1));
    }
    public static void WriteBlock(BigNumber value, System.IO.Stream stream) {
        ArrayHelper.awyg(BigIntegerHelpers.ToByteArray(value), stream);
    }
    /// <summary>
    /// The check is inclusive at both ends: kinds 21, 22 and 23 give true, while 20 or 24 give
    /// false.
    /// </summary>
    public static bool IsCodeInRange(int code) {
        int kind = ArrayHelper.awyw(code);
        if (kind >= 21 && kind <= 23) {
            return true;
        }
        return false;
    }
}
