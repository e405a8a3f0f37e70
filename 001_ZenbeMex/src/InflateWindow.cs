/*
 * Manages inflate decoding state and the circular output window that decoded bytes pass through
 * before they reach the caller's buffer. The constructor allocates the window and table and then
 * resets. ResetChecked clears the bit reader and window positions and restarts the running
 * Adler-32 checksum. FlushWindow copies the pending window bytes into the InflateStream's output,
 * updating its counters and checksum as it goes. SetInput preloads a dictionary, and Release drops
 * the buffers, so the object must not be used after that call.
 */
using System;

internal sealed class InflateWindow
{
    internal int State;
    internal int StoredLeft;
    internal int TableSizes;
    internal int CodeIndex;
    internal int[] CodeLengths;
    internal int IsFinalBlock;
    internal InflateStream Source;
    internal int BitCount;
    internal int BitBuffer;
    internal int[] HuffmanTable;
    internal byte[] Window;
    internal int WindowSize;
    internal int WindowFill;
    internal int WindowReadPos;
    /// <summary>
    /// When null, no checksum is kept, and Source.Adler is left untouched by reset and flush.
    /// </summary>
    internal object Checksummer;
    internal long Checksum;
    internal int[] CodeLengthBits = new int[1];
    internal int[] TableOffset = new int[1];
    internal InflateCodes TreeBuilder = new InflateCodes();
    internal InflateTree TableDecoder = new InflateTree();

    internal InflateWindow(InflateStream source, object checksummer, int windowSize)
    {
        Source = source;
        HuffmanTable = new int[4320];
        Window = new byte[windowSize];
        WindowSize = windowSize;
        Checksummer = checksummer;
        State = 0;
        ResetChecked(null);
    }

    /// <summary>
    /// This is the permutation in which a DEFLATE dynamic block header lists the code-length code
    /// lengths.
    /// </summary>
    internal static readonly int[] CodeLengthOrder = new int[]{16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15};

    /// <summary>
    /// A non-null array receives the checksum from before the reset in element 0, so the caller can
    /// check the finished stream.
    /// </summary>
    internal void ResetChecked(long[] checksum)
    {
        if (checksum != null)
            checksum[0] = Checksum;
        State = 0;
        BitCount = 0;
        BitBuffer = 0;
        WindowFill = WindowReadPos = 0;
        if (Checksummer != null)
            Source.Adler = Checksum = Adler32.Update(0L, null, 0, 0);
    }

    internal void Release()
    {
        ResetChecked(null);
        Window = null;
        HuffmanTable = null;
    }

    /// <summary>
    /// Bytes are copied to the start of the window, so length must not exceed WindowSize. Both
    /// positions are set equal, and equal positions count as empty, so the dictionary is never
    /// flushed as output.
    /// </summary>
    internal void SetInput(byte[] dictionary, int start, int length)
    {
        Array.Copy(dictionary, start, Window, 0, length);
        WindowFill = WindowReadPos = length;
    }

    internal int IsStreamEnd()
    {
        // Only State 1 counts as the end; State is 0 after every reset.
        return State == 1 ? 1 : 0;
    }

    internal int FlushWindow(int result)
    {
        int outIndex = Source.NextOutIndex();
        int readPos = WindowFill;
        // WindowFill is where copying starts. If WindowReadPos is ahead, copy up to it; otherwise
        // copy to the window's end and wrap. Example: size 32768, WindowFill 30000, WindowReadPos
        // 1000 first copies 2768 bytes, then 1000 bytes after the wrap.
        int count = (readPos <= WindowReadPos ? WindowReadPos : WindowSize) - readPos;
        if (count > Source.AvailableOut())
            count = Source.AvailableOut();
        if (count != 0 && result == -5)
            result = 0;
        var availableTarget = Source;
        availableTarget.SetAvailableOut(availableTarget.AvailableOut() - count);
        var totalTarget = Source;
        totalTarget.SetTotalOut(totalTarget.TotalOut() + count);
        // The checksum covers exactly the bytes handed out, in output order.
        if (Checksummer != null)
            Source.Adler = Checksum = Adler32.Update(Checksum, Window, readPos, count);
        Array.Copy(Window, readPos, Source.NextOutBuffer(), outIndex, count);
        outIndex += count;
        readPos += count;
        // Reaching the end means the rest of the data sits at the window's start. Example: with
        // AvailableOut 2000 in the example above, readPos stops at 32000 and this branch is
        // skipped.
        if (readPos == WindowSize)
        {
            readPos = 0;
            if (WindowReadPos == WindowSize)
                WindowReadPos = 0;
            count = WindowReadPos - readPos;
            if (count > Source.AvailableOut())
                count = Source.AvailableOut();
            if (count != 0 && result == -5)
                result = 0;
            var wrapAvailableTarget = Source;
            wrapAvailableTarget.SetAvailableOut(wrapAvailableTarget.AvailableOut() - count);
            var wrapTotalTarget = Source;
            wrapTotalTarget.SetTotalOut(wrapTotalTarget.TotalOut() + count);
            if (Checksummer != null)
                Source.Adler = Checksum = Adler32.Update(Checksum, Window, readPos, count);
            Array.Copy(Window, readPos, Source.NextOutBuffer(), outIndex, count);
            outIndex += count;
            readPos += count;
        }

        // The advanced output index and read position are stored only here, after both copies.
        Source.SetNextOutIndex(outIndex);
        WindowFill = readPos;
        return result;
    }
}
