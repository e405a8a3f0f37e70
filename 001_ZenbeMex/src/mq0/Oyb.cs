/*
 * Base for a TLS endpoint. It offers a fixed list of cipher suites and compression methods and
 * records the choices passed to Nyb1RIf and Nyb1RIg. From those choices it builds the matching
 * key-exchange, compressor and cipher objects. The context stored by Nyb1RIa goes into every
 * key-exchange object and into the cipher factory, so it must be set before Nyb1RIj or Nyb1RIm
 * runs. Subclasses supply Nyb1RIk and can replace each builder step through the protected virtual
 * methods.
 */
namespace mq0;


internal abstract class Oyb : Nyb
{
    /// <summary>
    /// Builds the cipher in Nyb1RIm. The parameterless constructor fills it with a new Myb.
    /// </summary>
    protected Lyb bbm;
    /// <summary>
    /// Context stored by Nyb1RIa and handed to every object this class builds.
    /// </summary>
    protected izb b;
    protected Gyb c;
    protected Dyb d;

    public Oyb()
        : this(new Myb())
    { }

    public Oyb(Lyb cipherFactory)
    {
        this.bbm = cipherFactory;
    }

    public virtual void Nyb1RIa(izb context)
    {
        this.b = context;
    }

    public abstract Yyb Nyb1RIk();

    public virtual Dyb[] Nyb1RIb()
    {
        // Listed in preference order: DHE suites before plain RSA, and within each group AES-256,
        // then AES-128, then 3DES. At each DHE strength, RSA comes before DSS. No static DH or
        // elliptic-curve suite is offered, although Nyb1RIj and Nyb1RIm handle them.
        var cipherSuites = new[]
                 {
                     Dyb.TLS_DHE_RSA_WITH_AES_256_CBC_SHA,
                     Dyb.TLS_DHE_DSS_WITH_AES_256_CBC_SHA,
                     Dyb.TLS_DHE_RSA_WITH_AES_128_CBC_SHA,
                     Dyb.TLS_DHE_DSS_WITH_AES_128_CBC_SHA,
                     Dyb.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA,
                     Dyb.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA,
                     Dyb.TLS_RSA_WITH_AES_256_CBC_SHA,
                     Dyb.TLS_RSA_WITH_AES_128_CBC_SHA,
                     Dyb.TLS_RSA_WITH_3DES_EDE_CBC_SHA,
                 };
        return cipherSuites;
    }

    public virtual Gyb[] Nyb1RIc()
    {
        // Only Null is offered, though Nyb1RIl can also build a Deflate compressor if that method
        // is selected.
        var compressionMethods = new[]
                 {
                     Gyb.Null
                 };
        return compressionMethods;
    }

    public virtual System.Collections.IDictionary Nyb1RId()
    {
        return null;
    }

    public virtual void Nyb1RIe(byte[] value)
    {
    }

    /// <summary>
    /// Both Nyb1RIj and Nyb1RIm switch on the suite stored here, so this must be called before
    /// either of them.
    /// </summary>
    public virtual void Nyb1RIf(Dyb cipherSuite)
    {
        this.d = cipherSuite;
    }

    public virtual void Nyb1RIg(Gyb compressionMethod)
    {
        this.c = compressionMethod;
    }

    public virtual void Nyb1RIh(bool value)
    {
    }

    public virtual void Nyb1RIi(System.Collections.IDictionary extensions)
    {
    }

