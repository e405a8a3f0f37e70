using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Decodes a block into plain bytes and passes each one through the stream cipher, reading hex
/// digit pairs when the owner flag is set and length-prefixed raw bytes otherwise.
/// </summary>
internal sealed class HexDecodeFilter : ExceptionWrappingBase
{
    private StreamCipher2 cipher;
    private ByteBuffer4 buffer;
    /// <summary>
    /// The decoded byte array.
    /// </summary>
    private byte[] output;
    /// <summary>
    /// Check the array value length when tag is equal '0x80'.
    /// </summary>
    private int remainingLength;
    /// <summary>
    /// Stores the array length and check array tag when tag is equal '02' or '01' or '80'.
    /// </summary>
    private readonly List<byte> lengthBytes;
    /// <summary>
    /// The index of the next hex digit in the digit pair.
    /// </summary>
    private int digitIndex;
    /// <summary>
    /// Stores the two hex digits of a byte.
    /// </summary>
    private readonly byte[] digits = new byte[2];
    public HexDecodeFilter(CodecOptions block, ExceptionWrappingBase prior)
        : base(block, prior)
    {
        secondaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522879484)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879447)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879433)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879392)) };
        primaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522879387)) };
        lengthBytes = new List<byte>(6);
    }
    public byte[] GetOutput()
    {
        return output;
    }
    public override void ResetState()
    {
        // A fresh cipher for every block, since decryption depends on the cipher's running state
        // from the start of the block.
        cipher = new StreamCipher2(StreamCipher2.CipherVariant.Default);
        remainingLength = 0;
        digitIndex = 0;
        lengthBytes.Clear();
        buffer = null;
        base.ResetState();
    }
    protected override void NotifyOwner()
    {
        //get byte array from array tag.
        output = new byte[buffer.GetPosition()];
        Array.Copy(buffer.GetBuffer(), 0, output, 0, buffer.GetPosition());
        buffer = null;
        base.NotifyOwner();
    }
    protected override void AdvanceCounter(int entryIndex)
    {
        bool isValueExist = false;
        byte value = input[entryIndex];
        if (buffer == null)
        {
            //In hex mode two input bytes make one value, so the buffer needs less room.
            if (GetOwner2().IsFlagSet())
            {
                // Capacity is sized from the first byte seen; in hex mode the value is at least
                // half of what remains, so it never runs short.
                buffer = new ByteBuffer4(input.Length - (entryIndex / 2));
            }
            else
            {
                buffer = new ByteBuffer4(input.Length - entryIndex);
            }
        }
        //Get the byte value from hex digits. 
        if (GetOwner2().IsFlagSet())
        {
            byte bValue;
            // Non-hex bytes such as spaces or line breaks are skipped without breaking an
            // unfinished digit pair.
            if (TryParseHexDigit(input[entryIndex], out bValue))
            {
                digits[digitIndex++] = bValue;
                if (digitIndex >= 2)
                {
                    // High digit first: "4F" gives 16*4 + 15 = 79.
                    value = (byte)((16 * digits[0]) + (digits[1]));
                    isValueExist = true;
                    digitIndex = 0;
                }
            }
        }
        else if (remainingLength <= 0)//Get array length when the position time before an array.
        {
            // A header must begin with 0x80 followed by 0x01 or 0x02; any other byte switches to
            // copying everything that follows, from a held 0x80 or this byte, as data.
            if (((lengthBytes.Count == 0) && input[entryIndex] != 0x80)
                || (lengthBytes.Count == 1 && input[entryIndex] != 0x02 && input[entryIndex] != 0x01))
            {
                //Reset remainingLength for some excepted bytes.
                remainingLength = int.MaxValue;
                isValueExist = true;
                if (lengthBytes.Count == 1)
                {
                    buffer.WriteByte(cipher.Decrypt(lengthBytes[0]));
                }
            }
            lengthBytes.Add(input[entryIndex]);
            if (lengthBytes.Count == 6)
            {
                //Calculate the array length from int bytes.
                remainingLength = lengthBytes[5] << 24;
                remainingLength += lengthBytes[4] << 16;
                remainingLength += lengthBytes[3] << 8;
                remainingLength += lengthBytes[2];
                lengthBytes.Clear();
            }
        }
        else
        {
            isValueExist = true;
        }
        // Length header bytes are kept out of the output; only data bytes are decrypted and
        // written.
        if (isValueExist)
        {
            buffer.WriteByte(cipher.Decrypt(value));
            if (!GetOwner2().IsFlagSet())
            {
                remainingLength--;
            }
        }
        base.AdvanceCounter(entryIndex);
    }
    /// <summary>
    /// Get the byte value from a hex digit, only can get this number between '0x41' and '0x46'and '0x61' and '0x66' and '0x30' and '0x39'.
    /// </summary>
    /// <param name="strValue">The input param of the byte value of a string type.</param>
    /// <param name="value">The value of output from strValue.</param>
    private static bool TryParseHexDigit(byte strValue, out byte value)
    {
        // Maps '0'-'9' to 0-9 and 'A'-'F' or 'a'-'f' to 10-15; any other byte returns false.
        value = strValue;
        if (value >= 0x30 && value <= 0x39)
        {
            value -= 0x30;
            return true;
        }
        if (value >= 0x41 && value <= 0x46)
        {
            value -= 0x37;
            return true;
        }
        if (value >= 0x61 && value <= 0x66)
        {
            value -= 0x57;
            return true;
        }
        return false;
    }
}
