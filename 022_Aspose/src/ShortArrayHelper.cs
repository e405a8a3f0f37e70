/*
 * Static helpers for short buffers that work through raw pointers. One scatters eight shorts into
 * the first slot of each 8-short row of a block. One drops trailing zeros from an array. One
 * copies a short array to a pointer two elements at a time as ints.
 */
using System;

using Aspose.PSD.CoreExceptions;

internal static class ShortArrayHelper
{
    /// <summary>
    /// Returns false without writing when buffer does not hold exactly eight shorts. Element i goes
    /// to p8x8[i*8], for example buffer[2] to p8x8[16], so p8x8 must reach at least 57 shorts.
    /// </summary>
    public static unsafe bool CopyEightShorts(short[] buffer, short* p8x8)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        if (buffer.Length != 8)
        {
            return false;
        }

        fixed (short* p = buffer)
        {
            short* pTmp = p;
            for (int i = 0; i < 8; i++)
            {
                // i<<3 is i*8, the start of row i in the 8x8 block.
                short* curr8x8 = p8x8 + (i<<3);
                short* currSrc = pTmp;
                pTmp += 1;

                *(curr8x8++) = *currSrc;
            }
        }

        return true;
    }

    public static short[] TrimTrailingZeros(short[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        // An empty input gives an empty array. A one-element input is copied even if that element
        // is zero.
        short[] outBuf = new short[0];
        if (buffer.Length < 2)
        {
            if (buffer.Length == 1)
            {
                outBuf = new short[1];
                outBuf[0] = buffer[0];
            }

            return outBuf;
        }

        int j = 0, i;
        // The scan stops before index 0, so the first element is always kept: {5,0,0} gives {5}
        // and {0,0,0} gives {0}.
        for (i = buffer.Length - 1; i != 0; i--)
        {
            if (buffer[i] != 0)
            {
                break;
            }

            j++;
        }

        int len1 = buffer.Length - j;

        outBuf = new short[len1];

        for (i = 0; i < outBuf.Length; i++)
        {
            outBuf[i] = buffer[i];
        }

        return outBuf;
    }

    /// <summary>
    /// Copy memory from short array to pointer
    /// </summary>
    /// <param name="srcBuffer">The source buffer.</param>
    /// <param name="count">The count.</param>
    /// <param name="buffer">The buffer.</param>
    /// <exception cref="Aspose.PSD.CoreExceptions.FrameworkException">Count of buffer elements is great then destination buffer</exception>
    public static unsafe void CopyShortsAsInts(short[] srcBuffer, int count, short* buffer)
    {
        if (srcBuffer == null)
        {
            throw new ArgumentNullException("srcBuffer");
        }

        // count is the destination's capacity in shorts. A source longer than it throws before
        // anything is copied.
        if (srcBuffer.Length > count)
        {
            throw new FrameworkException("Count of buffer elements is great then destination buffer");
        }

        fixed (short* pSrc = srcBuffer)
        {
            int* pSrc32 = (int*) pSrc;
            int* p32 = (int*) buffer;
            int len = srcBuffer.Length;
            // Pairs of shorts are copied as ints. For a length of 5 that is two int copies, and
            // the short at index 4 is then copied on its own.
            var len32 = len >> 1;

            for (int i = 0; i < len32; i++)
            {
                *(p32++) = *(pSrc32++);
            }

            if ((len & 0x0001) != 0)
            {
                var toCopy = *(short*) (pSrc + len - 1);
                *(short*) (buffer + len - 1) = toCopy;
            }
        }
    }
}
