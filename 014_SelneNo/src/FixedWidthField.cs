using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// The encoded form is four lines of 80 characters, each followed by a terminator, for 4 × 81 = 324
/// bytes.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class FixedWidthField : ICloneable
{
    /// <summary>
    /// Offset of the first line.
    /// </summary>
    private readonly int firstLineOffset;
    /// <summary>
    /// Offset of the second line.
    /// </summary>
    private readonly int secondLineOffset = 81;
    /// <summary>
    /// Offset of the third line.
    /// </summary>
    private readonly int thirdLineOffset = 162;
    /// <summary>
    /// Offset of the fourth line.
    /// </summary>
    private readonly int fourthLineOffset = 243;
    /// <summary>
    /// Length of a line.
    /// </summary>
    private readonly int lineLength = 80;
    /// <summary>
    /// Length of a line including its terminator.
    /// </summary>
    private readonly int lineStride = 81;
    /// <summary>
    /// Blank<see cref="char"/> character.
    /// </summary>
    [JsonProperty]
    private readonly char blankSpaceCharacter = FixedLengthString.DefaultBlankChar;
    /// <summary>
    /// Text entry content.
    /// </summary>
    [JsonProperty]
    private readonly string content = string.Empty;
    /// <summary>
    /// Initializes a new instance of the <see cref="FixedWidthField"/> class.
    /// </summary>
    public FixedWidthField()
    {
    }
    [JsonConstructor]
    public FixedWidthField(string content, char blankSpaceCharacter = '\0')
    {
        // Null content is stored as empty, so content is never null.
        if (content == null)
        {
            this.content = string.Empty;
        }
        else
        {
            this.content = content;
        }
        this.blankSpaceCharacter = blankSpaceCharacter;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="FixedWidthField"/> class.
    /// </summary>
    /// <param name="chunks">The encoded field of 324 bytes.</param>
    /// <exception cref="ArgumentNullException">The value cannot be null.</exception>
    /// <exception cref="ArgumentOutOfRangeException">The value has a wrong length.</exception>
    public FixedWidthField(byte[] chunks)
    {
        if (chunks == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877167));
        }

        if (chunks.Length != 324)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312877154), StringDecoder.DecodeString(312877177) + 324 + StringDecoder.DecodeString(312690100));
        }

        // Reads the 80 text bytes of each line at 0, 81, 162 and 243, skipping the terminators.
        string _test_value = Encoding.ASCII.GetString(chunks, firstLineOffset, lineLength);
        _test_value += Encoding.ASCII.GetString(chunks, secondLineOffset, lineLength);
        _test_value += Encoding.ASCII.GetString(chunks, thirdLineOffset, lineLength);
        _test_value += Encoding.ASCII.GetString(chunks, fourthLineOffset, lineLength);

        // Only NUL or space in the last text position is recognised as padding and trimmed.
        // Otherwise all 320 characters are kept and the default blank character stays.
        var charCorrection = _test_value[_test_value.Length - 1];
        if (charCorrection == 0 || charCorrection == ' ')
        {
            blankSpaceCharacter = _test_value[_test_value.Length - 1];
            content = _test_value.TrimEnd(_test_value[_test_value.Length - 1]);
            return;
        }

        content = _test_value;
    }
    /// <summary>
    /// Gets <see cref="blankSpaceCharacter"/> character.
    /// </summary>
    /// <value><see cref="blankSpaceCharacter"/> character.</value>
    public char GetPadding()
    {
        return blankSpaceCharacter;
    }

    /// <summary>
    /// Gets text entry content.
    /// </summary>
    /// <value>The text entry content.</value>
    public string GetContent()
    {
        return content;
    }
    public static bool operator ==(FixedWidthField firstItem, FixedWidthField otherItem)
    {
        if ((object)firstItem != null)
        {
            if ((object)otherItem == null)
            {
                // Always false here, because firstItem is non-null and otherItem is null.
                return (object)firstItem == null;
            }
            return firstItem.EqualsContent(otherItem);
        }
        return (object)otherItem == null;
    }
    public static bool operator !=(FixedWidthField firstItem, FixedWidthField otherItem) => !(firstItem == otherItem);

    public byte[] EncodeFixedWidth(string text, char whiteSpaceCharacter)
    {
        char[] result;
        int shift = 82;
        result = new char[324];

        for (int i = 0; i < result.Length; i++)
        {
            // With shift 82, terminators land at i = 80, 161, 242 and 323, the last byte of each
            // 81-byte line.
            if ((i + shift) % lineStride == 0)
            {
                result[i] = FixedLengthString.TerminatorChar;
            }
            else
            {
                // Subtracts the terminators already passed: i = 81 reads text index 80. Text past
                // 320 characters is dropped, and shorter text is padded.
                int sourceIndex = i - i / lineStride;

                char character;
                if (sourceIndex < text.Length)
                {
                    character = text[sourceIndex];
                }
                else
                {
                    character = whiteSpaceCharacter;
                }

                result[i] = character;
            }
        }

        // ASCII encoding turns any non-ASCII character into '?'.
        return Encoding.ASCII.GetBytes(result);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        if (obj is FixedWidthField)
        {
            return EqualsContent((FixedWidthField)obj);
        }
        return false;
    }

    /// <summary>
    /// Determines whether the specified <see cref="FixedWidthField"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="FixedWidthField"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="FixedWidthField"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    public bool EqualsContent(FixedWidthField other)
    {
        // Equality and GetHashCode use the same two fields, so equal fields give equal hash codes.
        return content == other.content && blankSpaceCharacter == other.blankSpaceCharacter;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
    public override int GetHashCode()
    {
        var result = 17;
        if (content != null)
        {
            result = (result * 23) + content.GetHashCode();
        }
        result = (result * 23) + blankSpaceCharacter.GetHashCode();
        return result;
    }
    /// <summary>
    /// Clones this instance into a new <see cref="FixedWidthField"/>.
    /// </summary>
    /// <returns>The new cloned <see cref="FixedWidthField"/>.</returns>
    public FixedWidthField CloneRecord()
    {
        return new FixedWidthField(content, blankSpaceCharacter);
    }

    /// <summary>
    /// Returns the encoded text split into lines.
    /// </summary>
    public string ToFormattedString()
    {
        var bytes = Encoding.ASCII.GetString(GetBytes());

        for (byte i = 1; i < 4; i++)
        {
            // For i = 1, 2 and 3 the insert positions are 81, 163 and 245.
            bytes = bytes.Insert((lineLength + 1) * i + i - 1, StringDecoder.DecodeString(312691327));
        }
        return bytes.Replace(StringDecoder.DecodeString(312671224), string.Empty).TrimEnd('\n');
    }

    /// <summary>
    /// Encodes the content as fixed-width bytes.
    /// </summary>
    public byte[] GetBytes()
    {
        return EncodeFixedWidth(GetContent(), GetPadding());
    }

    /// <summary>
    /// Extracts text entry value as a string using ASCII encoding.
    /// </summary>
    public override string ToString()
    {
        // Trims the terminator first, then the padding.
        return Encoding.ASCII.GetString(GetBytes()).TrimEnd(FixedLengthString.TerminatorChar).TrimEnd(this.blankSpaceCharacter);
    }

    /// <summary>
    /// Returns Copy of current object.
    /// </summary>
    /// <returns>Cloned <see cref="FixedWidthField"/>.</returns>
    object ICloneable.Clone()
    {
        return CloneRecord();
    }
}
