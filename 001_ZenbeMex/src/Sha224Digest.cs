/*
 * Computes a SHA-224 digest with the SHA-256 compression function. Input arrives one big-endian
 * word at a time, and each sixteenth word triggers compression of the 64-byte block; the message
 * length goes into the last two words of the final block. Close sets the eight state words to
 * fixed starting values, and both the constructor and ReadBlock call it, so one instance can hash
 * repeatedly. ReadBlock emits only the first seven state words, 28 bytes. Clone and CopyFrom copy
 * the full running state, so a partial hash can be forked.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class Sha224Digest : BlockHasher
{
    private uint hash0;
    private uint hash1;
    private uint hash2;
    private uint hash3;
    private uint hash4;
    private uint hash5;
    private uint hash6;
    private uint hash7;
    /// <summary>
    /// Count of words gathered for the current block, from 0 to 15 between calls.
    /// </summary>
    private int wordIndex;
    /// <summary>
    /// Sixteen message words, plus 48 schedule words derived from them during compression.
    /// </summary>
    private uint[] words = new uint[64];

    public Sha224Digest()
    {
        Close();
    }

    public Sha224Digest(Sha224Digest other)
        : base(other)
    {
        CopyState(other);
    }

    /// <summary>
    /// One constant is added per compression step, indexed 0 to 63 alongside the schedule words.
    /// </summary>
    internal static readonly uint[] RoundConstants = new uint[]
    {
        1116352408u, 1899447441u, 3049323471u, 3921009573u, 961987163u, 1508970993u, 2453635748u, 2870763221u,
        3624381080u, 310598401u, 607225278u, 1426881987u, 1925078388u, 2162078206u, 2614888103u, 3248222580u,
        3835390401u, 4022224774u, 264347078u, 604807628u, 770255983u, 1249150122u, 1555081692u, 1996064986u,
        2554220882u, 2821834349u, 2952996808u, 3210313671u, 3336571891u, 3584528711u, 113926993u, 338241895u,
        666307205u, 773529912u, 1294757372u, 1396182291u, 1695183700u, 1986661051u, 2177026350u, 2456956037u,
        2730485921u, 2820302411u, 3259730800u, 3345764771u, 3516065817u, 3600352804u, 4094571909u, 275423344u,
        430227734u, 506948616u, 659060556u, 883997877u, 958139571u, 1322822218u, 1537002063u, 1747873779u,
        1955562222u, 2024104815u, 2227730452u, 2361852424u, 2428436474u, 2756734187u, 3204031479u, 3329325298u
    };

    private void CopyState(Sha224Digest other)
    {
        CopyStateFrom(other);
        hash0 = other.hash0;
        hash1 = other.hash1;
        hash2 = other.hash2;
        hash3 = other.hash3;
        hash4 = other.hash4;
        hash5 = other.hash5;
        hash6 = other.hash6;
        hash7 = other.hash7;
        Array.Copy(other.words, 0, words, 0, other.words.Length);
        wordIndex = other.wordIndex;
    }

    [SpecialName]
    public override string Text()
    {
        return StringTable.GetString(1246067806);
    }

    public override int Offset()
    {
        return 28;
    }

    /// <summary>
    /// Takes four bytes as one big-endian word; when the sixteenth word arrives the block is
    /// compressed and the count resets.
    /// </summary>
    internal override void ProcessBlock(byte[] input, int offset)
    {
        words[wordIndex] = ByteWordConverter.BigEndianToUInt32(input, offset);
        int count = ++wordIndex;
        if (count == 16)
        {
            ProcessFinalBlock();
        }
    }

    internal override void ProcessLength(long bitLength)
    {
        // With more than 14 words buffered the two length words cannot fit, so the current block
        // is compressed first and the length is written into the fresh block.
        if (wordIndex > 14)
        {
            ProcessFinalBlock();
        }

        // Example: 24 bytes hashed give bitLength 192, so word 14 gets 0 and word 15 gets 192.
        words[14] = (uint)(bitLength >>> 32);
        words[15] = (uint)bitLength;
    }

    public override int ReadBlock(byte[] output, int offset)
    {
        Pad();
        ByteWordConverter.UInt32ToBigEndian(hash0, output, offset);
        ByteWordConverter.UInt32ToBigEndian(hash1, output, offset + 4);
        ByteWordConverter.UInt32ToBigEndian(hash2, output, offset + 8);
        ByteWordConverter.UInt32ToBigEndian(hash3, output, offset + 12);
        ByteWordConverter.UInt32ToBigEndian(hash4, output, offset + 16);
        ByteWordConverter.UInt32ToBigEndian(hash5, output, offset + 20);
        ByteWordConverter.UInt32ToBigEndian(hash6, output, offset + 24);
        // Resetting here lets the instance start a new message right after a digest is read.
        Close();
        return 28;
    }

    public override void Close()
    {
        base.Close();
        hash0 = 3238371032u;
        hash1 = 914150663u;
        hash2 = 812702999u;
        hash3 = 4144912697u;
        hash4 = 4290775857u;
        hash5 = 1750603025u;
        hash6 = 1694076839u;
        hash7 = 3204075428u;
        wordIndex = 0;
        Array.Clear(words, 0, words.Length);
    }

    internal override void ProcessFinalBlock()
    {
        // Expands the 16 message words into the remaining 48 of the 64-word schedule.
        for (int i = 16; i <= 63; i++)
        {
            words[i] = Theta1(words[i - 2]) + words[i - 7] + Theta0(words[i - 15]) + words[i - 16];
        }

        uint a = hash0;
        uint b = hash1;
        uint c = hash2;
        uint d = hash3;
        uint e = hash4;
        uint f = hash5;
        uint g = hash6;
        uint h = hash7;
        int t = 0;
        // Eight passes of eight unrolled steps give 64 steps. Instead of shifting the eight
        // variables at each step, their roles rotate, so after every eight steps each letter is
        // back in its starting role.
        for (int round = 0; round < 8; round++)
        {
            h += Sum1(e) + Ch(e, f, g) + RoundConstants[t] + words[t];
            d += h;
            h += Sum0(a) + Maj(a, b, c);
            t++;
            g += Sum1(d) + Ch(d, e, f) + RoundConstants[t] + words[t];
            c += g;
            g += Sum0(h) + Maj(h, a, b);
            t++;
            f += Sum1(c) + Ch(c, d, e) + RoundConstants[t] + words[t];
            b += f;
            f += Sum0(g) + Maj(g, h, a);
            t++;
            e += Sum1(b) + Ch(b, c, d) + RoundConstants[t] + words[t];
            a += e;
            e += Sum0(f) + Maj(f, g, h);
            t++;
            d += Sum1(a) + Ch(a, b, c) + RoundConstants[t] + words[t];
            h += d;
            d += Sum0(e) + Maj(e, f, g);
            t++;
            c += Sum1(h) + Ch(h, a, b) + RoundConstants[t] + words[t];
            g += c;
            c += Sum0(d) + Maj(d, e, f);
            t++;
            b += Sum1(g) + Ch(g, h, a) + RoundConstants[t] + words[t];
            f += b;
            b += Sum0(c) + Maj(c, d, e);
            t++;
            a += Sum1(f) + Ch(f, g, h) + RoundConstants[t] + words[t];
            e += a;
            a += Sum0(b) + Maj(b, c, d);
            t++;
        }

        hash0 += a;
        hash1 += b;
        hash2 += c;
        hash3 += d;
        hash4 += e;
        hash5 += f;
        hash6 += g;
        hash7 += h;
        wordIndex = 0;
        // Only the first 16 words need clearing, since the others are rewritten from them before
        // each compression.
        Array.Clear(words, 0, 16);
    }

    private static uint Ch(uint x, uint y, uint z)
    {
        return (x & y) ^ (~x & z);
    }

    private static uint Maj(uint x, uint y, uint z)
    {
        return (x & y) ^ (x & z) ^ (y & z);
    }

    /// <summary>
    /// Rotates right by 2, 13 and 22 and XORs the results; Sum1 does the same with 6, 11 and 25.
    /// </summary>
    private static uint Sum0(uint x)
    {
        return ((x >> 2) | (x << 30)) ^ ((x >> 13) | (x << 19)) ^ ((x >> 22) | (x << 10));
    }

    private static uint Sum1(uint x)
    {
        return ((x >> 6) | (x << 26)) ^ ((x >> 11) | (x << 21)) ^ ((x >> 25) | (x << 7));
    }

    /// <summary>
    /// The schedule mixers combine two rotations with a plain shift: Theta0 uses rotations of 7 and
    /// 18 and a shift of 3, Theta1 uses 17 and 19 and a shift of 10.
    /// </summary>
    private static uint Theta0(uint x)
    {
        return ((x >> 7) | (x << 25)) ^ ((x >> 18) | (x << 14)) ^ (x >> 3);
    }

    private static uint Theta1(uint x)
    {
        return ((x >> 17) | (x << 15)) ^ ((x >> 19) | (x << 13)) ^ (x >> 10);
    }

    public override IChainable Clone()
    {
        return new Sha224Digest(this);
    }

    public override void CopyFrom(IChainable source)
    {
        Sha224Digest other = (Sha224Digest)source;
        CopyState(other);
    }
}
