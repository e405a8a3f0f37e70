/*
 * Lists the cipher suites and compression to offer in a TLS handshake and, once a suite and a
 * compression value have been chosen, builds the matching key exchange object, record codec and
 * compression filter. SetDataItem and SetTag store those choices; Root and GetCipher switch on the
 * stored suite, and Reader switches on the stored compression. Each of the three throws an
 * internal error for a value it does not map. Root and GetCipher pass on the holder that Load
 * stored, so Load should run before either of them.
 */
using System.Collections;

internal abstract class TlsHandshakeBase : IDocumentPackage
{
    /// <summary>
    /// Factory that GetCipher asks for the record codec; it is set only by the constructor.
    /// </summary>
    protected CodecFactoryBase Context;
    /// <summary>
    /// Stored by Load and handed to every key exchange object and codec that Root and GetCipher
    /// create; null until Load runs.
    /// </summary>
    protected IContextHolder ContextHolder;
    /// <summary>
    /// Negotiated compression stored by SetTag; Reader switches on it.
    /// </summary>
    protected CompressionMethod4 Compression;
    /// <summary>
    /// Negotiated suite stored by SetDataItem; Root and GetCipher both switch on it.
    /// </summary>
    protected CipherSuiteId CipherSuite;

    public abstract IWriter GetWriter();

    public TlsHandshakeBase(CodecFactoryBase context)
    {
        this.Context = context;
    }

    public virtual void Load(IContextHolder holder)
    {
        this.ContextHolder = holder;
    }

    public virtual CipherSuiteId[] Data()
    {
        // A new array on each call. It lists the DHE suites before the plain RSA ones, with
        // AES-256, AES-128 and then 3DES within each group. The DH and ECDH suites that Root and
        // GetCipher also map are not offered here.
        return new[]
        {
            CipherSuiteId.TLS_DHE_RSA_WITH_AES_256_CBC_SHA,
            CipherSuiteId.TLS_DHE_DSS_WITH_AES_256_CBC_SHA,
            CipherSuiteId.TLS_DHE_RSA_WITH_AES_128_CBC_SHA,
            CipherSuiteId.TLS_DHE_DSS_WITH_AES_128_CBC_SHA,
            CipherSuiteId.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA,
            CipherSuiteId.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA,
            CipherSuiteId.TLS_RSA_WITH_AES_256_CBC_SHA,
            CipherSuiteId.TLS_RSA_WITH_AES_128_CBC_SHA,
            CipherSuiteId.TLS_RSA_WITH_3DES_EDE_CBC_SHA
        };
    }

    public virtual CompressionMethod4[] Tags()
    {
        // One element holding the enum's zero value, since the array is created without
        // initializers.
        return new CompressionMethod4[1];
    }

    public virtual IDictionary GetExtensions()
    {
        // No extensions: callers get null rather than an empty dictionary.
        return null;
    }

    /// <summary>
    /// Ignores its input; like SetFlag and SetProperties, it is an empty virtual hook that
    /// subclasses may override.
    /// </summary>
    public virtual void SetDataBytes(byte[] data)
    {
    }

    public virtual void SetDataItem(CipherSuiteId cipherSuite)
    {
        CipherSuite = cipherSuite;
    }

    public virtual void SetTag(CompressionMethod4 compression)
    {
        Compression = compression;
    }

    public virtual void SetFlag(bool flag)
    {
    }

    public virtual void SetProperties(IDictionary properties)
    {
    }

