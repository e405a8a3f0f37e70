/*
 * Reads and writes byte runs delimited by a zero byte, using extra marker checks. ReadBytes scans
 * forward to the first zero byte, then rereads that run plus a 768-byte look-ahead. It tries three
 * byte signatures in order, each at a fixed distance back from the zero byte, returns the bytes
 * before the first match and leaves the stream just past that match. WriteBytes appends a 257-byte
 * padding tail unless IsTerminatedBlock reports the buffer already ends with it, and then always
 * writes a closing zero.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using System;
internal sealed class GifDataSubBlocks : IByteStreamer
{
    /// <summary>
    /// Extra bytes are read past the zero byte so that signatures extending beyond it can be
    /// compared. IsTerminatedBlock also uses this value as a length threshold of 767.
    /// </summary>
    private int lookAheadSize = 768;

    private byte[] graphicControlSignature = new byte[8] { 33, 249, 4, 0, 44, 0, 0, 0 };

    private byte[] trailerSignature = new byte[18]
    {
        59, 0, 33, 249, 4, 0, 44, 0, 0, 0,
        0, 1, 0, 1, 0, 0, 2, 2
    };

    private byte[] terminatorSignature = new byte[1] { 0 };

    public byte[] ReadBytes(StreamContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException("streamContainer");
        }

        Stream stream = container.Stream;
        long position = stream.Position;
        int blockLength = 0;
        int current = stream.ReadByte();
        // blockLength counts bytes up to and including the first zero byte; reaching end of stream
        // first throws below.
        while (current != -1)
        {
            blockLength++;
            if (current == 0)
            {
                break;
            }

            current = stream.ReadByte();
        }

        if (current == -1)
        {
            throw new GifImageException("Block count not found in input byte array.");
        }

        byte[] buffer = new byte[blockLength + lookAheadSize];
        stream.Seek(position, SeekOrigin.Begin);
        // A single Read may fill less than the buffer, and bytesRead bounds the signature
        // comparison in FindSignature.
        int bytesRead = stream.Read(buffer, 0, buffer.Length);
        List<byte[]> signatures = new List<byte[]>
        {
            graphicControlSignature,
            trailerSignature,
            terminatorSignature
        };
        // Gives the distance back from the zero byte where each signature must start, paired by
        // index. Offset 0 puts the one-byte terminator on the zero byte itself.
        int[] offsets = new int[3] { 256, 197, 0 };
        for (int i = 0; i < signatures.Count; i++)
        {
            int found = FindSignature(buffer, blockLength, bytesRead, signatures[i], offsets[i]);
            if (found == -1)
            {
                continue;
            }

            // Example: with the first zero byte 10 bytes in, blockLength is 11. A terminator match
            // starts at 10, returns the first 10 bytes and seeks to position plus 11.
            byte[] result = new byte[found];
            Array.Copy(buffer, 0, result, 0, found);
            stream.Seek(position + found + signatures[i].Length, SeekOrigin.Begin);
            return result;
        }

        throw new GifImageException("Block types not found in input byte array.");
    }

    public void WriteBytes(byte[] buffer, Stream toStream)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        if (toStream == null)
        {
            throw new ArgumentNullException("toStream");
        }

        toStream.Write(buffer, 0, buffer.Length);
        if (!IsTerminatedBlock(buffer))
        {
            // The padding is 1, then 255 down to 1, then 0, which makes 257 bytes and is exactly
            // the tail that IsTerminatedBlock checks for.
            toStream.WriteByte(1);
            for (byte value = byte.MaxValue; value > 0; value = (byte)(value - 1))
            {
                toStream.WriteByte(value);
            }

            toStream.WriteByte(0);
        }

        toStream.WriteByte(0);
    }

    private bool IsTerminatedBlock(byte[] block)
    {
        if (block == null)
        {
            throw new ArgumentNullException("block");
        }

        bool result = true;
        // Blocks shorter than 767 bytes count as terminated, so they receive only the closing zero
        // byte.
        if (block.Length >= lookAheadSize - 1)
        {
            int expected = 0;
            int index = block.Length - 1;
            // Walks backward over the last 256 bytes expecting 0, 1, up to 255. The byte before
            // them must then be 1.
            while (expected < 256)
            {
                if (block[index] != expected)
                {
                    result = false;
                    break;
                }

                index--;
                expected++;
            }

            if (result && block[index] != 1)
            {
                result = false;
            }
        }

        return result;
    }

    private static int FindSignature(byte[] buffer, int length, int count, byte[] signature, int offset)
    {
        // last indexes the zero byte. The match must start offset bytes before it and lie wholly
        // within bytesRead, otherwise the method returns -1.
        int last = length - 1;
        if (last < offset)
        {
            return -1;
        }

        int start = last - offset;
        if (start + signature.Length > count)
        {
            return -1;
        }

        for (int j = 0; j < signature.Length; j++)
        {
            if (buffer[start + j] != signature[j])
            {
                return -1;
            }
        }

        return start;
    }
}
