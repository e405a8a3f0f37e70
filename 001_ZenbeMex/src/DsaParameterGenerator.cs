/*
 * Builds DsaParameters from p, q, a computed value and a ByteKey of seed and counter by repeatedly
 * hashing random seeds. Initialize selects the 20-byte path, which needs an rrt digest.
 * InitializeFromParameters selects the path sized by the digest's output. One of them must run
 * before Generate, which dispatches on useSeededGeneration. Each path draws a seed, derives q and
 * tests it with eugs(certainty); a passing q drives a bounded number of counter rounds that build
 * p from hashes of a running offset. When those rounds find nothing, a fresh seed is drawn.
 */
using System;

internal sealed class DsaParameterGenerator
{
    private ByteBuffer3 digest;
    private int modulusLength;
    private int qLength;
    private int certainty;
    private RandomSource random;
    private bool useSeededGeneration;
    private int usageIndex;

    public DsaParameterGenerator()
        : this((ByteBuffer3)new rrt())
    {
    }

    public DsaParameterGenerator(ByteBuffer3 digest)
    {
        this.digest = digest;
    }

    /// <summary>
    /// Accepts sizes from 512 to 1024 that are multiples of 64, and for all of these qLength
    /// becomes 160.
    /// </summary>
    public void Initialize(int size, int certainty, RandomSource random)
    {
        if (!IsValidModulusLength(size))
        {
            throw new ArgumentException(StringTable.cgza(1246162264), StringTable.cgza(1246162208));
        }

        useSeededGeneration = false;
        modulusLength = size;
        qLength = GetDefaultQLength(size);
        this.certainty = certainty;
        this.random = random;
    }

    /// <summary>
    /// The SpanInfo values are stored first and then checked. The accepted pairs are 1024/160,
    /// 2048/224, 2048/256 and 3072/256, and the digest output, in bits, must be at least qLength.
    /// </summary>
    public void InitializeFromParameters(SpanInfo parameters)
    {
        useSeededGeneration = true;
        modulusLength = parameters.GetStart();
        qLength = parameters.GetEnd();
        certainty = parameters.GetDepth();
        random = parameters.GetOwner();
        usageIndex = parameters.GetIndex();
        if (modulusLength < 1024 || modulusLength > 3072 || modulusLength % 1024 != 0)
        {
            throw new ArgumentException(StringTable.cgza(1246162205), StringTable.cgza(1247024473));
        }

        if (modulusLength == 1024 && qLength != 160)
        {
            throw new ArgumentException(StringTable.cgza(1246162131));
        }

        if (modulusLength == 2048 && qLength != 224 && qLength != 256)
        {
            throw new ArgumentException(StringTable.cgza(1246162098));
        }

        if (modulusLength == 3072 && qLength != 256)
        {
            throw new ArgumentException(StringTable.cgza(1246162058));
        }

        if (digest.aaop() * 8 < qLength)
        {
            throw new InvalidOperationException(StringTable.cgza(1246162025));
        }
    }

    public DsaParameters Generate()
    {
        if (!useSeededGeneration)
        {
            return GenerateUnseeded();
        }

        return GenerateSeeded();
    }

