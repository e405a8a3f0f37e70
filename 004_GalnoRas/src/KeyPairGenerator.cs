/*
 * Generates DSA domain parameters p, q and g by a seeded search. Initialize must run before
 * GenerateKeyPair; it checks the modulus size and stores the settings that the generation methods
 * read. GenerateKeyPair picks the SHA-1 or SHA-256 search by size. Each search draws a random
 * seed, derives a probable prime q from its hash, then hashes successive seed increments into
 * candidates for p until one is prime with q dividing p-1. It then picks g and returns p, q and g
 * with the seed and counter that produced them.
 */
using System;

/// <summary>
/// Generates DSA domain parameters
/// </summary>
internal sealed class KeyPairGenerator
{
    /// <summary>
    /// _size is the bit length of p and _n is the bit length of q; _certainty is passed to every
    /// IsProbablePrime call and _random supplies the seeds and the generator candidates.
    /// </summary>
    private int _size;
    private int _n;
    private int _certainty;
    private RandomSource2 _random;

    /// <summary>
    /// Initializes the generator.
    /// </summary>
    /// <param name="size">The bit length of the prime modulus; must be from 512 - 1024 and a multiple of 64.</param>
    /// <param name="certainty">Determines the certainty of the generated numbers being prime.</param>
    /// <param name="random">The source of randomness.</param>
    public void Initialize(int size, int certainty, RandomSource2 random)
    {
        // Validation runs before anything is stored, so a rejected size leaves earlier settings in
        // place.
        if (!IsValidSize(size))
        {
            throw new ArgumentException("size must be from 512 - 1024 and a multiple of 64", "size");
        }

        this.InitializeCore(size, GetDefaultN(size), certainty, random);
    }

    private void InitializeCore(int size, int n, int certainty, RandomSource2 random)
    {
        _size = size;
        _n = n;
        _certainty = certainty;
        _random = random;
    }

    /// <summary>
    /// Generate the parameters.
    /// </summary>
    public CompositeKey2 GenerateKeyPair()
    {
        if (_size <= 1024)
        {
            return GenerateParametersSha1();
        }
        return GenerateParametersSha256();
    }

    private CompositeKey2 GenerateParametersSha1()
    {
        byte[] seed = new byte[20];
        byte[] part1 = new byte[20];
        byte[] u1seed = new byte[20];
        byte[] u2 = new byte[20];
        byte[] y;
        Sha1Hasher sha = new Sha1Hasher();
        // m counts the whole 160-bit hash blocks needed for p; for size 1024, m = 6, y is 128
        // bytes, and the last 8 bytes come from a partial block.
        int m = (_size - 1) / 160;
        y = new byte[_size / 8];

        for (; ; )
        {
            _random.NextBytes(seed);
            // The first hash goes into part1 and the second into u1seed itself. Hash writes all of
            // its input before reading output, so hashing in place works; U = SHA1(seed) XOR
            // SHA1(seed+1).
            Hash(sha, seed, part1);
            Array.Copy(seed, 0, u1seed, 0, seed.Length);
            Increment(u1seed);
            Hash(sha, u1seed, u1seed);

            for (int i = 0; i != u2.Length; i++)
            {
                u2[i] = (byte)(part1[i] ^ u1seed[i]);
            }

            // Setting the top and bottom bits makes q exactly 160 bits and odd.
            u2[0] |= (byte)0x80;
            u2[19] |= (byte)0x01;

            BigNumber q = new BigNumber(1, u2);

            if (q.IsProbablePrime(_certainty))
            {
                // offset starts at seed+1 and is incremented before each hash, so the first block
                // hashes seed+2, and later counters keep using fresh offsets.
                byte[] offset = ArrayUtilities.CloneBytes(seed);
                Increment(offset);
                for (int j = 0; j < 4096; j++)
                {
                    for (int k = 0; k < m; k++)
                    {
                        Increment(offset);

                        Hash(sha, offset, part1);

                        // Block k fills y from the end; for size 1024, k = 0 lands at bytes 108 to
                        // 127.
                        System.Array.Copy(part1, 0, y, y.Length - ((k + 1) * part1.Length), part1.Length);
                    }

                    Increment(offset);
                    Hash(sha, offset, part1);
                    // The final hash supplies only y.Length - m*20 bytes, taken from its tail; for
                    // size 1024 that is part1[12..19] into y[0..7].
                    System.Array.Copy(part1, part1.Length - (y.Length - (m * part1.Length)), y, 0, y.Length - (m * part1.Length));

                    y[0] |= (byte)0x80;
                    BigNumber x = new BigNumber(1, y);
                    // Subtracting (X mod 2q) - 1 makes p ≡ 1 mod 2q; for X = 100 and q = 7, X mod
                    // 14 = 2 and p = 99, with 98 = 7*14.
                    BigNumber p = x.Mod(q.ShiftLeft(1));
                    BigNumber prime = x.Subtract(p.Subtract(BigNumber.One));

                    // The subtraction can drop p below 2^(size-1), so the bit length is checked
                    // again.
                    if (prime.BitLength() == _size && prime.IsProbablePrime(_certainty))
                    {
                        BigNumber g = FindGenerator(prime, q, _random);
                        return new CompositeKey2(prime, q, g, new SeedState(seed, j));
                    }
                }
            }
        }
    }

    private static BigNumber FindGenerator(BigNumber p, BigNumber q, RandomSource2 random)
    {
        // g = h^((p-1)/q) mod p has an order dividing q; the loop rejects 0 and 1 (bit length at
        // most 1) and draws h from 2 to p-2.
        BigNumber exponent = p.Subtract(BigNumber.One).Divide(q);
        BigNumber upperBound = p.Subtract(BigNumber.Two);

        BigNumber h, g;
        do
        {
            h = BigNumberHelper.RandomBetween(BigNumber.Two, upperBound, random);
            g = h.ModPow(exponent, p);
        } while (g.BitLength() <= 1);

        return g;
    }