    public virtual IStreamWriter2 Root()
    {
        // Picks the key exchange object by the suite's exchange method, ignoring the bulk cipher.
        // For example, TLS_DHE_RSA_WITH_AES_128_CBC_SHA goes to CreateStreamCipher with DHE_RSA.
        // Plain RSA suites use CreateNullKeyExchange, which takes no algorithm. Any other suite
        // value throws.
        switch (CipherSuite)
        {
            case CipherSuiteId.TLS_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_RSA_WITH_AES_256_CBC_SHA:
                return CreateNullKeyExchange();
            case CipherSuiteId.TLS_DH_DSS_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DH_DSS_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DH_DSS_WITH_AES_256_CBC_SHA:
                return CreateHashedKeyExchange(AlgorithmKind.DH_DSS);
            case CipherSuiteId.TLS_DH_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DH_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DH_RSA_WITH_AES_256_CBC_SHA:
                return CreateHashedKeyExchange(AlgorithmKind.DH_RSA);
            case CipherSuiteId.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DHE_DSS_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DHE_DSS_WITH_AES_256_CBC_SHA:
                return CreateStreamCipher(AlgorithmKind.DHE_DSS);
            case CipherSuiteId.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DHE_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DHE_RSA_WITH_AES_256_CBC_SHA:
                return CreateStreamCipher(AlgorithmKind.DHE_RSA);
            case CipherSuiteId.TLS_ECDH_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_ECDSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_ECDSA_WITH_AES_256_CBC_SHA:
                return CreateBlockCipher(AlgorithmKind.ECDH_ECDSA);
            case CipherSuiteId.TLS_ECDHE_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA:
                return CreateAeadCipher(AlgorithmKind.ECDHE_ECDSA);
            case CipherSuiteId.TLS_ECDH_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_RSA_WITH_AES_256_CBC_SHA:
                return CreateBlockCipher(AlgorithmKind.ECDH_RSA);
            case CipherSuiteId.TLS_ECDHE_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA:
                return CreateAeadCipher(AlgorithmKind.ECDHE_RSA);
            default:
                throw new ErrorWrapper(ErrorCode.InternalError);
        }
    }

    public virtual IStreamTransform3 Reader()
    {
        // Binary gives a pass-through filter and Text gives a CompressionFilter; any other value
        // throws an internal error.
        if (Compression == CompressionMethod4.Binary)
            return new PassThroughStreamFilter();
        if (Compression == CompressionMethod4.Text)
            return new CompressionFilter();
        throw new ErrorWrapper(ErrorCode.InternalError);
    }

    public virtual IByteTransform GetCipher()
    {
        // Picks the codec by the bulk cipher in the suite alone, ignoring the key exchange, and
        // always pairs it with HmacSha1. For example, TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA yields
        // Aes256Cbc. The three groups cover the same 27 suites that Root maps.
        switch (CipherSuite)
        {
            case CipherSuiteId.TLS_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DH_DSS_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DH_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_RSA_WITH_3DES_EDE_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_RSA_WITH_3DES_EDE_CBC_SHA:
                return Context.CreateCodec(ContextHolder, CodecKind.TripleDesEdeCbc, BoxKind.HmacSha1);
            case CipherSuiteId.TLS_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DH_DSS_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DH_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DHE_DSS_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_DHE_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_ECDSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_RSA_WITH_AES_128_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA:
                return Context.CreateCodec(ContextHolder, CodecKind.Aes128Cbc, BoxKind.HmacSha1);
            case CipherSuiteId.TLS_RSA_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_DH_DSS_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_DH_RSA_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_DHE_DSS_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_DHE_RSA_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_ECDSA_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_ECDH_RSA_WITH_AES_256_CBC_SHA:
            case CipherSuiteId.TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA:
                return Context.CreateCodec(ContextHolder, CodecKind.Aes256Cbc, BoxKind.HmacSha1);
            default:
                throw new ErrorWrapper(ErrorCode.InternalError);
        }
    }

    /// <summary>
    /// Each overridable factory here builds its object from ContextHolder and, except for
    /// CreateNullKeyExchange, from the algorithm Root passes. DH suites come to this one, DHE
    /// suites go to CreateStreamCipher, ECDH suites to CreateBlockCipher and ECDHE suites to
    /// CreateAeadCipher.
    /// </summary>
    protected virtual IStreamWriter2 CreateHashedKeyExchange(AlgorithmKind algorithm)
    {
        return new KeyExchange(ContextHolder, algorithm);
    }

    protected virtual IStreamWriter2 CreateStreamCipher(AlgorithmKind algorithm)
    {
        return new SecureLicenseLoader(ContextHolder, algorithm);
    }

    protected virtual IStreamWriter2 CreateBlockCipher(AlgorithmKind algorithm)
    {
        return new BlockCipherComponent(ContextHolder, algorithm);
    }

    protected virtual IStreamWriter2 CreateAeadCipher(AlgorithmKind algorithm)
    {
        return new SecureStreamLoader(ContextHolder, algorithm);
    }

    protected virtual IStreamWriter2 CreateNullKeyExchange()
    {
        return new KeyExchangeHandler(ContextHolder);
    }
}
