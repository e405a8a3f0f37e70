/*
 * Signs or verifies a byte stream. Bytes given to Write collect in a MemoryStream-based
 * SignatureBuffer, whose cctv overloads receive them together with the key material and context.
 * Initialize picks the mode and must run before GetLength, ReadAll or Verify, since context is
 * unset until then. provider and payload are never both set, so only ReadAll works after a signing
 * Initialize and only Verify after a verifying one.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed partial class SignatureWriter2 : IStreamBuffer2
{
    /// <summary>
    /// spec must be non-null with a null dnwa(). deterministic later decides whether signing keeps
    /// a random source.
    /// </summary>
    public SignatureWriter2(AlgorithmSpec spec, bool deterministic)
    {
        if (spec == null)
        {
            throw new ArgumentNullException("r");
        }
        if (spec.dnwa() != null)
        {
            throw new ArgumentException("r is not raw resource.", "r");
        }
        this.spec = spec;
        this.deterministic = deterministic;
    }

    public string DisplayName
    {
        get
        {
            return this.spec.dnvy();
        }
    }

    /// <summary>
    /// An optional BufferedByteSource wrapper supplies up to 255 extra bytes and is unwrapped
    /// first. In signing mode a WrappedSource may then add a RandomSource. CreateContext checks
    /// that the key's emms() shares spec's preset.
    /// </summary>
    public void Initialize(bool forSigning, ICipherParameters2 parameters)
    {
        byte[] array = null;
        BufferedByteSource source = parameters as BufferedByteSource;
        if (source != null)
        {
            if (source.GetLength() > 255)
            {
                throw new ArgumentOutOfRangeException("key", "Key cannot be longer than 255 bytes.");
            }
            array = source.GetData();
            parameters = source.GetInner();
        }
        if (forSigning)
        {
            RandomSource randomSource = null;
            WrappedSource wrapped = parameters as WrappedSource;
            if (wrapped != null)
            {
                randomSource = wrapped.GetOptions();
                parameters = wrapped.GetInnerSource();
            }
            this.provider = (SigningDataProvider)parameters;
            this.payload = null;
            // ObjectFactory.EnsureDefault receives the RandomSource, which is null when no
            // WrappedSource was supplied.
            this.random = (this.deterministic ? null : ObjectFactory.EnsureDefault(randomSource));
            this.context = this.CreateContext(this.provider.emms());
        }
        else
        {
            this.provider = null;
            this.payload = (TaggedPayload)parameters;
            this.random = null;
            this.context = this.CreateContext(this.payload.emms());
        }
        // The extracted bytes, or an empty array when there were none, reach the buffer only after
        // the mode fields are set.
        this.buffer.cctv(array ?? Array.Empty<byte>());
    }

    public void Write(byte value)
    {
        this.buffer.WriteByte(value);
    }

    public void Write(byte[] data, int offset, int count)
    {
        this.buffer.Write(data, offset, count);
    }

    public int GetLength()
    {
        return this.context.bjrw;
    }

    public byte[] ReadAll()
    {
        if (this.provider == null)
        {
            throw new InvalidOperationException("Cannot load license from output stream.");
        }
        return this.buffer.cctv(this.provider, this.context, this.random);
    }

    public bool Verify(byte[] signature)
    {
        if (this.payload == null)
        {
            throw new InvalidOperationException("Cannot save license to input stream.");
        }
        return this.buffer.cctv(this.payload, this.context, signature);
    }

    public void Reset()
    {
        this.buffer.cctv();
    }

    /// <summary>
    /// Rejects a key whose dnwb() preset differs, by !=, from spec's preset; otherwise that
    /// preset's factory becomes the context.
    /// </summary>
    private CryptoContext CreateContext(AlgorithmSpec algorithm)
    {
        ImagePreset preset = algorithm.dnwb();
        if (preset != this.spec.dnwb())
        {
            throw new ArgumentException("The resource does not belong to serialization context.", "lr");
        }
        return preset.GetFactory();
    }

    private readonly AlgorithmSpec spec;

    private readonly bool deterministic;

    private SigningDataProvider provider;

    private TaggedPayload payload;

    private RandomSource random;

    private CryptoContext context;

    private readonly SignatureWriter2.SignatureBuffer buffer = new SignatureWriter2.SignatureBuffer();

    private sealed partial class SignatureBuffer : MemoryStream
    {
        public SignatureBuffer()
        {
        }

        /// <summary>
        /// The attribute hides this field from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int offset;
    }
}