    /// <summary>
    /// Picks the key-exchange builder by the suite's key-exchange family. Plain RSA goes to
    /// Oyb1RIe, static DH to Oyb1RIf, DHE to Oyb1RIg, static ECDH to Oyb1RIh and ECDHE to Oyb1RIi,
    /// each with the matching Xyb value. For example, TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA yields
    /// Oyb1RIi(Xyb.ECDHE_RSA).
    /// </summary>
    public virtual lzb Nyb1RIj()
    {
        switch (this.d)
        {
            case Dyb.TLS_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_RSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIe();

            case Dyb.TLS_DH_DSS_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DH_DSS_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DH_DSS_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIf(Xyb.DH_DSS);

            case Dyb.TLS_DH_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DH_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DH_RSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIf(Xyb.DH_RSA);

            case Dyb.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DHE_DSS_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DHE_DSS_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIg(Xyb.DHE_DSS);

            case Dyb.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DHE_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DHE_RSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIg(Xyb.DHE_RSA);

            case Dyb.TLS_ECDH_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDH_ECDSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDH_ECDSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIh(Xyb.ECDH_ECDSA);

            case Dyb.TLS_ECDHE_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIi(Xyb.ECDHE_ECDSA);

            case Dyb.TLS_ECDH_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDH_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDH_RSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIh(Xyb.ECDH_RSA);

            case Dyb.TLS_ECDHE_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA:
                return this.Oyb1RIi(Xyb.ECDHE_RSA);

            // A suite outside the listed ones ends in wzb carrying InternalError.
            default:
                throw new wzb(wyb.InternalError);
        }
    }

    /// <summary>
    /// Null maps to zzb and Deflate to nzb; any other value throws wzb with InternalError.
    /// </summary>
    public virtual kzb Nyb1RIl()
    {
        switch (this.c)
        {
            case Gyb.Null:
                return new zzb();

            case Gyb.Deflate:
                return new nzb();

            default:
                throw new wzb(wyb.InternalError);
        }
    }

    /// <summary>
    /// Chooses the cipher by the suite's bulk-cipher part alone and ignores its key exchange; every
    /// suite pairs with HmacSha1. For example, TLS_DHE_DSS_WITH_AES_256_CBC_SHA asks the factory
    /// for Aes256Cbc with the stored context.
    /// </summary>
    public virtual gzb Nyb1RIm()
    {
        switch (this.d)
        {
            case Dyb.TLS_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DH_DSS_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DH_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDH_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDHE_ECDSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDH_RSA_WITH_3DES_EDE_CBC_SHA:
            case Dyb.TLS_ECDHE_RSA_WITH_3DES_EDE_CBC_SHA:
                return this.bbm.Lyb1RIa(this.b, Uyb.TripleDesEdeCbc, Ryb.HmacSha1);

            case Dyb.TLS_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DH_DSS_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DH_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DHE_DSS_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_DHE_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDH_ECDSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDH_RSA_WITH_AES_128_CBC_SHA:
            case Dyb.TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA:
                return this.bbm.Lyb1RIa(this.b, Uyb.Aes128Cbc, Ryb.HmacSha1);

            case Dyb.TLS_RSA_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_DH_DSS_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_DH_RSA_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_DHE_DSS_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_DHE_RSA_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_ECDH_ECDSA_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_ECDH_RSA_WITH_AES_256_CBC_SHA:
            case Dyb.TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA:
                return this.bbm.Lyb1RIa(this.b, Uyb.Aes256Cbc, Ryb.HmacSha1);

            default:
                throw new wzb(wyb.InternalError);
        }
    }

    /// <summary>
    /// Each builder passes the stored context. Overriding one changes a single key-exchange family
    /// without touching the suite mapping in Nyb1RIj.
    /// </summary>
    protected virtual lzb Oyb1RIf(Xyb keyExchange)
    {
        return new mzb(this.b, keyExchange);
    }

    protected virtual lzb Oyb1RIg(Xyb keyExchange)
    {
        return new ozb(this.b, keyExchange);
    }

    protected virtual lzb Oyb1RIh(Xyb keyExchange)
    {
        return new szb(this.b, keyExchange);
    }

    protected virtual lzb Oyb1RIi(Xyb keyExchange)
    {
        return new tzb(this.b, keyExchange);
    }

    protected virtual lzb Oyb1RIe()
    {
        return new Bzb(this.b);
    }
}
