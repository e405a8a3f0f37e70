using System;

internal sealed class Pkcs7Padding : IByteAccumulator
{
    /// <summary>
    /// Initialize the pad engine - in this case it's a no-op.
    /// </summary>
    /// <param name="random">Random number generator (ignored).</param>
    public void SetRandomSource(RandomSource2 random)
    {
    }

    /// <summary>
    /// Return the name of the algorithm the cipher implements.
    /// </summary>
    /// <returns>The name of the algorithm the cipher implements.</returns>
    public string PaddingName()
    {
        return "PKCS7";
    }

    /// <summary>
    /// Add the pad bytes to the passed in block, returning the
    /// number of bytes added.
    /// </summary>
    /// <param name="input">Input buffer.</param>
    /// <param name="inOff">Offset into the buffer the data starts at.</param>
    /// <returns>The number of pad bytes added.</returns>
    public int AddPadding(byte[] input, int inOff)
    {
        byte code = (byte)(input.Length - inOff);

        while (inOff < input.Length)
        {
            input[inOff] = code;
            inOff++;
        }

        return code;
    }

    /// <summary>
    /// Return the number of pad bytes present in the block.
    /// </summary>
    /// <param name="input">Input buffer.</param>
    /// <returns>The number of pad bytes present in the block.</returns>
    /// <exception cref="PaddingException2"/>
    public int RemovePadding(byte[] input)
    {
        int count = input[input.Length - 1];
        if (count < 1 || count > input.Length)
        {
            throw new PaddingException2("pad block corrupted");
        }

        for (int cnt = 1; cnt <= count; cnt++)
        {
            if (input[input.Length - cnt] != count)
            {
                throw new PaddingException2("pad block corrupted");
            }
        }

        return count;
    }
}
