/*
 * Holds a byte list and seven 32-bit words, each read and written through its own getter and
 * setter with no checks. Reset puts every word back to zero and the buffer to null, the same
 * values a new instance starts with.
 */
using System.Collections.Generic;

internal sealed class HashState
{
    /// <summary>
    /// SetBuffer keeps the caller's list by reference, so later changes to that list show through
    /// GetBuffer.
    /// </summary>
    private System.Collections.Generic.IList<byte> buffer;
    private uint word0;
    private uint word1;
    private uint word2;
    private uint word3;
    private uint word4;
    private uint word5;
    private uint word6;

    public System.Collections.Generic.IList<byte> GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(System.Collections.Generic.IList<byte> value)
    {
        buffer = value;
    }

    public uint GetWord0()
    {
        return word0;
    }

    public void SetWord0(uint value)
    {
        word0 = value;
    }

    public uint GetWord1()
    {
        return word1;
    }

    public void SetWord1(uint value)
    {
        word1 = value;
    }

    public uint GetWord2()
    {
        return word2;
    }

    public void SetWord2(uint value)
    {
        word2 = value;
    }

    public uint GetWord3()
    {
        return word3;
    }

    public void SetWord3(uint value)
    {
        word3 = value;
    }

    public uint GetWord4()
    {
        return word4;
    }

    public void SetWord4(uint value)
    {
        word4 = value;
    }

    public uint GetWord5()
    {
        return word5;
    }

    public void SetWord5(uint value)
    {
        word5 = value;
    }

    public uint GetWord6()
    {
        return word6;
    }

    public void SetWord6(uint value)
    {
        word6 = value;
    }

    /// <summary>
    /// Each assignment is independent, so the order in which fields are cleared has no effect on
    /// the result.
    /// </summary>
    public void Reset()
    {
        this.word0 = 0;
        this.buffer = null;
        this.word3 = 0;
        this.word4 = 0;
        this.word6 = 0;
        this.word5 = 0;
        this.word1 = 0;
        this.word2 = 0;
    }
}
