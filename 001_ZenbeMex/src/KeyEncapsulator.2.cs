/// <summary>
/// Produces a key encapsulation: SetValue stores a random source and parameters taken from the
/// item, then each GetValue call fills fresh encapsulation and secret buffers and returns them
/// paired. SetValue must run first.
/// </summary>
internal sealed class KeyEncapsulator : IValueHolder4 {
    private RandomSource3 random;
    private PixelFormat2 parameters;
    public KeyEncapsulator() {
    }
    public void SetValue(CountedItem d) {
        random = d.GetSource();
        // The item must also implement IKeyHolder2, or this cast throws InvalidCastException.
        parameters = ((IKeyHolder2)(object)d).GetParameters();
    }
    public QueryPair GetValue() {
        CodecBinding codec = parameters.CreateCodec();
        byte[] secret = new byte[codec.GetSecretLength()];
        byte[] encapsulation = new byte[codec.GetEncapsulationLength()];
        // Fills both buffers, which are sized by the codec's reported lengths.
        codec.Encapsulate(encapsulation, secret, random);
        CipherText cipherText = new CipherText(parameters, encapsulation);
        KeyDataBlob keyData = new KeyDataBlob(parameters, secret);
        return new QueryPair(cipherText, keyData);
    }
}
