/*
 * Wraps a curve parameter set found in CurveRegistry and converts between raw bytes, BigNumber
 * values and FieldRecord contexts for it. The constructor parses the parameters once into Key;
 * Parameters.IsRelative() then decides, for key bytes and for WrapKey's length check, whether
 * values are padded to GetByteLength(Key). Encrypt evaluates a FieldKeyGenerator bound to the pair
 * and hands the resulting bytes to the provider as a SharedSecret.
 */
using System;

internal sealed class EncryptionHandler : EncryptionHandlerBase
{
    protected readonly ByteSource3 Provider;
    protected readonly NodeReference Parameters;
    protected readonly RangeDescriptor2 Key;

    public EncryptionHandler(ByteSource3 provider, NodeReference parameters) {
        Provider = provider;
        Parameters = parameters;
        Key = ParseOptions(parameters);
    }

    /// <summary>
    /// Unpadded output is the minimal array from ToByteArray; padded output has the fixed length
    /// GetByteLength gives for the key passed in.
    /// </summary>
    private static byte[] ToBytes(RangeDescriptor2 key, bool padded, BigNumber value) {
        if (!padded)
            return BigIntegerHelpers.ToByteArray(value);

        return BigIntegerHelpers.ToByteArrayPadded(GetByteLength(key), value);
    }

    private static int GetByteLength(RangeDescriptor2 key) {
        return BigIntegerHelpers.LowestSetBit(key.GetSource());
    }

    public static SharedSecret Encrypt(ByteSource3 provider, LayoutSegmentPair pair, FieldRecord record, bool padded) {
        var generator = new FieldKeyGenerator();
        generator.Bind(pair);
        var agreement = generator.Evaluate(record);
        // Padding length comes from the pair's own parameters, not from a handler's Key, since
        // this method is static.
        var bytes = ToBytes(pair.GetParameters(), padded, agreement);
        return provider.CreateSecret(bytes);
    }

    public static RangeDescriptor2 ParseOptions(NodeReference reference) {
        var candidate = CurveRegistry.Find(reference);
        // An unknown reference fails at construction with ArgumentException rather than on first
        // use.
        if (candidate == null)
            throw new ArgumentException(StringTable2.Lookup(-2077822101), StringTable2.Lookup(-2077822072));

        return new RangeDescriptor2(candidate.GetCurve(), candidate.GetGenerator(), candidate.GetOrder(), candidate.GetCofactor());
    }

    public SharedSecret EncryptObject(LayoutSegmentPair pair, FieldRecord record) {
        return Encrypt(Provider, pair, record, Parameters.IsRelative());
    }

    public IByteHolder CreateEncoder() {
        return new KeyExchange(this);
    }

    public BigNumber WrapKey(byte[] data) {
        // Only when padding is in force must the input be exactly GetByteLength(Key) bytes;
        // otherwise any length is accepted.
        if (Parameters.IsRelative() && GetByteLength(Key) != data.Length)
            throw new CodecException2(47);

        return new BigNumber(1, data);
    }

    public FieldRecord CreateContext(byte[] data) {
        try {
            return new FieldRecord(WrapKey(data), Key);
        } catch (Exception ex) {
            throw new CodecException2(40, ex);
        }
    }

    public byte[] GetKeyBytes(BigNumber value) {
        return ToBytes(Key, Parameters.IsRelative(), value);
    }

    public byte[] GetContextBytes(FieldRecord record) {
        // Context bytes are always padded, unlike GetKeyBytes, which follows
        // Parameters.IsRelative().
        return ToBytes(Key, true, record.GetValue());
    }

    public QueryPair CreateFilter() {
        var provider = new LayoutSourceProvider();
        provider.SetValue(new ContextWrapper(Provider.GetRandom(), Key));
        return provider.GetValue();
    }
}
