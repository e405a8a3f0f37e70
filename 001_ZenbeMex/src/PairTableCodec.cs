/// <summary>
/// Reads and writes a code pair as two big numbers and maps it to a SeriesRef. A pair equal to one
/// of the five standard entries is stored as a code from 256 to 260, and any other pair as a
/// SeriesRef holding the pair itself; GetCodePair turns either form back into a CodePair.
/// IsSupportedCode checks a separate set of base codes.
/// </summary>
internal abstract class PairTableCodec {
    protected PairTableCodec() {
    }
    /// <summary>
    /// Negative type codes and type codes with a key length below 1 give null; otherwise the flag
    /// is read from the store.
    /// </summary>
    public static SeriesRef CreateFromTypeCode(IChunkStore store, int typeCode) {
        if (typeCode < 0 || KeyTypes.GetKeyLength(typeCode) < 1) {
            return null;
        }
        bool flag = BigEndianWriter.GetFlag(store);
        return new SeriesRef(typeCode, flag);
    }
    /// <summary>
    /// A non-negative index resolves through GetKnownCodec, which gives null for any index outside
    /// 256 to 260.
    /// </summary>
    public static CodePair GetCodePair(SeriesRef reference) {
        int index = reference.GetIndex();
        if (index >= 0) {
            return GetKnownCodec(index);
        }
        return reference.GetSource();
    }
    public static CodePair GetKnownCodec(int code) {
        switch (code) {
        case 256:
            return KnownCodePairs.Standard1;
        case 257:
            return KnownCodePairs.Standard2;
        case 258:
            return KnownCodePairs.Standard3;
        case 259:
            return KnownCodePairs.Standard4;
        case 260:
            return KnownCodePairs.Standard5;
        default:
            return null;
        }
    }
    public static int IsCodeFlag(int code) {
        return IsSupportedCode(code) ? 1 : 0;
    }
    public static bool IsSupportedCode(int code) {
        int baseCode = BigEndianWriter.GetBaseCode(code);
        switch (baseCode) {
        case 3:
        case 5:
        case 7:
        case 9:
        case 11:
        case 14:
            return true;
        default:
            return false;
        }
    }
    /// <summary>
    /// Only the five standard pairs are tried: numbers equal to Standard3's pair give 258, and no
    /// match gives -1.
    /// </summary>
    public static int FindCodeIndex(BigNumber2 first, BigNumber2 second) {
        foreach (int code in new int[]{256, 257, 258, 259, 260}) {
            CodePair pair = GetKnownCodec(code);
            if (pair != null && pair.GetFirst().Equals(first) && pair.GetSecond().Equals(second)) {
                return code;
            }
        }
        return -1;
    }
    /// <summary>
    /// Tries the standard pairs, then the eight extended ones, and returns the first pair whose two
    /// numbers equal the inputs.
    /// </summary>
    public static CodePair FindKnownCodec(BigNumber2 first, BigNumber2 second) {
        foreach (CodePair pair in new CodePair[]{KnownCodePairs.Standard1, KnownCodePairs.Standard2, KnownCodePairs.Standard3, KnownCodePairs.Standard4, KnownCodePairs.Standard5, KnownCodePairs.Extended1, KnownCodePairs.Extended2, KnownCodePairs.Extended3, KnownCodePairs.Extended4, KnownCodePairs.Extended5, KnownCodePairs.Extended6, KnownCodePairs.Extended7, KnownCodePairs.Extended8}) {
            if (pair != null && pair.GetFirst().Equals(first) && pair.GetSecond().Equals(second)) {
                return pair;
            }
        }
        return null;
    }
    /// <summary>
    /// A pair that isn't a standard code becomes a known extended pair or a new CodePair, and the
    /// validator must accept it or error 71 is thrown. A standard code is accepted when the store
    /// allows every code (a null list) or lists that code; otherwise error 47 is thrown.
    /// </summary>
    public static SeriesRef ReadCode(IChunkStore store, ITokenValidator validator, System.IO.Stream stream) {
        BigNumber2 first = ReadPair(stream);
        BigNumber2 second = ReadPair(stream);
        int index = FindCodeIndex(first, second);
        CodePair pair;
        if (index < 0) {
            pair = FindKnownCodec(first, second);
            if (pair == null) {
                pair = new CodePair(first, null, second, 0);
            }
            if (!validator.Validate(pair)) {
                throw new ErrorCodeException((short)71);
            }
            return new SeriesRef(pair);
        }
        int[] allowedCodes = store.GetOptions().GetAllowedCodes();
        if (allowedCodes == null || ByteUtil.Contains(allowedCodes, index)) {
            return new SeriesRef(index, false);
        }
        throw new ErrorCodeException((short)47);
    }
    public static BigNumber2 ReadPair(System.IO.Stream stream) {
        return new BigNumber2(1, BigEndianWriter.ReadBytes(stream, 1));
    }
    /// <summary>
    /// Writes the two numbers in the same order in which ReadCode reads them.
    /// </summary>
    public static void WriteCode(SeriesRef reference, System.IO.Stream stream) {
        CodePair pair = GetCodePair(reference);
        WritePair(pair.GetFirst(), stream);
        WritePair(pair.GetSecond(), stream);
    }
    public static void WritePair(BigNumber2 value, System.IO.Stream stream) {
        BigEndianWriter.WriteBytes(BigMath.ToBytes(value), stream);
    }
}
