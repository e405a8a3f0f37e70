/*
 * Computes a keyed 64-bit SipHash with configurable compression and finalization rounds. SetKey
 * splits a 16-byte key into two halves and resets the state. WriteByte and Write gather input into
 * the eight-byte Tail and run ProcessBlock for each full word. ComputeHash adds the length byte,
 * finishes the rounds, returns the XOR of the four state words and resets, so the same key can
 * hash the next message.
 */
using System;

/// <summary>
/// SipHash是一种快速的短输入伪随机函数。
/// </summary>
/// <remarks> https://en.wikipedia.org/wiki/SipHash </remarks>
internal sealed class SipHasher : BlockCipher3 {
    #region Variables

    /// <summary>
    /// c层
    /// </summary>
    protected readonly int CompressRounds;

    /// <summary>
    /// 最后的回合
    /// </summary>
    protected readonly int FinalRounds;

    /// <summary>
    /// k0
    /// </summary>
    protected long KeyLow;

    /// <summary>
    /// k1
    /// </summary>
    protected long KeyHigh;

    protected long StateA;

    protected long StateB;

    protected long StateC;

    protected long StateD;

    /// <summary>
    /// 字节m
    /// </summary>
    protected long Tail;

    /// <summary>
    /// index
    /// </summary>
    protected int TailLength;

    /// <summary>
    /// 块计数器
    /// </summary>
    protected int BlockCount;

    #endregion

    #region Constructor

    /// <summary>
    /// 初始化。
    /// </summary>
    public SipHasher(int compressionRounds, int finalizationRounds)
    {
        //初始化轮
        CompressRounds = compressionRounds;
        FinalRounds = finalizationRounds;
    }

    #endregion

    #region NAme

    /// <summary>
    /// 名称
    /// </summary>
    public string Description()
    {
        return $"SipHash-{CompressRounds}-{FinalRounds}";
    }

    #endregion


    #region Properties

    /// <summary>
    /// 获取摘要大小(八位字节)。
    /// </summary>
    public int HashSize()
    {
        return 8;
    }
    #endregion



    #region Methods
    /// <summary>
    /// 使用给定参数初始化算法。
    /// </summary>
    public void SetKey(CipherParameters cgu)
    {
        if (!(cgu is KeyBytes))
        {
            throw new ArgumentException("使用 SipHash需要一个键", "parameters");
        }

        byte[] key = ((KeyBytes)cgu).GetKey();
        if (key.Length != 16)
        {
            throw new ArgumentException("需要SipHash的128位的键", "parameters");
        }

        KeyLow = (long)ArrayUtil.bgrd(key, 0);
        KeyHigh = (long)ArrayUtil.bgrd(key, 8);
        ResetState();
    }


    /// <summary>
    /// 更新算法单八位字节。
    /// </summary>
    public void WriteByte(byte dhb)
    {
        // Each new byte enters at the top and earlier ones shift down, so after eight bytes the
        // first byte is the lowest.
        Tail = (long)((ulong)Tail >> 8) | ((long)dhb << 56);
        if (++TailLength == 8)
        {
            ProcessBlock();
            TailLength = 0;
        }
    }

    /// <summary>
    /// 把算法作为字节。
    /// </summary>
    public void Write(byte[] inb, int off, int len)
    {
        int i = 0;
        // endWord rounds len down to a multiple of 8; e.g. len 13 gives 8.
        int endWord = len & ~7;
        if (TailLength == 0)
        {
            for (; i < endWord; i += 8)
            {
                Tail = (long)ArrayUtil.bgrd(inb, off + i);
                ProcessBlock();
            }
            for (; i < len; ++i)
            {
                // Leftover bytes shift in over the last full word; any stale low bytes are dropped
                // by the shift in ComputeHash.
                Tail = (long)((ulong)Tail >> 8) | ((long)inb[off + i] << 56);
            }
            TailLength = len - endWord;
        }
        else
        {
            int bits = TailLength << 3;
            for (; i < endWord; i += 8)
            {
                ulong v = ArrayUtil.bgrd(inb, off + i);
                // The pending bytes sit at the top of Tail; the shift by -bits (C# masks long
                // shift counts to six bits, giving 64 - bits) brings them down, and the new word
                // fills the space above; e.g. TailLength 3 gives shifts of 24 and 40. The unused
                // top bytes of v then become the new pending bytes, so TailLength is unchanged.
                Tail = ((long)v << bits) | (long)((ulong)Tail >> -bits);
                ProcessBlock();
                Tail = (long)v;
            }
            for (; i < len; ++i)
            {
                Tail = (long)((ulong)Tail >> 8) | ((long)inb[off + i] << 56);
                if (++TailLength == 8)
                {
                    ProcessBlock();
                    TailLength = 0;
                }
            }
        }
    }

    /// <summary>
    /// 计算摘要结果。
    /// </summary>
    public long ComputeHash()
    {
        // Moves the pending bytes to the bottom with a total shift of (8 - TailLength) * 8, done
        // in two steps because a single shift by 64 for an empty tail would be masked to 0; e.g.
        // TailLength 3 shifts by 32 and then by 8.
        Tail = (long)((ulong)Tail >> ((7 - TailLength) << 3));
        Tail = (long)((ulong)Tail >> 8);
        // The top byte gets the message length, BlockCount * 8 + TailLength, and only its low
        // eight bits survive the shift.
        Tail |= (long)((BlockCount << 3) + TailLength) << 56;

        ProcessBlock();
        StateC ^= 255;
        Compress(FinalRounds);

        long result = StateA ^ StateB ^ StateC ^ StateD;
        ResetState();
        return result;
    }

    /// <summary>
    /// 计算摘要结果。
    /// </summary>
    public int CopyHashTo(byte[] out0, int outOff)
    {
        ArrayUtil.bgrb((ulong)ComputeHash(), out0, outOff);
        return 8;
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    public void ResetState()
    {
        // Each state word is a key half XORed with a fixed constant; the tail and counters are
        // cleared.
        StateA = KeyLow ^ 0x736f6d6570736575L;
        StateB = KeyHigh ^ 0x646f72616e646f6dL;
        StateC = KeyLow ^ 0x6c7967656e657261L;
        StateD = KeyHigh ^ 0x7465646279746573L;

        Tail = 0;
        TailLength = 0;
        BlockCount = 0;
    }

    protected void ProcessBlock()
    {
        ++BlockCount;

        // The word is mixed into StateD before the rounds and into StateA after them.
        StateD ^= Tail;
        Compress(CompressRounds);
        StateA ^= Tail;
    }

    protected void Compress(int rounds)
    {
        long v0 = StateA, v1 = StateB, v2 = StateC, v3 = StateD;

        for (int r = 0; r < rounds; ++r)
        {
            v0 += v1;
            v2 += v3;
            v1 = RotateLeft(v1, 13);
            v3 = RotateLeft(v3, 16);

            v1 ^= v0;
            v3 ^= v2;
            v0 = RotateLeft(v0, 32);

            v2 += v1;
            v0 += v3;
            v1 = RotateLeft(v1, 17);
            v3 = RotateLeft(v3, 21);

            v1 ^= v2;
            v3 ^= v0;
            v2 = RotateLeft(v2, 32);
        }

        StateA = v0;
        StateB = v1;
        StateC = v2;
        StateD = v3;
    }

    protected static long RotateLeft(long x, int n)
    {
        ulong longVal = (ulong)x;
        // -n is masked to 64 - n, so this is a 64-bit rotation; e.g. n 13 shifts left by 13 and
        // right by 51.
        longVal = (longVal << n) | (longVal >> -n);
        return (long)longVal;
    }

    #endregion
}
