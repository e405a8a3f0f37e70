/*
 * Wraps and unwraps data with a CipherFeedbackTransform over a BlockEngine, an 8-byte IV and an
 * 8-byte checksum. Init sets the direction and key, and it either makes a random IV or takes a
 * supplied one. Wrap appends the checksum and encrypts under the IV, then puts the IV in front,
 * reverses the array and encrypts again under the fixed DefaultIv. ProcessBlock undoes these steps
 * in reverse order and checks the checksum. The engine, key, IV and digest are fields shared by
 * these calls, so Init must run first.
 */
using System;

internal sealed class MacCipher : IStreamCodec2
{
    public MacCipher() { }

    public void Init(bool d, ICipherParameters e)
    {
        this.forWrapping = d;
        this.engine = new CipherFeedbackTransform(new BlockEngine());
        RandomSource3 random = null;
        // Parameters that carry a random source are unwrapped first; that source, or null, feeds
        // the IV generator below.
        CipherParameters2 withRandom = e as CipherParameters2;
        if (withRandom != null)
        {
            e = withRandom.GetParameters();
            random = withRandom.GetRandom();
        }
        KeyParameter keyParameter = e as KeyParameter;
        if (keyParameter != null)
        {
            this.key = keyParameter;
            // Wrapping with a bare key gets a fresh random 8-byte IV; unwrapping needs no IV here
            // because ProcessBlock reads it from the wrapped data.
            if (this.forWrapping)
            {
                this.iv = new byte[8];
                KeyFactory.GetSecureRandom(random).NextBytes(this.iv);
                this.ivParameters = new ByteWrapper2(this.key, this.iv);
                return;
            }
        }
        else
        {
            ByteWrapper2 wrapper = e as ByteWrapper2;
            if (wrapper != null)
            {
                // A key with its own IV is accepted only for wrapping, and that IV must be exactly
                // 8 bytes.
                if (!d)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2078004374));
                }
                this.ivParameters = wrapper;
                this.iv = wrapper.ToArray();
                this.key = (KeyParameter)wrapper.GetInner();
                if (this.iv.Length != 8)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2078004295), StringTable2.Lookup(-2078004320));
                }
            }
        }
    }

    public string AlgorithmName()
    {
        return StringTable2.Lookup(-2078004389);
    }

    public byte[] Wrap(byte[] d, int e, int x)
    {
        if (!this.forWrapping)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2078004259));
        }
        byte[] array = new byte[x];
        Array.Copy(d, e, array, 0, x);
        byte[] array2 = this.ComputeChecksum(array);
        byte[] array3 = new byte[array.Length + array2.Length];
        Array.Copy(array, 0, array3, 0, array.Length);
        Array.Copy(array2, 0, array3, array.Length, array2.Length);
        // Data plus checksum must fill whole blocks. With a size of 8, 16 input bytes plus 8
        // checksum bytes give 24 and pass, while 10 give 18 and throw.
        int num = this.engine.GetHashSize();
        if (array3.Length % num != 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2078004238));
        }
        this.engine.Initialize(true, this.ivParameters);
        byte[] array4 = new byte[array3.Length];
        for (int i = 0; i != array3.Length; i += num)
        {
            this.engine.Transform(array3, i, array4, i);
        }
        byte[] array5 = new byte[this.iv.Length + array4.Length];
        Array.Copy(this.iv, 0, array5, 0, this.iv.Length);
        Array.Copy(array4, 0, array5, this.iv.Length, array4.Length);
        // The IV-prefixed ciphertext is reversed before the second pass under DefaultIv;
        // ProcessBlock reverses it back after its first decryption, so both sides must keep this
        // order.
        Array.Reverse(array5);
        ByteWrapper2 obj = new ByteWrapper2(this.key, MacCipher.DefaultIv);
        this.engine.Initialize(true, obj);
        for (int j = 0; j != array5.Length; j += num)
        {
            this.engine.Transform(array5, j, array5, j);
        }
        return array5;
    }

    public byte[] ProcessBlock(byte[] d, int e, int x)
    {
        if (this.forWrapping)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2078004713));
        }
        if (d == null)
        {
            throw new CipherException2(StringTable2.Lookup(-2078004686));
        }
        int num = this.engine.GetHashSize();
        if (x % num != 0)
        {
            throw new CipherException2(StringTable2.Lookup(-2078004655) + num);
        }
        ByteWrapper2 obj = new ByteWrapper2(this.key, MacCipher.DefaultIv);
        this.engine.Initialize(false, obj);
        byte[] array = new byte[x];
        for (int i = 0; i != array.Length; i += num)
        {
            this.engine.Transform(d, e + i, array, i);
        }
        // Once the outer layer and the reversal are undone, the first 8 bytes are the IV. For
        // example, 40 input bytes leave 32 of inner ciphertext, which decrypt to 24 bytes of data
        // and 8 of checksum.
        Array.Reverse(array);
        this.iv = new byte[8];
        byte[] array2 = new byte[array.Length - 8];
        Array.Copy(array, 0, this.iv, 0, 8);
        Array.Copy(array, 8, array2, 0, array.Length - 8);
        this.ivParameters = new ByteWrapper2(this.key, this.iv);
        this.engine.Initialize(false, this.ivParameters);
        byte[] array3 = new byte[array2.Length];
        for (int j = 0; j != array3.Length; j += num)
        {
            this.engine.Transform(array2, j, array3, j);
        }
        byte[] array4 = new byte[array3.Length - 8];
        byte[] array5 = new byte[8];
        Array.Copy(array3, 0, array4, 0, array3.Length - 8);
        Array.Copy(array3, array3.Length - 8, array5, 0, 8);
        // The trailing 8 bytes must equal the checksum recomputed over the rest, or the unwrap
        // fails.
        if (!this.VerifyChecksum(array4, array5))
        {
            throw new CipherException2(StringTable2.Lookup(-2078004617));
        }
        return array4;
    }

    private byte[] ComputeChecksum(byte[] d)
    {
        // The shared digest takes the whole input, and its 20-byte result is cut to the first 8
        // bytes.
        this.digest.WriteChunk(d, 0, d.Length);
        this.digest.ReadInto(this.digestBuffer, 0);
        byte[] array = new byte[8];
        Array.Copy(this.digestBuffer, 0, array, 0, 8);
        return array;
    }

    private bool VerifyChecksum(byte[] d, byte[] e)
    {
        return ByteArrayHelper.AreEqual(this.ComputeChecksum(d), e);
    }

    private CipherFeedbackTransform engine;

    private KeyParameter key;

    private ByteWrapper2 ivParameters;

    private byte[] iv;

    private bool forWrapping;

    private readonly IByteStream digest = new Sha1Digest();

    private readonly byte[] digestBuffer = new byte[20];

    private static readonly byte[] DefaultIv = new byte[]
    {
        74,
        221,
        162,
        44,
        121,
        232,
        33,
        5
    };
}
