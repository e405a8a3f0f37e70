/*
 * Reads a string of hexadecimal digits one character or one bit at a time. Between calls it keeps
 * the current digit's value and the position of the next bit.
 */
using System.IO;

internal sealed class HexBitReader
{
    private readonly StringReader reader;
    private readonly int length;
    private int currentNibble;

    /// <summary>
    /// A value of -1 means no digit has been loaded yet, so the first TryReadBit reads one.
    /// </summary>
    private int bitIndex = -1;

    internal HexBitReader(string text)
    {
        reader = new StringReader(text);
        length = text.Length;
    }

    internal int GetLength()
    {
        return this.length;
    }

    internal string ReadRemaining()
    {
        return this.reader.ReadToEnd();
    }

    internal bool TryReadChar(out int character)
    {
        int num = reader.Read();

        character = num;

        return character != -1;
    }

    internal bool TryReadBit(out bool bit)
    {
        bit = false;
        // A new digit is loaded only after all four bits of the current one are used. A character
        // that is not a hex digit makes int.Parse throw FormatException.
        if (bitIndex < 0 || bitIndex >= 4)
        {
            if (TryReadChar(out int num))
            {
                currentNibble = int.Parse(((char)num).ToString(), System.Globalization.NumberStyles.HexNumber);
                bitIndex = 0;
            }
        }

        if (bitIndex >= 0 && bitIndex < 4)
        {
            // Bits come out least significant first: the digit A (1010) yields false, true, false,
            // true.
            bit = (currentNibble & (1 << bitIndex)) > 0;
            bitIndex++;
            return true;
        }

        // Returns false once the text runs out and no unread bits remain.
        return false;
    }
}
