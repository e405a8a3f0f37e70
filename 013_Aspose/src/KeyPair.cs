/// <summary>
/// Holds a pair of keys and transforms data blocks with them.
/// </summary>
internal sealed class KeyPair
{
    internal Zg forwardKey;

    internal Zg reverseKey;

    /// <summary>
    /// key is wrapped as forwardKey and iv as reverseKey; the getters return both unchanged.
    /// </summary>
    public KeyPair(byte[] key, byte[] iv)
    {
        this.forwardKey = new Zg(key);
        this.reverseKey = new Zg(iv);
    }

    /// <summary>
    /// The data is wrapped in a Zg and passed to kvk with reverseKey first. The bytes come from kvm
    /// before kvq is called on both temporaries, leaving the keys untouched.
    /// </summary>
    public byte[] Transform(byte[] data)
    {
        var bytes = new Zg(data);

        var transformed = bytes.kvk(this.reverseKey, this.forwardKey);

        var innerArray = transformed.kvm();

        bytes.kvq();

        transformed.kvq();

        return innerArray;
    }

    public Zg GetForwardKey()
    {
        return this.forwardKey;
    }

    public Zg GetReverseKey()
    {
        return this.reverseKey;
    }
} 
