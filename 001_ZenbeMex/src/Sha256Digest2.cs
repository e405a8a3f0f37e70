/// <summary>
/// Computes SHA-256 digests, 32 bytes long, over input that BlockDigestBase delivers one 32-bit
/// word at a time. AddWordFromBytes fills the first 16 schedule entries, and ProcessBlock
/// compresses them into the eight chaining words h0 to h7 once the block is full. AddLength places
/// the 64-bit message bit count in entries 14 and 15. WriteDigest emits h0 to h7 big-endian and
/// then resets, and Clone and AssignFrom copy the full state so that a partial hash can be
/// branched.
/// </summary>
internal sealed class Sha256Digest2 : BlockDigestBase
{
    /// <summary>
    /// Chaining state, started from the standard initial values and updated by each compressed
    /// block.
    /// </summary>
    private uint h0;
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;
    private uint h5;
    private uint h6;
    private uint h7;
    /// <summary>
    /// Number of words stored in the current block, 0 to 15 between calls; ProcessBlock sets it
    /// back to 0.
    /// </summary>
    private int wordOffset = 0;
    /// <summary>
    /// Message schedule: entries 0 to 15 hold the block, and entries 16 to 63 are rebuilt from them
    /// in ProcessBlock.
    /// </summary>
    private uint[] words = new uint[64];

    public Sha256Digest2()
    {
        this.InitializeState();
    }

    /// <summary>
    /// Copies into this instance's own schedule array, so the copy and the source advance
    /// independently.
    /// </summary>
    public Sha256Digest2(Sha256Digest2 it) : base(it)
    {
        CopyFrom(it);
    }

    /// <summary>
    /// One constant per round; ProcessBlock indexes it with the same t it uses for the schedule.
    /// </summary>
    private static readonly uint[] RoundConstants = new uint[64]
        {0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
         0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
         0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
         0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
         0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
         0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
         0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
         0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2};

