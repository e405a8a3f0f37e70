/*
 * Tracks one key-exchange session, which must first be started with Begin and then finished with
 * Complete. The data, encrypt and decrypt calls all require a completed session and read their
 * inputs from the Document4 state that Begin creates. The state and the completed flag are read
 * and written under lock(this), while the key and tag setters are plain assignments. Each instance
 * gets a 16-byte session id built from a process-wide counter, the current time and the key type.
 */
using System;

internal abstract class CipherSession : Source3
{
    [System.Runtime.CompilerServices.SpecialName]
    public abstract bool IsReady();

    /// <summary>
    /// The counter starts at the current tick count and Interlocked.Increment gives every call a
    /// distinct value, even across threads.
    /// </summary>
    private static long counter = DateTime.UtcNow.Ticks;

    private static long NextCounter()
    {
        return System.Threading.Interlocked.Increment(ref CipherSession.counter);
    }

    private static IRandomBytes CreateSessionId(IBitSet context, int keyType)
    {
        byte[] seed = new byte[16];

        // The first 8 bytes hold the counter value and the last 8 the current ticks, so two
        // sessions built in the same tick still differ.
        ByteConverter.bxnh((UInt64)NextCounter(), seed, 0);
        ByteConverter.bxnh((UInt64)DateTime.UtcNow.Ticks, seed, 8);

        // The top bit of the first byte is replaced with the low bit of keyType: with seed[0] =
        // 0x3A and keyType 1 it becomes 0xBA. Only bit 0 of keyType survives the byte cast, so
        // keyType 2 leaves the bit clear.
        seed[0] &= 127;
        seed[0] |= (byte)(keyType << 7);

        return context.GetBytes(seed);
    }

    private readonly IBitSet context;
    private readonly int keyType;
    private readonly IRandomBytes sessionId;
    private Document4 state;
    private CharContext[] keys;
    private CharContext clientKey;
    private CharContext serverKey;
    private IKeyStore signature;
    private object tag;
    private bool completed;

    internal CipherSession(IBitSet engine, int keyType)
    {
        this.context = engine;
        this.keyType = keyType;
        this.sessionId = CreateSessionId(engine, keyType);
    }

    internal void Begin(tfn token)
    {
        lock (this)
        {
            // A second Begin on the same session fails, so the state is created only once.
            if (state != null)
            {
                throw new DecryptionException(80, StringTable.cgza(1246223946));
            }
            state = new Document4();
            state.cevq = this.keyType;
        }
        // The token callback runs outside the lock, after the state is visible to other threads.
        token.bubv();
    }

    internal void Complete(tfn token, IKeyStore message)
    {
        lock (this)
        {
            // Complete before Begin is rejected with the same error code that Begin uses.
            if (state == null)
            {
                throw new DecryptionException(80);
            }
            this.signature = message;
            this.completed = true;
        }
        token.eeia();
    }

    internal bool IsActive()
    {
        lock (this)
        {
            return this.completed;
        }
    }

