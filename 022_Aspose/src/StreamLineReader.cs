/*
 * Reads a StreamContainer line by line and keeps the last line read, with a cursor into it.
 * ReadLine pulls 1024-byte blocks until it meets CR or LF, then moves the container back to just
 * after the terminator. ReadUntil jumps ahead to a marker and clears the current line. Advance
 * moves the cursor within the current line.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class StreamLineReader
{
    private StreamContainer container;

    private byte[] currentLine;

    private int linePosition;

    public StreamLineReader(StreamContainer container)
    {
        this.container = container;
    }

    public byte[] GetCurrentLine()
    {
        return currentLine;
    }

    private void SetCurrentLine(byte[] value)
    {
        currentLine = value;
    }

    public int GetLinePosition()
    {
        return linePosition;
    }

    public void SetLinePosition(int value)
    {
        linePosition = value;
    }

    public long ReadLine()
    {
        // At end of stream it returns 0 and leaves the current line as it was.
        if (container.Position == container.Length)
        {
            return 0L;
        }

        List<byte> list = new List<byte>();
        long position = container.Position;
        long num;
        long num2;
        byte[] array;
        do
        {
            num = ReadBlock(out array);
            // Bytes past the read count are zeros, so neither search can find a terminator beyond
            // the data actually read.
            long num3 = Array.IndexOf(array, (byte)10);
            long num4 = Array.IndexOf(array, (byte)13);
            num2 = MinNonNegative(num3, num4);
            // Cuts the block just after the first CR or LF; a terminator in the block's final byte
            // leaves num at 1024 and ends the line with this block.
            if (num2 > -1 && num2 + 1L < num)
            {
                num = num2 + 1L;
            }

            if (num == 1024)
            {
                list.AddRange(array);
                continue;
            }

            byte[] array2 = new byte[num];
            Array.Copy(array, array2, num);
            list.AddRange(array2);
        } while (num == 1024 && num2 == -1);

        if (list.Count > 0)
        {
            // The blocks may have read past the terminator, so the position is set back to the
            // line's start plus the bytes kept.
            container.Position = position + list.Count;
            // A lone CR or LF is skipped, not reported. For "ab\r\ncd", the first call returns 3
            // for "ab\r"; the next finds only "\n", recurses, and returns 2 for "cd".
            if (list.Count == 1 && (list[0] == 10 || list[0] == 13))
            {
                return ReadLine();
            }

            SetCurrentLine(list.ToArray());
            SetLinePosition(0);
        }

        // The returned count includes the terminator.
        return list.Count;
    }

    public bool Advance()
    {
        // The cursor can reach Length: for a 3-byte line this returns true three times, then
        // false.
        if (GetCurrentLine() != null && GetLinePosition() < GetCurrentLine().Length)
        {
            SetLinePosition(GetLinePosition() + 1);
            return true;
        }

        return false;
    }

    public byte[] ReadUntil(string signature)
    {
        long position = container.Position;
        // On success it returns the bytes from the old position up to where SeekToMarker stopped.
        // On failure it restores the position and returns null.
        if (StreamHelper2.SeekToMarker(container, signature, true))
        {
            SetCurrentLine(null);
            SetLinePosition(0);
            return container.ToBytes(position, container.Position - position);
        }

        container.Position = position;
        return null;
    }

    private int ReadBlock(out byte[] bytes)
    {
        bytes = new byte[1024];
        int result = container.Read(bytes, 0, bytes.Length);
        return result;
    }

    private long MinNonNegative(long val1, long val2)
    {
        // -1 means neither index was found.
        if (val1 < 0 && val2 < 0)
        {
            return -1;
        }

        if (val1 < 0)
        {
            return val2;
        }

        if (val2 < 0)
        {
            return val1;
        }

        return Math.Min(val1, val2);
    }
}
