/*
 * Buffers the start of a stream, decodes it into text and hands out characters one at a time. The
 * constructor uses the given encoding or detects one from the stream, fills the buffer, finds a
 * byte-order preamble and decodes the bytes after it. When the decoded text runs out, the stream
 * is reread from its start into a buffer four times larger and decoded again. A character budget
 * limits how far ReadChar can go, and every rewind returns the stream to the position it had at
 * construction.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BufferedStreamReader
{
    private readonly Stream stream;
    private readonly long startPosition;
    private int contentOffset;
    /// <summary>
    /// Starts empty, so the first GrowBuffer call allocates 512 bytes; later calls allocate 2048,
    /// then 8192, and so on.
    /// </summary>
    private byte[] buffer = ArrayComparer.Empty;
    private int length;
    private string text;
    private int charIndex;
    private bool limitEnabled = true;
    private readonly Encoding encoding;
    private static readonly byte[][] Preambles = new byte[][] { ArrayComparer.Empty, CodePageResolver.Utf16BePreamble, CodePageResolver.Utf16LePreamble, CodePageResolver.Utf32BePreamble, CodePageResolver.Utf32LePreamble, CodePageResolver.Utf8Preamble, CodePageResolver.Utf7Preamble };
    private int preambleLength;
    private int preambleIndex;
    /// <summary>
    /// Counts the characters ReadChar may still return; HasMoreChars reports false once this
    /// reaches zero.
    /// </summary>
    private int remainingChars;

    public BufferedStreamReader(Stream stream, Encoding encoding)
    {
        ResetLimit();
        this.stream = stream;
        startPosition = stream.Position;
        this.encoding = encoding != null ? encoding : CharsetDetector2.DetectEncoding(this.stream);
        GrowBuffer();
        DetectPreamble();
        text = GetEncoding().GetString(buffer, preambleLength, length - preambleLength);
    }

    public void SeekToContent()
    {
        stream.Position = startPosition + contentOffset;
    }

    public bool StartsWith(string value)
    {
        if (length < value.Length)
        {
            return false;
        }

        // Compares raw buffered bytes, preamble included, with char codes, so only characters
        // below 256 can ever match.
        for (int i = 0; i < value.Length; i++)
        {
            if (buffer[i] != value[i])
            {
                return false;
            }
        }

        return true;
    }

    public bool StartsWith(byte[] value)
    {
        if (length < value.Length)
        {
            return false;
        }

        for (int i = 0; i < value.Length; i++)
        {
            if (buffer[i] != value[i])
            {
                return false;
            }
        }

        return true;
    }

    public void RewindAndReadLine()
    {
        Rewind();
        text = GetEncoding().GetString(buffer, preambleLength, length - preambleLength);
    }

    public void RestartLine()
    {
        Rewind();
        text = GetEncoding().GetString(buffer, preambleLength, length - preambleLength);
    }

    public void ResetLimit()
    {
        if (limitEnabled)
        {
            remainingChars = 1024;
        }
    }

    public bool ContainsText(string value)
    {
        return text.IndexOf(value, 0, Math.Min(text.Length, 512)) != -1;
    }

    public void DisableLimit()
    {
        // Leaves the current budget unchanged and only stops ResetLimit from refilling it; Rewind
        // and ResetPosition switch the limit back on.
        limitEnabled = false;
    }

    public char ReadChar()
    {
        if (!HasMoreChars())
        {
            return '\0';
        }

        remainingChars--;
        return text[charIndex++];
    }

    public void UnreadChar()
    {
        remainingChars++;
        charIndex--;
    }

    public void ResetPosition()
    {
        charIndex = 0;
        limitEnabled = true;
        ResetLimit();
    }

    public bool HasMoreChars()
    {
        if (remainingChars <= 0)
        {
            return false;
        }

        if (charIndex < text.Length)
        {
            return true;
        }

        // Grows only when the last fill used the whole buffer, since a short fill means the stream
        // has already ended; the whole enlarged buffer is decoded again, so charIndex stays valid.
        if (!IsBufferFull() && GrowBuffer())
        {
            text = GetEncoding().GetString(buffer, preambleLength, length - preambleLength);
        }

        return charIndex < text.Length;
    }

    public Stream BaseStream()
    {
        return stream;
    }

    public bool IsBufferFull()
    {
        // True when the last fill stopped short of capacity, meaning the end of the stream was
        // reached.
        return length != buffer.Length;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public int GetCharIndex()
    {
        return charIndex;
    }

    public void Rewind()
    {
        stream.Position = startPosition;
        text = null;
        charIndex = 0;
        limitEnabled = true;
        ResetLimit();
    }

    private bool GrowBuffer()
    {
        if (IsBufferFull())
        {
            return false;
        }

        int previousLength = length;
        buffer = new byte[buffer.Length == 0 ? 512 : buffer.Length * 4];
        FillBuffer();
        return length > previousLength;
    }

    private void FillBuffer()
    {
        // Each fill rereads from the start position, so the buffer always holds the stream's first
        // bytes; the loop ends when Read returns 0, either at end of stream or because no room is
        // left.
        stream.Position = startPosition;
        length = 0;
        while (true)
        {
            int read = stream.Read(buffer, length, buffer.Length - length);
            if (read != 0)
            {
                length += read;
            }
            else
            {
                break;
            }
        }
    }

    private void DetectPreamble()
    {
        if (length < CodePageResolver.Utf8Preamble.Length)
        {
            return;
        }

        // Tries the entries from last to first and keeps the first match; entry 0 is empty and
        // always matches, which leaves preambleLength at 0.
        preambleIndex = Preambles.Length - 1;
        while (preambleIndex >= 0)
        {
            byte[] preamble = Preambles[preambleIndex];
            preambleLength = preamble.Length;
            int i = 0;
            for (; i < preambleLength && preamble[i] == buffer[i]; i++)
            {
            }

            if (i == preambleLength)
            {
                break;
            }

            preambleIndex--;
        }

        // SeekToContent skips only the UTF-8 preamble (entry 5), while text decoding skips
        // whichever preamble matched.
        contentOffset = preambleIndex == 5 ? preambleLength : 0;
    }
}