    protected DsaParameters GenerateUnseeded()
    {
        byte[] seed = new byte[20];
        byte[] part1 = new byte[20];
        byte[] offset;
        byte[] part2 = new byte[20];
        byte[] u = new byte[20];
        // For 1024 bits, n is 6 and w is 128 bytes: six 20-byte hashes fill the last 120 bytes and
        // a seventh supplies the first 8.
        int n = (modulusLength - 1) / 160;
        byte[] w = new byte[modulusLength / 8];
        if (!(digest is rrt))
        {
            throw new InvalidOperationException(StringTable.cgza(1246161983));
        }

        while (true)
        {
            random.NextBytes(seed);
            // part1 is the hash of the seed and part2 the hash of seed plus one. Their XOR, with
            // the top bit of the first byte and the low bit of the last byte forced on, becomes q.
            HashBlock(digest, seed, part1);
            Array.Copy(seed, 0, part2, 0, seed.Length);
            IncrementBytes(part2);
            HashBlock(digest, part2, part2);
            for (int i = 0; i != u.Length; i++)
            {
                u[i] = (byte)(part1[i] ^ part2[i]);
            }

            u[0] |= 128;
            u[19] |= 1;
            BigNumber q = new BigNumber(1, u);
            if (q.eugs(certainty))
            {
                offset = ArrayComparer.bxfv(seed);
                IncrementBytes(offset);
                // Each q gets up to 4096 counter rounds, and each round continues from the offset
                // that the previous round left.
                for (int counter = 0; counter < 4096; counter++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        IncrementBytes(offset);
                        HashBlock(digest, offset, part1);
                        Array.Copy(part1, 0, w, w.Length - (k + 1) * part1.Length, part1.Length);
                    }

                    IncrementBytes(offset);
                    HashBlock(digest, offset, part1);
                    // The first bytes of w come from the tail of part1; with 1024 bits this copies
                    // part1[12..19] into w[0..7].
                    Array.Copy(part1, part1.Length - (w.Length - n * part1.Length), w, 0, w.Length - n * part1.Length);
                    w[0] |= 128;
                    BigNumber x = new BigNumber(1, w);
                    BigNumber c = x.eugp(q.eugv(1));
                    BigNumber p = x.euhc(c.euhc(BigNumber.eufq));
                    if (p.eugp() == modulusLength && p.eugs(certainty))
                    {
                        BigNumber g = ComputeGenerator(p, q, random);
                        return new DsaParameters(p, q, g, new ByteKey(seed, counter));
                    }
                }
            }
        }
    }

    protected BigNumber ComputeGenerator(BigNumber p, BigNumber q, RandomSource random)
    {
        BigNumber e = p.euhc(BigNumber.eufq).eugs(q);
        BigNumber pMinusTwo = p.euhc(BigNumber.eufr);
        BigNumber g;
        // Draws a value from cqiz with bounds eufr and pMinusTwo, applies eugn(e, p), and repeats
        // while the result's eugp() is 1 or less.
        do
        {
            g = BigIntegerConverter.cqiz(BigNumber.eufr, pMinusTwo, random).eugn(e, p);
        }
        while (g.eugp() <= 1);

        return g;
    }

    protected DsaParameters GenerateSeeded()
    {
        byte[] seed;
        BigNumber q;
        byte[] output;
        ByteBuffer3 hash = digest;
        int hashSize = hash.aaop();
        int outputBits = hashSize * 8;
        seed = new byte[qLength / 8];
        // With a 32-byte digest and a 2048-bit modulus, outputBits is 256, n is 7 and b is 255.
        // Each round therefore hashes eight offsets, and only the eighth is passed through eugp
        // with b.
        int n = (modulusLength - 1) / outputBits;
        int b = (modulusLength - 1) % outputBits;
        byte[] offset;
        BigNumber p;
        output = new byte[hash.aaop()];
        while (true)
        {
            random.NextBytes(seed);
            HashBlock(hash, seed, output);
            q = new BigNumber(1, output).eugp(BigNumber.eufq.eugv(qLength - 1)).eugz(0).eugz(qLength - 1);
            if (q.eugs(certainty))
            {
                offset = ArrayComparer.bxfv(seed);
                // Rounds are capped at 4 * modulusLength, for example 8192 for 2048 bits.
                for (int counter = 0; counter < 4 * modulusLength; counter++)
                {
                    BigNumber w = BigNumber.eufp;
                    int j = 0;
                    int exponent = 0;
                    while (j <= n)
                    {
                        IncrementBytes(offset);
                        HashBlock(hash, offset, output);
                        BigNumber v = new BigNumber(1, output);
                        if (j == n)
                        {
                            v = v.eugp(BigNumber.eufq.eugv(b));
                        }

                        // Each hash enters w at an exponent that grows by outputBits per step: 0,
                        // 256, 512 and so on with a 32-byte digest.
                        w = w.eugl(v.eugv(exponent));
                        j++;
                        exponent += outputBits;
                    }

                    BigNumber x = w.eugl(BigNumber.eufq.eugv(modulusLength - 1));
                    BigNumber c = x.eugp(q.eugv(1));
                    p = x.euhc(c.euhc(BigNumber.eufq));
                    if (!(p.eugp() == modulusLength) || !p.eugs(certainty))
                    {
                        continue;
                    }

                    // A negative usageIndex skips the indexed search. A null search result also
                    // falls back to ComputeGeneratorFallback, and that ByteKey then gets the
                    // default limit of -1.
                    if (usageIndex >= 0)
                    {
                        BigNumber verifiable = SearchPrimeCandidate(hash, p, q, seed, usageIndex);
                        if (verifiable != null)
                        {
                            return new DsaParameters(p, q, verifiable, new ByteKey(seed, counter, usageIndex));
                        }
                    }

                    BigNumber g = ComputeGeneratorFallback(p, q, random);
                    return new DsaParameters(p, q, g, new ByteKey(seed, counter));
                }
            }
        }
    }

    protected BigNumber ComputeGeneratorFallback(BigNumber p, BigNumber q, RandomSource random)
    {
        return ComputeGenerator(p, q, random);
    }

    protected BigNumber SearchPrimeCandidate(ByteBuffer3 hash, BigNumber p, BigNumber q, byte[] seed, int index)
    {
        BigNumber e = p.euhc(BigNumber.eufq).eugs(q);
        byte[] tag = FieldFactory.defb(StringTable.cgza(1246159865));
        // u holds the seed, the tag, one index byte (of which only the low 8 bits are kept) and
        // two trailing bytes that start at zero.
        byte[] u = new byte[seed.Length + tag.Length + 1 + 2];
        Array.Copy(seed, 0, u, 0, seed.Length);
        Array.Copy(tag, 0, u, seed.Length, tag.Length);
        u[u.Length - 3] = (byte)index;
        byte[] output = new byte[hash.aaop()];
        // IncrementBytes counts the two trailing bytes of u from 1 up to 65535, so the index byte
        // is never carried into. The first result at or above eufr is returned, and null after the
        // last try.
        for (int count = 1; count < 65536; count++)
        {
            IncrementBytes(u);
            HashBlock(hash, u, output);
            BigNumber w = new BigNumber(1, output);
            BigNumber g = w.eugn(e, p);
            if (g.CompareTo(BigNumber.eufr) >= 0)
            {
                return g;
            }
        }

        return null;
    }

    private static bool IsValidModulusLength(int size)
    {
        if (size >= 512 && size <= 1024)
        {
            // Sizes must be multiples of 64 within the range: 576 passes, while 600 fails because
            // 600 & 63 is 24.
            return (size & 63) == 0;
        }

        return false;
    }

    protected static void HashBlock(ByteBuffer3 hash, byte[] input, byte[] output)
    {
        // The input is fully consumed before output is written, so both arguments may be the same
        // array, as they are with part2.
        hash.aaoo(input, 0, input.Length);
        hash.aaoo(output, 0);
    }

    private static int GetDefaultQLength(int size)
    {
        if (size <= 1024)
        {
            return 160;
        }

        return 256;
    }

    protected static void IncrementBytes(byte[] bytes)
    {
        // Big-endian increment with carry: {0x00, 0xFF} becomes {0x01, 0x00}, and an array of all
        // 0xFF wraps to all zeros.
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            byte b = (byte)(bytes[i] + 1);
            bytes[i] = b;
            if (b != 0)
            {
                break;
            }
        }
    }
}