    internal bool IsPending()
    {
        lock (this)
        {
            return (!completed && state != null);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IBitSet GetContext()
    {
        return this.context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual IRandomBytes GetSessionId()
    {
        return this.sessionId;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Document4 GetState()
    {
        lock (this)
        {
            return this.state;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual CharContext[] GetKeys()
    {
        return keys;
    }

    internal void SetKeys(CharContext[] value)
    {
        keys = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual CharContext GetClientKey()
    {
        return clientKey;
    }

    internal void SetClientKey(CharContext value)
    {
        clientKey = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual CharContext GetServerKey()
    {
        return serverKey;
    }

    internal void SetServerKey(CharContext value)
    {
        serverKey = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual CharContext GetPrimaryKey()
    {
        // This reads the state and so requires Begin to have run first.
        return GetState().ceyu();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual IKeyStore GetValidSignature()
    {
        IKeyStore result = GetSignature();
        if (result == null || !result.IsExpired())
            return null;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual IKeyStore GetSignature()
    {
        return signature;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual object GetTag()
    {
        return tag;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetTag(object value)
    {
        tag = value;
    }

    public virtual byte[] GetDataByIndex(int which)
    {
        if (!IsActive())
        {
            throw new System.InvalidOperationException(StringTable.cgza(1246223914));
        }

        Document4 p = GetState();
        // Index 3 bypasses the checks below and derives 32 bytes through DecryptData, using the
        // fixed algorithm string and BinaryIO.eoqp as ukm.
        if (3 == which)
        {
            return DecryptData(StringTable.cgza(1246223841), BinaryIO.eoqp, 32);
        }

        // When eoqz holds for ceyu, indexes 0 and 1 yield null. Index 0 also yields null when eoqx
        // rejects its bytes, and any other index throws NotSupportedException.
        if (BinaryIO.eoqz(p.ceyu()))
            return null;

        switch (which)
        {
            case 0:
                {
                    byte[] ukm = p.cezk();
                    if (BinaryIO.eoqx(ukm))
                        return null;
                    return ArrayComparer.bxfv(ukm);
                }
            case 1:
                {
                    byte[] src = p.cezl();
                    return ArrayComparer.bxfv(src);
                }
        }
        throw new NotSupportedException();
    }

    public virtual byte[] EncryptData(string content_encryption_algorithm,
        byte[] ukm, int session_size)
    {
        if (!IsActive())
        {
            throw new System.InvalidOperationException(StringTable.cgza(1246223810));
        }
        Document4 p = GetState();

        // ValidateKey throws if the state has no ceyd value, so a missing key fails with
        // InvalidOperationException before any processing.
        return ProcessBlock(ValidateKey(p.ceyd()), p.ceyy(),
            content_encryption_algorithm, ukm, session_size);
    }

    public virtual byte[] DecryptData(string oid_key_wrap_algorithm,
        byte[] ukm, int cek_size)
    {
        if (!IsActive())
        {
            throw new System.InvalidOperationException(StringTable.cgza(1246223751));
        }
        Document4 p = GetState();
        // The state must pass ceyk, on top of being active.
        if (!p.ceyk())
        {
            throw new System.InvalidOperationException(StringTable.cgza(1246223674));
        }
        // Two paths exist: when eoqz holds for ceyu, the result goes through ProcessBlock with
        // ceyf. Otherwise keying material is first derived from the state and ukm, then combined
        // with ceys through another eoqw overload.
        if (BinaryIO.eoqz(p.ceyu()))
        {
            return ProcessBlock(ValidateServerKey(p.ceyf()), p.ceyy(),
                oid_key_wrap_algorithm, ukm, cek_size);
        }

        byte[] keyingMaterial = BinaryIO.eoqw(p, ukm);
        return BinaryIO.eoqw(p, ValidateServerKey(p.ceys()),
            oid_key_wrap_algorithm, keyingMaterial, cek_size).ToBytes();
    }

    protected virtual byte[] ProcessBlock(IBinaryWriter der_OID_algorithm, int pkcsKeyAlgorithm,
        string content_encryption_algorithm, byte[] ukm, int session_size)
    {
        // A null ukm is replaced by BinaryIO.eoqp, while a non-null ukm must have a length that
        // eora accepts.
        if (ukm == null)
        {
            ukm = BinaryIO.eoqp;
        }
        else if (!BinaryIO.eora(ukm.Length))
        {
            throw new ArgumentException(StringTable.cgza(1246223621), StringTable.cgza(1246223562));
        }

        IByteStream der_encoder = GetContext().GetItem(pkcsKeyAlgorithm);
        // This first aaur result is taken before any ukm is written, and it feeds eoqw. The later
        // call only replaces der_ukm.
        byte[] der_attrParts = der_encoder.aaur();
        IBinaryWriter der_oid_attrParts = BinaryIO.eoqw(GetState(), der_OID_algorithm,
            content_encryption_algorithm, der_attrParts);
        byte[] der_ukm = der_attrParts;
        // An empty ukm skips the extra write, so der_ukm stays equal to der_attrParts.
        if (ukm.Length != 0)
        {
            der_encoder.aaur(ukm, 0, ukm.Length);
            der_ukm = der_encoder.aaur();
        }
        byte[] result = fvb.bmfz(der_oid_attrParts, pkcsKeyAlgorithm,
            StringTable.cgza(1246223559),
            der_ukm, session_size).ToBytes();
        return result;
    }

    /// <summary>
    /// Virtual hook that turns a missing key into InvalidOperationException. Subclasses can
    /// override it to supply or check the key differently.
    /// </summary>
    protected virtual IBinaryWriter ValidateKey(IBinaryWriter der_OID_algorithm)
    {
        if (der_OID_algorithm == null)
        {
            throw new InvalidOperationException(StringTable.cgza(1246223536));
        }
        return der_OID_algorithm;
    }

    protected virtual IBinaryWriter ValidateServerKey(IBinaryWriter der_OID_algorithm)
    {
        if (der_OID_algorithm == null)
        {
            throw new InvalidOperationException(StringTable.cgza(1246223476));
        }
        return der_OID_algorithm;
    }
}
