/// <summary>
/// Holds the settings of one packed record: an algorithm id, salt, nonce and tag byte arrays,
/// round, block size, iteration and key size values, and the IStringEncoder to use. Every field is
/// readonly and set by the private constructor, so a value is built only by code inside the class,
/// such as the nested EncoderState. Public array getters return the result of ByteUtil.Copy, while
/// the internal getters hand out the stored arrays themselves. EncoderState carries the default
/// settings.
/// </summary>
internal sealed class PackedContainer
{
    private readonly int algorithm;
    private readonly byte[] salt;
    private readonly byte[] nonce;
    private readonly byte[] tag;
    private readonly int rounds;
    private readonly int blockSize;
    private readonly int iterations;
    private readonly int keySize;
    private readonly IStringEncoder provider;

    private PackedContainer(int algorithmId, byte[] saltBytes, byte[] nonceBytes, byte[] tagBytes, int roundCount, int blockSizeValue, int iterationCount, int keySizeValue, IStringEncoder encoder)
    {
        algorithm = algorithmId;
        salt = saltBytes;
        nonce = nonceBytes;
        tag = tagBytes;
        rounds = roundCount;
        blockSize = blockSizeValue;
        iterations = iterationCount;
        keySize = keySizeValue;
        provider = encoder;
    }

    /// <summary>
    /// The selectable algorithm ids. EncoderState defaults to AlgorithmI, which is 1.
    /// </summary>
    public static readonly int AlgorithmD = 0;
    public static readonly int AlgorithmI = 1;
    public static readonly int AlgorithmID = 2;
    public static readonly int LegacyHeaderLength = 16;
    /// <summary>
    /// Also used as EncoderState's default key size, 19.
    /// </summary>
    public static readonly int HeaderLength = 19;

    public IStringEncoder GetProvider()
    {
        return provider;
    }

    /// <summary>
    /// Goes through ByteUtil.Copy, unlike GetSaltBytes below, which returns the stored array
    /// itself, so writes through that getter reach this instance.
    /// </summary>
    public byte[] GetSalt()
    {
        return ByteUtil.Copy(salt);
    }

    public byte[] GetNonce()
    {
        return ByteUtil.Copy(nonce);
    }

    public byte[] GetTag()
    {
        return ByteUtil.Copy(tag);
    }

    public int GetRounds()
    {
        return rounds;
    }

    public int GetIterations()
    {
        return iterations;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }

    public int GetAlgorithm()
    {
        return algorithm;
    }

    public int GetKeySize()
    {
        return keySize;
    }

    internal byte[] GetTagBytes()
    {
        return tag;
    }

    internal byte[] GetSaltBytes()
    {
        return salt;
    }

    internal byte[] GetNonceBytes()
    {
        return nonce;
    }

    public sealed class EncoderState
    {
        /// <summary>
        /// Set only by the constructors; the parameterless one passes DefaultAlgorithm.
        /// </summary>
        private readonly int algorithm;

        public EncoderState() : this(DefaultAlgorithm)
        {
        }

        /// <summary>
        /// The byte arrays start empty rather than null.
        /// </summary>
        private byte[] salt = System.Array.Empty<byte>();
        private byte[] nonce = System.Array.Empty<byte>();
        private byte[] tag = System.Array.Empty<byte>();
        private int rounds = DefaultRounds;
        /// <summary>
        /// The default block size is 1 &lt;&lt; 12 = 4096.
        /// </summary>
        private int blockSize = 1 << DefaultBlockSizeExponent;
        private int iterations = DefaultIterations;
        private int keySize = DefaultKeySize;
        private IStringEncoder provider = TextEncoder.Secondary;

        public EncoderState(int algorithmId)
        {
            algorithm = algorithmId;
        }

        /// <summary>
        /// These static defaults are initialized before any EncoderState is created, so the
        /// instance field initializers above read their final values.
        /// </summary>
        private static readonly int DefaultRounds = 3;
        private static readonly int DefaultBlockSizeExponent = 12;
        private static readonly int DefaultIterations = 1;
        private static readonly int DefaultAlgorithm = PackedContainer.AlgorithmI;
        private static readonly int DefaultKeySize = PackedContainer.HeaderLength;
    }
}
