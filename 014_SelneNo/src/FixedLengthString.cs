/*
 * Holds an ASCII string tied to a fixed byte width, with a padding character and an optional
 * trailing terminator, and converts it to and from bytes. The byte constructor splits a raw buffer
 * into content and padding, while ToBytes and EncodeToBytes pad or cut the content back to the
 * width and put the terminator in the last slot. Equality and hashing cover all four fields, and
 * the JSON attributes persist those same fields, which are rebuilt through the four-argument
 * constructor.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class FixedLengthString : ICloneable
{
    public static readonly char DefaultBlankChar = '\0';
    public static readonly char TerminatorChar = '\0';
    public static readonly FixedLengthString Default = new FixedLengthString(false);
    /// <summary>
    /// Length 1 with a terminator encodes to a single zero byte, while Default has length 0 and
    /// encodes to an empty array.
    /// </summary>
    public static readonly FixedLengthString TerminatorOnly = new FixedLengthString(1, true);
    public static readonly FixedLengthString SingleCharacter = new FixedLengthString(StringDecoder.DecodeString(312690100), 1, false, '\0');
    public static readonly FixedLengthString SixteenCharField = new FixedLengthString(StringDecoder.DecodeString(312877306), 16, false, '\0');
    [JsonProperty]
    private readonly string content = string.Empty;
    [JsonProperty]
    private readonly char blankSpaceCharacter = DefaultBlankChar;
    [JsonProperty]
    private readonly bool addEndingCharacter;
    [JsonProperty]
    private readonly int length;

    public FixedLengthString(bool addEndingCharacter = false)
    {
        this.addEndingCharacter = addEndingCharacter;
    }

    public FixedLengthString(byte[] bytes, bool addEndingCharacter = false)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877264));
        }

        this.length = bytes.Length;
        this.addEndingCharacter = addEndingCharacter;
        // When a terminator is expected, the last byte is left out before decoding, though length
        // still counts the full buffer.
        string value = System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length - (this.addEndingCharacter ? 1 : 0));
        if (value.Length > 0)
        {
            // If the last character is a zero or a space, it is taken as the padding and every
            // trailing copy of it is trimmed; for example, the four bytes A, B, space, space give
            // content AB, a space blank and length 4.
            char blank = value[value.Length - 1];
            if (blank == '\0' || blank == ' ')
            {
                this.blankSpaceCharacter = value[value.Length - 1];
                this.content = value.TrimEnd(value[value.Length - 1]);
            }
            else
            {
                this.content = value;
            }
        }
    }

    public FixedLengthString(int length, bool addEndingCharacter = false)
    {
        this.length = length;
        this.addEndingCharacter = addEndingCharacter;
    }

    [JsonConstructor]
    public FixedLengthString(string content, int length, bool addEndingCharacter = false, char blankSpaceCharacter = '\0')
    {
        if (content == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877287));
        }

        this.content = content;
        this.length = length;
        this.blankSpaceCharacter = blankSpaceCharacter;
        this.addEndingCharacter = addEndingCharacter;
    }

    public char GetBlankSpaceCharacter()
    {
        return this.blankSpaceCharacter;
    }

    public bool GetAddEndingCharacter()
    {
        return this.addEndingCharacter;
    }

    public int GetLength()
    {
        return this.length;
    }

    public string GetContent()
    {
        return this.content;
    }

    public static FixedLengthString operator +(FixedLengthString value1, FixedLengthString value2)
    {
        if (value1 is null || value2 is null)
        {
            throw new ArgumentNullException();
        }

        // Both operands are turned into their padded byte form and packed together, and the result
        // is reparsed by the byte constructor with no terminator.
        return new FixedLengthString(BinaryPacker.PackToBytes(new object[] { value1.ToBytes(), value2.ToBytes() }), false);
    }

    public static bool operator ==(FixedLengthString value1, FixedLengthString value2)
    {
        if (value1 is null)
        {
            return value2 is null;
        }

        if (value2 is null)
        {
            return false;
        }

        return value1.IsSameAs(value2);
    }

    public static bool operator !=(FixedLengthString value1, FixedLengthString value2)
    {
        return !(value1 == value2);
    }

    public static byte[] EncodeToBytes(string value, int length, bool addEndingCharacter, char blankSpaceCharacter)
    {
        // The buffer holds length slots, or one slot when length is zero or less but a terminator
        // is required; content past the width is cut and shorter content is padded, so AB at
        // length 4 with a space blank and a terminator gives A, B, space, zero.
        char[] characters = new char[Math.Max(length, addEndingCharacter ? 1 : 0)];
        for (int i = 0; i < characters.Length; i++)
        {
            char character = (i < value.Length) ? value[i] : blankSpaceCharacter;
            characters[i] = character;
        }

        if (addEndingCharacter)
        {
            characters[characters.Length - 1] = FixedLengthString.TerminatorChar;
        }

        return System.Text.Encoding.ASCII.GetBytes(characters);
    }

    public override bool Equals(object value)
    {
        if (value is FixedLengthString)
        {
            return this.IsSameAs((FixedLengthString)value);
        }

        return false;
    }

    public bool IsSameAs(FixedLengthString value)
    {
        if (this.content != value.content)
        {
            return false;
        }

        if (this.length != value.length)
        {
            return false;
        }

        return this.blankSpaceCharacter == value.blankSpaceCharacter && this.addEndingCharacter == value.addEndingCharacter;
    }

    public override int GetHashCode()
    {
        // Mixes the same four fields that IsSameAs compares, so instances it treats as equal get
        // equal hashes.
        int hash = 391;
        hash = (hash + this.content.GetHashCode()) * 23;
        hash = (hash + this.length.GetHashCode()) * 23;
        hash = (hash + this.blankSpaceCharacter.GetHashCode()) * 23 + this.addEndingCharacter.GetHashCode();
        return hash;
    }

    public FixedLengthString Copy()
    {
        return new FixedLengthString(this.content, this.length, this.addEndingCharacter, this.blankSpaceCharacter);
    }

    public byte[] ToBytes()
    {
        return FixedLengthString.EncodeToBytes(this.content, this.length, this.addEndingCharacter, this.blankSpaceCharacter);
    }

    public override string ToString()
    {
        // Trailing terminators are trimmed first, then trailing blanks, so any trailing padding
        // characters that were part of the content also disappear.
        return System.Text.Encoding.ASCII.GetString(this.ToBytes()).TrimEnd(FixedLengthString.TerminatorChar).TrimEnd(this.blankSpaceCharacter);
    }

    object ICloneable.Clone()
    {
        return this.Copy();
    }
}