    private void CopyFrom(Sha256Digest2 it)
    {
        dmlm(it);
        h0 = it.h0;
        h1 = it.h1;
        h2 = it.h2;
        h3 = it.h3;
        h4 = it.h4;
        h5 = it.h5;
        h6 = it.h6;
        h7 = it.h7;

        System.Array.Copy(it.words, 0, this.words, 0, it.words.Length);
        wordOffset = it.wordOffset;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string AlgorithmName()
    {
        return StringTable2.Lookup(-2076412042);
    }

    public override int DigestSize()
    {
        return 32;
    }

    /// <summary>
    /// Reads four bytes big-endian starting at inputOffset, so the buffer must hold at least
    /// inputOffset + 4 bytes; the sixteenth word triggers compression.
    /// </summary>
    internal override void AddWordFromBytes(byte[] inputBuffer, int inputOffset)
    {
        words[wordOffset] = EndianBitConverter.ReadUInt32BigEndianAt(inputBuffer, inputOffset);
        if (++wordOffset == 16)
        {
            ProcessBlock();
        }
    }

    /// <summary>
    /// With 15 words already stored there is no room for the two length words, so that block is
    /// compressed first: wordOffset 15 becomes 0 and entries 0 to 15 are cleared, leaving zeros in
    /// the gap. This method does not compress the block that holds the length. The high 32 bits go
    /// to entry 14 and the low 32 bits to entry 15.
    /// </summary>
    internal override void AddLength(long bitCount)
    {
        if (wordOffset > 14)
            ProcessBlock();

        words[14] = (uint) (bitCount >> 32);
        words[15] = (uint) bitCount;
    }

    /// <summary>
    /// The output needs 32 bytes from outOffset. The state is reset after writing, so the instance
    /// starts a new message.
    /// </summary>
    public override int WriteDigest(byte[] output, int outOffset)
    {
        dmlm();

        EndianBitConverter.WriteUInt32BigEndianAt(h0, output, outOffset);
        EndianBitConverter.WriteUInt32BigEndianAt(h1, output, outOffset + 4);
        EndianBitConverter.WriteUInt32BigEndianAt(h2, output, outOffset + 8);
        EndianBitConverter.WriteUInt32BigEndianAt(h3, output, outOffset + 12);
        EndianBitConverter.WriteUInt32BigEndianAt(h4, output, outOffset + 16);
        EndianBitConverter.WriteUInt32BigEndianAt(h5, output, outOffset + 20);
        EndianBitConverter.WriteUInt32BigEndianAt(h6, output, outOffset + 24);
        EndianBitConverter.WriteUInt32BigEndianAt(h7, output, outOffset + 28);

        Reset();
        return 32;
    }

    public override void Reset()
    {
        base.Reset();
        InitializeState();

        wordOffset = 0;
        System.Array.Clear(words, 0, words.Length);
    }

    private void InitializeState()
    {
        h0 = 0x6A09E667;
        h1 = 0xBB67AE85;
        h2 = 0x3C6EF372;
        h3 = 0xA54FF53A;
        h4 = 0x510E527F;
        h5 = 0x9B05688C;
        h6 = 0x1F83D9AB;
        h7 = 0x5BE0CD19;
    }

    /// <summary>
    /// Expands the schedule, then runs 64 rounds, unrolled eight per loop pass. Instead of shifting
    /// eight variables each round, the variables rotate roles. Each step adds the round value to
    /// the variable acting as h, adds that into the one acting as d, then adds the majority term.
    /// In the first step stateH becomes the new a and stateD the new e, and after eight steps the
    /// roles return to where they began. uint addition wraps modulo 2^32 in the default unchecked
    /// context.
    /// </summary>
    internal override void ProcessBlock()
    {
        for (int i = 16; i <= 63; ++i)
        {
            words[i] = Sigma1(words[i - 2]) + words[i - 7] + Sigma0(words[i - 15]) + words[i - 16];
        }

        uint stateA = h0;
        uint stateB = h1;
        uint stateC = h2;
        uint stateD = h3;
        uint stateE = h4;
        uint stateF = h5;
        uint stateG = h6;
        uint stateH = h7;
        int t = 0;

        for (int round = 0; round < 8; ++round)
        {
            stateH += Sum1Ch(stateE, stateF, stateG) + RoundConstants[t] + words[t];
            stateD += stateH;
            stateH += Sum0Maj(stateA, stateB, stateC);
            t++;

            stateG += Sum1Ch(stateD, stateE, stateF) + RoundConstants[t] + words[t];
            stateC += stateG;
            stateG += Sum0Maj(stateH, stateA, stateB);
            t++;

            stateF += Sum1Ch(stateC, stateD, stateE) + RoundConstants[t] + words[t];
            stateB += stateF;
            stateF += Sum0Maj(stateG, stateH, stateA);
            t++;

            stateE += Sum1Ch(stateB, stateC, stateD) + RoundConstants[t] + words[t];
            stateA += stateE;
            stateE += Sum0Maj(stateF, stateG, stateH);
            t++;

            stateD += Sum1Ch(stateA, stateB, stateC) + RoundConstants[t] + words[t];
            stateH += stateD;
            stateD += Sum0Maj(stateE, stateF, stateG);
            t++;

            stateC += Sum1Ch(stateH, stateA, stateB) + RoundConstants[t] + words[t];
            stateG += stateC;
            stateC += Sum0Maj(stateD, stateE, stateF);
            t++;

            stateB += Sum1Ch(stateG, stateH, stateA) + RoundConstants[t] + words[t];
            stateF += stateB;
            stateB += Sum0Maj(stateC, stateD, stateE);
            t++;

            stateA += Sum1Ch(stateF, stateG, stateH) + RoundConstants[t] + words[t];
            stateE += stateA;
            stateA += Sum0Maj(stateB, stateC, stateD);
            t++;
        }

        // Feed-forward: the round output is added to the previous chaining value.
        h0 += stateA;
        h1 += stateB;
        h2 += stateC;
        h3 += stateD;
        h4 += stateE;
        h5 += stateF;
        h6 += stateG;
        h7 += stateH;
        // Entries 16 to 63 are overwritten on every block, so only the block part is reset, which
        // AddLength relies on for a zero gap.
        wordOffset = 0;
        // Clear the first 16 entries in the array.
        System.Array.Clear(words, 0, 16);
    }

    /// <summary>
    /// Σ1 rotations of 6, 11 and 25, plus Ch written as z ^ (x &amp; (y ^ z)), which takes bits of
    /// y where x is 1 and bits of z elsewhere; &amp; binds tighter than ^.
    /// </summary>
    private static uint Sum1Ch(uint x, uint y, uint z)
    {
        return ((x >> 6 | x << 26) ^ (x >> 11 | x << 21) ^ (x >> 25 | x << 7)) + (z ^ x & (y ^ z));
    }

    /// <summary>
    /// Σ0 rotations of 2, 13 and 22, plus the majority of x, y and z written as (x &amp; y) | (z
    /// &amp; (x ^ y)).
    /// </summary>
    private static uint Sum0Maj(uint x, uint y, uint z)
    {
        return ((x >> 2 | x << 30) ^ (x >> 13 | x << 19) ^ (x >> 22 | x << 10)) + (x & y | z & (x ^ y));
    }

    /// <summary>
    /// Rotations of 7 and 18 and a plain shift of 3; &gt;&gt; binds tighter than ^, so the last
    /// term is x &gt;&gt; 3.
    /// </summary>
    private static uint Sigma0(uint x)
    {
        return (x >> 7 | x << 25) ^ (x >> 18 | x << 14) ^ x >> 3;
    }

    /// <summary>
    /// Rotations of 17 and 19 and a plain shift of 10.
    /// </summary>
    private static uint Sigma1(uint x)
    {
        return (x >> 17 | x << 15) ^ (x >> 19 | x << 13) ^ x >> 10;
    }

    public override INodeCloner Clone()
    {
        return new Sha256Digest2(this);
    }

    /// <summary>
    /// Throws InvalidCastException when the argument is not a Sha256Digest2.
    /// </summary>
    public override void AssignFrom(INodeCloner it)
    {
        Sha256Digest2 t = (Sha256Digest2) it;
        CopyFrom(t);
    }
}
