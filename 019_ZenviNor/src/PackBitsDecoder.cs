/*
 * Decodes PackBits-style run-length data row by row into a buffer of PrimaryCounter rows, each
 * layoutHolder.GetFlags() bytes long, and then writes that whole buffer to the stream. Each header
 * byte, read as signed, is followed either by t + 1 literal bytes or by one byte repeated 1 - t
 * times. Rows are assembled in tempBuffer, and after each completed row the input cursor skips
 * leftEndLP padding bytes. The return value counts the decoded bytes placed in the output, while
 * the stream always receives the full buffer, with undecoded rows left as zeros.
 */
using System;
using System.IO;

internal sealed class PackBitsDecoder : DefaultIndexSettings
{
    /// <summary>
    /// Reads RLE compressed buffer.
    /// </summary>
    /// <param name="layoutHolder">The 2D layout holder.</param>
    /// <param name="pszByteBuf">The data buffer.</param>
    /// <param name="pszByteBufSize">The data buffer size.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="compressedPixels">if set to <c>true</c> is pixels compressed.</param>
    public static int Decode(IImageData layoutHolder, byte[] pszByteBuf, int pszByteBufSize, BinaryWriterBase stream, bool compressedPixels)
    {
        int columnCount;

        // Input shorter than two bytes returns 0 without writing to the stream or setting the
        // channel count.
        if (pszByteBuf.Length < 2)
            return 0;

        if (pszByteBufSize > pszByteBuf.Length)
            pszByteBufSize = pszByteBuf.Length;

        int after = 0;
        int size = PrimaryCounter * layoutHolder.GetFlags();

        byte[] buffer;

        byte[] tempBuffer;
        buffer = new byte[size];
        tempBuffer = new byte[layoutHolder.GetFlags()];

        ArrayHelpers3.Fill(tempBuffer, 0, tempBuffer.Length, (byte)0);

        int offset = 0;

        int tempBufferOffset;
        // Padding that brings a row up to a multiple of SecondaryCounter. If SecondaryCounter were
        // 4 and a row were 10 bytes long, 10 % 4 = 2, so 2 padding bytes would be skipped after
        // each row.
        int leftEndLP = layoutHolder.GetFlags() % SecondaryCounter;
        if (leftEndLP > 0)
            leftEndLP = SecondaryCounter - leftEndLP;

        tempBufferOffset = 0;

        // Stops when the input is used up or the output buffer holds every row, whichever comes
        // first.
        while (tempBufferOffset < pszByteBufSize && after < size)
        {
            int t = (sbyte)pszByteBuf[tempBufferOffset];
            // Example: header 0x01 gives t = 1 and copies 2 literal bytes; header 0xFE gives t =
            // -2 and repeats the next byte 3 times.
            int len = Math.Abs(t) + 1;
            tempBufferOffset++;

            if (t >= 0 && t <= 255)
            {
                /* Non compressed. */
                if (offset + len > tempBuffer.Length) /* if we've read more bytes than buffer have */
                {
                    if (offset > 0) /* if we've read something before */
                    {
                        /* Finish filling current buffer */
                        Array.Copy(pszByteBuf, tempBufferOffset, tempBuffer, offset, tempBuffer.Length - offset);

                        Array.Copy(tempBuffer, 0, buffer, after, layoutHolder.GetFlags());

                        tempBufferOffset += tempBuffer.Length - offset;
                        len -= tempBuffer.Length - offset;

                        tempBuffer = new byte[tempBuffer.Length]; /* zero new buffer */
                        offset = 0;
                        after += layoutHolder.GetFlags();
                    }

                    columnCount = len / tempBuffer.Length; /* how much complete buffers remains */
                    Array.Copy(pszByteBuf, tempBufferOffset, buffer, after, columnCount * tempBuffer.Length);
                    after += columnCount * tempBuffer.Length;
                    offset = 0;

                    tempBufferOffset += columnCount * tempBuffer.Length; /* forward file cursor */
                    len -= columnCount * tempBuffer.Length; /* recalculate remaining length */

                    tempBuffer = new byte[tempBuffer.Length];

                    if (leftEndLP > 0)
                    {
                        tempBufferOffset += leftEndLP;
                    }
                    // Skips the full-row check below, because whole rows were already copied out
                    // directly.
                    continue;
                }
                else
                {
                    Array.Copy(pszByteBuf, tempBufferOffset, tempBuffer, offset, len);
                    offset += len;
                    tempBufferOffset += len;
                }
            }
            else if (t > -128 && t < 0)
            {
                /* Expanded. */
                if (offset + len > tempBuffer.Length)
                {
                    len = tempBuffer.Length - offset;
                }
                ArrayHelpers3.Fill(tempBuffer, offset, offset + len, pszByteBuf[tempBufferOffset]);
                offset += len;
                tempBufferOffset++;
            }
            else
            {
                // A header of -128 is a no-op; only the header itself is skipped.
            } /* nops */

            // A row is emitted only once it is exactly full. It is copied out and the row buffer
            // is cleared before the next header is read.
            if (offset == layoutHolder.GetFlags()) /* if we've already read a full line */
            {
                Array.Copy(tempBuffer, 0, buffer, after, layoutHolder.GetFlags());
                tempBuffer = new byte[tempBuffer.Length];
                offset = 0;

                ArrayHelpers3.Fill(tempBuffer, 0, tempBuffer.Length, (byte)0);

                after += layoutHolder.GetFlags();
                if (leftEndLP > 0)
                {
                    tempBufferOffset += leftEndLP;
                }
            }
        }

        try
        {
            stream.WriteBytes(buffer, 0, buffer.Length);
        }
        catch (IOException e)
        {
            // Only IOException is wrapped; any other failure from the write passes through
            // unchanged.
            throw new Exception(ResourceStrings2.GetString(-922788764), e);
        }

        // Reached only after the buffer was written, so a failed write leaves the channel count
        // untouched.
        layoutHolder.SetChannelCount(PrimaryCounter);

        return after;
    }
}
