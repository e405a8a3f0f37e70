/// <summary>
/// Wraps a DerivedBytesGenerator built over the given digest. Initialize must run first: it casts
/// its argument to KeyedPayload and stores an algorithm identifier, a key size and a secret. Each
/// FillKeyStream call DER-encodes the identifier and the key size into a sequence, reinitializes
/// the inner generator with the secret plus that encoding, and lets it fill the output.
/// </summary>
internal sealed class EncodedStreamWrapper : BlockSource
{
    private readonly BlockSource _generator;
    private ObjectIdentifier _algorithm;
    private int _keySize;
    private byte[] _secret;

    public EncodedStreamWrapper(IByteStream digest)
    {
        this._generator = new DerivedBytesGenerator(digest);
    }

    public void Initialize(BinaryPayloadBase parameters)
    {
        var payload = (KeyedPayload)parameters;
        this._algorithm = payload.GetSource();
        this._keySize = payload.GetLength();
        this._secret = payload.GetData();
    }

    public IByteStream GetCipher => this._generator.GetCipher;

    public int FillKeyStream(byte[] output, int offset, int length)
    {
        var elements = new AsnEncodable[2];
        elements[0] = new CssValueTerm(this._algorithm, EmptyBinaryBlock.Instance);
        elements[1] = new ByteValueEntry(true, 2, new BinaryPartWriter(ToBigEndian(this._keySize)));
        var sequence = new DerSequence(elements);

        this._generator.Initialize(new BinaryPayload(this._secret, sequence.GetDerOrNull()));
        return this._generator.FillKeyStream(output, offset, length);
    }

    /// <summary>
    /// Writes the value most significant byte first, so 256 becomes 00 00 01 00.
    /// </summary>
    private byte[] ToBigEndian(int value)
    {
        var bytes = new byte[4];
        bytes[0] = (byte)(value >> 24);
        bytes[1] = (byte)(value >> 16);
        bytes[2] = (byte)(value >> 8);
        bytes[3] = (byte)value;
        return bytes;
    }
}
