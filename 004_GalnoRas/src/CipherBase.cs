/*
 * Derives characters, hex text and single bytes from a message using three per-position byte
 * tables and rows of LookupTables3.bitTable. The constructor sizes the tables to the message and
 * resets Length and Padding. Encode picks a formula for each character by its position modulo 3,
 * then records the output length and a padding divisor. MixBytes and CombineBytes reduce the same
 * three derived characters to one byte.
 */
using System;
using System.Text;

internal class CipherBase
{
    private int length;
    private int padding;

    private byte[] firstTable;
    private byte[] secondTable;
    private byte[] thirdTable;


    /// <summary>
    /// ASCII encoding gives one byte per char, so each table has one slot per message character;
    /// the helpers index the tables by character position, so a message longer than this one runs
    /// past the tables.
    /// </summary>
    internal CipherBase(string message)
    {
        byte[] messageBytes = Encoding.ASCII.GetBytes(message);

        FirstTable(new byte[messageBytes.Length]);
        SecondTable(new byte[messageBytes.Length]);
        ThirdTable(new byte[messageBytes.Length]);

        Length(0);
        Padding(0);
    }

    internal int Length()
    {
        return length;
    }

    internal void Length(int value)
    {
        length = value;
    }

    internal int Padding()
    {
        return padding;
    }

    internal void Padding(int value)
    {
        padding = value;
    }

    internal byte[] FirstTable()
    {
        return firstTable;
    }

    internal void FirstTable(byte[] value)
    {
        firstTable = value;
    }

    internal byte[] SecondTable()
    {
        return secondTable;
    }

    internal void SecondTable(byte[] value)
    {
        secondTable = value;
    }

    internal byte[] ThirdTable()
    {
        return thirdTable;
    }

    internal void ThirdTable(byte[] value)
    {
        thirdTable = value;
    }

    internal virtual char GetFirstChar(string messageStr, int index)
    {
        // XORs the table byte at the position with the message character at the same position.
        return (char)(FirstTable()[index] ^ messageStr[index]);
    }


    internal virtual char GetSecondChar(string messageStr, int index)
    {
        return (char)(SecondTable()[index] | LookupTables3.bitTable[0, index]);
    }

    internal virtual char GetThirdChar(string messageStr, int index)
    {
        char nextChar = '0';
        // Positions divisible by 3 use row 1 of bitTable; all others use row 0, the same row that
        // GetSecondChar uses.
        if (index % 3 == 0)
        {
            nextChar = (char)(SecondTable()[index] | LookupTables3.bitTable[1, index]);
        }
        else
        {
            nextChar = (char)(SecondTable()[index] | LookupTables3.bitTable[0, index]);
        }

        return nextChar;
    }

    internal virtual string Encode(string message)
    {
        int index;
        string str = string.Empty;
        foreach (char character in message)
        {
            index = message.IndexOf(character);
            // Position modulo 3 selects the formula: 0 starts from GetFirstChar, 1 from
            // GetSecondChar and 2 from GetThirdChar. Only the values named in the format string
            // are emitted, each as at least two hex digits, so position 2 adds two values and the
            // others one.
            switch (index % 3)
            {
                case 0:
                {
                    str += string.Format("{0:X2}", (int)GetFirstChar(message, index),
                                            (int)GetSecondChar(message, index),
                                            (int)GetThirdChar(message, index));
                    continue;
                }

                case 1:
                {
                    str += string.Format("{0:X2}", (int)GetSecondChar(message, index),
                                            (int)GetSecondChar(message, index),
                                            (int)GetThirdChar(message, index));
                    continue;
                }

                case 2:
                {
                    str += string.Format("{0:X2}{1:X2}", (int)GetThirdChar(message, index),
                                                (int)GetSecondChar(message, index),
                                                (int)GetThirdChar(message, index));
                    continue;
                }

            }
        }

        Length(str.Length);
        Padding(3);
        // Padding becomes the smallest value from 3 upward that divides the output length: 6 hex
        // digits give 3, and 8 give 4.
        while (Length() % Padding() != 0)
        {
            Padding(Padding() + 1);
        }

        return str;
    }

    internal virtual byte MixBytes(string messageStr, int index)
    {
        byte curChar = (byte)GetFirstChar(messageStr, index);
        byte nextChar = (byte)GetSecondChar(messageStr, index);
        byte followedByteChar = (byte)GetThirdChar(messageStr, index);
        // Branches on how the three bytes compare. For first 5, second 3, third 1: 5 > 3 and 3 >
        // 1, so the result is 3 ^ 1 = 2. When first ≤ second, the result is third ^ first if first
        // > third, otherwise first & second.
        return (byte)(curChar > nextChar ? nextChar > followedByteChar ? nextChar ^ followedByteChar : curChar | nextChar :
                curChar > followedByteChar ? followedByteChar ^ curChar : curChar & nextChar);
    }

    internal virtual byte CombineBytes(string messageStr, int index)
    {
        byte curChar = (byte)GetFirstChar(messageStr, index);
        byte nextChar = (byte)GetSecondChar(messageStr, index);
        byte followedByteChar = (byte)GetThirdChar(messageStr, index);

        // & binds tighter than |, so the masked term keeps only bits of nextChar and the final OR
        // leaves nextChar: first 6, second 3, third 7 gives (6 | 768) & 6 & 3 & 7 = 2, then 2 | 3
        // = 3.
        return (byte)((curChar | (nextChar << 8)) & curChar & nextChar & followedByteChar | nextChar);
    }

    internal virtual CipherBase CreateFrom(string message)
    {
        // Virtual so a subclass can return an instance of its own type, with tables sized to the
        // given message.
        return new CipherBase(message);
    }
}
