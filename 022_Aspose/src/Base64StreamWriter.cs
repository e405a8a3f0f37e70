/*
 * Encodes bytes as Base64 text on a TextWriter over any number of WriteBytes calls. Each call
 * writes only whole 3-byte groups and holds the 1 or 2 bytes left over, so no padding appears in
 * the middle of the output. FlushBuffer writes the held bytes as the last, padded group, so it
 * must follow the final WriteBytes or those bytes are never written.
 */
using System;
using System.IO;

internal sealed class Base64StreamWriter
{
    private readonly TextWriter _writer;

    private byte[] _pending;

    /// <summary>
    /// Count of valid bytes at the start of _pending; it is 0 to 2 between calls.
    /// </summary>
    private int _pendingCount;

    /// <summary>
    /// 76 chars is the Base64 length of one 57-byte chunk, the largest piece encoded at once.
    /// </summary>
    private readonly char[] _lineChars = new char[76];

    public Base64StreamWriter(TextWriter writer)
    {
        ArgumentCheck.NotNull(writer, StringTable.DecodeString(2109242384));
        _writer = writer;
    }

    private void CheckArguments(byte[] buffer, int offset, int count)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109216394));
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109216433));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109216444));
        }
        // Written as a subtraction so offset plus count cannot overflow; it also rejects an offset
        // past the end.
        if (count > buffer.Length - offset)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109216427));
        }
    }

    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        CheckArguments(buffer, offset, count);
        int charCount;
        if (_pendingCount > 0)
        {
            // Tops up the held group first; if the input runs out before 3 bytes are held, nothing
            // is written yet.
            if (FillPending(buffer, ref offset, ref count))
            {
                return;
            }
            charCount = Convert.ToBase64CharArray(_pending, 0, 3, _lineChars, 0);
            WriteChars(_lineChars, 0, charCount);
        }
        // Trims count to a multiple of 3 and holds the tail; for example, 8 bytes encode 6 and
        // hold 2.
        KeepRemainder(buffer, offset, ref count);
        int end = offset + count;
        // 57 bytes give exactly 76 chars; the last chunk may be shorter but is still a multiple of
        // 3, so it needs no padding.
        int chunk = 57;
        while (offset < end)
        {
            if (offset + chunk > end)
            {
                chunk = end - offset;
            }
            int written = Convert.ToBase64CharArray(buffer, offset, chunk, _lineChars, 0);
            WriteChars(_lineChars, 0, written);
            offset += chunk;
        }
    }

    private void KeepRemainder(byte[] buffer, int offset, ref int count)
    {
        int remainder = count % 3;
        if (remainder > 0)
        {
            count = count - remainder;
            if (_pending == null)
            {
                _pending = new byte[3];
            }
            for (int i = 0; i < remainder; i++)
            {
                _pending[i] = buffer[offset + count + i];
            }
        }
        _pendingCount = remainder;
    }

    private bool FillPending(byte[] buffer, ref int offset, ref int count)
    {
        int filled = _pendingCount;
        while (filled < 3 && count > 0)
        {
            _pending[filled++] = buffer[offset++];
            count = count - 1;
        }
        // Example: with 1 byte held and a call of 1 byte, filled becomes 2 and count 0, so this
        // returns true and both bytes stay held.
        if (count == 0 && filled < 3)
        {
            _pendingCount = filled;
            return true;
        }
        return false;
    }

    public void FlushBuffer()
    {
        if (_pendingCount > 0)
        {
            int charCount = Convert.ToBase64CharArray(_pending, 0, _pendingCount, _lineChars, 0);
            WriteChars(_lineChars, 0, charCount);
            _pendingCount = 0;
        }
    }

    private void WriteChars(char[] chars, int offset, int count)
    {
        _writer.Write(chars, offset, count);
    }
}