    private CompositeKey2 GenerateParametersSha256()
    {
        IByteStream sha = new Sha256Digest();
        byte[] w;
        byte[] V;
        BigNumber q;
        BigNumber p;
        int outlen = sha.GetPosition() * 8;
        BigNumber X;

        int seedLength = _n;

        w = new byte[seedLength / 8];
        // For size 2048 and a 256-bit output, n = 7 and remainderBits = 255, so X spans 7*256 +
        // 255 = 2047 bits.
        int n = (_size - 1) / outlen;

        int remainderBits = (_size - 1) % outlen;

        V = new byte[sha.GetPosition()];
        for (; ; )
        {
            _random.NextBytes(w);
            Hash(sha, w, V);
            BigNumber U = new BigNumber(1, V).Mod(BigNumber.One.ShiftLeft(_n - 1));
            // q = 2^(N-1) + U + 1 - (U mod 2), which is odd and has its top bit set.
            q = BigNumber.One.ShiftLeft(_n - 1).Add(U).Add(BigNumber.One).Subtract(U.Mod(BigNumber.Two));
            if (q.IsProbablePrime(_certainty))
            {
                byte[] seed = ArrayUtilities.CloneBytes(w);

                for (int counter = 0; counter < (4 * _size); ++counter)
                {
                    X = BigNumber.Zero;

                    for (int j = 0, k = 0; j <= n; ++j)
                    {
                        Increment(seed);
                        Hash(sha, seed, V);

                        BigNumber Wj = new BigNumber(1, V);
                        if (j == n)
                        {
                            // The last block is cut to remainderBits so X stays below 2^(size-1)
                            // before the top bit is added.
                            Wj = Wj.Mod(BigNumber.One.ShiftLeft(remainderBits));
                        }

                        X = X.Add(Wj.ShiftLeft(k));
                        k += outlen;
                    }

                    BigNumber xValue = X.Add(BigNumber.One.ShiftLeft(_size - 1));
                    BigNumber remainder = xValue.Mod(q.ShiftLeft(1));
                    p = xValue.Subtract(remainder.Subtract(BigNumber.One));

                    if (p.BitLength() == _size && p.IsProbablePrime(_certainty))
                    {
                        BigNumber g = SelectGenerator(p, q, _random);

                        return new CompositeKey2(p, q, g, new SeedState(w, counter));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds a generator g for DSA.
    /// </summary>
    /// <param name="p">The modulus.</param>
    /// <param name="q">The order of the subgroup.</param>
    /// <param name="random">The source of randomness.</param>
    /// <returns>A generator <c>g</c>.</returns>
    private static BigNumber SelectGenerator(BigNumber p, BigNumber q, RandomSource2 random)
    {
        BigNumber modulus = p;

        BigNumber order = q;

        return FindGenerator(modulus, order, random);
    }

    /// <summary>
    /// u holds the seed, the decoded bytes, the index byte and a trailing 16-bit counter that
    /// Increment steps from 1 to 65535. The method returns the first w^e mod p that is at least 2,
    /// or null if none is.
    /// </summary>
    private static BigNumber CalculateVerifiableGenerator(IByteStream digest,
        BigNumber p, BigNumber q, byte[] seed, int index)
    {

        BigNumber e = p.Subtract(BigNumber.One).Divide(q);

        byte[] ggen = ByteCodecHelper.DecodeText("6767656E");

        byte[] u = new byte[seed.Length + ggen.Length + 1 + 2];

        System.Array.Copy(seed, 0, u, 0, seed.Length);

        System.Array.Copy(ggen, 0, u, seed.Length, ggen.Length);

        u[u.Length - 3] = (byte)index;

        byte[] w = new byte[digest.GetPosition()];

        for (int i = 1; i < (1 << 16); ++i)
        {
            Increment(u);

            Hash(digest, u, w);

            BigNumber wValue = new BigNumber(1, w);

            BigNumber result = wValue.ModPow(e, p);

            if (result.CompareTo(BigNumber.Two) >= 0)
            {
                return result;
            }
        }
        return null;
    }

    // Determines whether the modulus size is valid.
    private static bool IsValidSize(int size)
    {
        if (size < 512)
            return false;

        if (size > 1024)
            return false;

        // Masking with 0x3F tests for a multiple of 64; 576 gives 0 and 600 gives 24.
        if ((size & 0x3F) != 0)
            return false;

        return true;
    }

    private static void Hash(IByteStream digest, byte[] seed, byte[] md)
    {
        digest.WriteBytes(seed, 0, seed.Length);

        // md receives the digest at offset 0, so it must be at least as long as the digest output.
        digest.ReadBytes(md, 0);
    }

    /// <summary>
    /// Returns <code>160</code> if the size is at most 1024, otherwise 256.
    /// </summary>
    private static int GetDefaultN(int size)
    {
        if (size <= 1024)
            return 160;
        else
            return 256;
    }

    /// <summary>
    /// Increments a big-endian counter with carry; {0x00,0xFF} becomes {0x01,0x00}, and an all-0xFF
    /// array wraps to all zeros.
    /// </summary>
    private static void Increment(byte[] bytes)
    {
        for (int i = bytes.Length - 1; i >= 0; --i)
        {
            byte value = (byte)(bytes[i] + 1);
            bytes[i] = value;
            if (value != 0)
            {
                break;
            }
        }
    }
}
