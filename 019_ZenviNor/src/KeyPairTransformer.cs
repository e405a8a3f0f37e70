/// <summary>
/// Holds two KeyValue instances built from byte arrays. Transform wraps the input, calls fcvp with
/// the second then first key, returns fcvi's bytes, and calls fcvm on both temporaries.
/// </summary>
internal sealed class KeyPairTransformer
{
    internal KeyValue firstKey;
    internal KeyValue secondKey;

    public KeyPairTransformer(byte[] a, byte[] b)
    {
        this.firstKey = new KeyValue(a);
        this.secondKey = new KeyValue(b);
    }

    public byte[] Transform(byte[] a)
    {
        byte[] bytes;
        KeyValue b = new KeyValue(a);
        KeyValue result = b.fcvp(this.secondKey, this.firstKey);
        bytes = result.fcvi();
        b.fcvm();
        result.fcvm();
        return bytes;
    }

    public KeyValue GetFirstKey() => 
        this.firstKey;

    public KeyValue GetSecondKey() => 
        this.secondKey;
}
