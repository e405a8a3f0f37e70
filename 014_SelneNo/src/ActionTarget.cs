using System;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Provides means to encode document objects to a stream.
/// </summary>
internal class ActionTarget
{
    /// <summary>
    /// base stream
    /// </summary>
    private readonly Stream baseStream;

    /// <summary>
    /// Holds the encryptor, if any
    /// </summary>
    private KeyedEncryptor cipher;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionTarget"/> class.
    /// </summary>
    /// <param name="stream">The stream object.</param>
    public ActionTarget(Stream stream)
    {
        if (stream == null)
        {
            // Null is rejected here, so the write methods use baseStream without checking it.
            throw new ArgumentNullException(StringDecoder.DecodeString(312807580));
        }

        baseStream = stream;
        // With no cipher, string entries are written in plain form until SetCipher supplies one.
        cipher = null;
    }

    /// <summary>
    /// Gets the output stream.
    /// </summary>
    /// <value>The stream.</value>
    public Stream GetStream()
    {
        return baseStream;
    }

    /// <summary>
    /// Closes the stream.
    /// </summary>
    public void Close()
    {
        // This closes the stream given to the constructor. Any other holder of that stream sees it
        // closed too.
        baseStream.Close();
    }

    /// <summary>
    /// Writes a byte to the stream.
    /// </summary>
    /// <param name="c">The byte to write.</param>
    public void WriteRawByte(byte c)
    {
        baseStream.WriteByte(c);
    }

    /// <summary>
    /// Writes a string to this stream.
    /// </summary>
    /// <param name="s">The string to write.</param>
    public void Write(string s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            // Each char is cast to a byte, so only the low 8 bits of each UTF-16 code unit reach
            // the stream.
            baseStream.WriteByte((byte)s[i]);
        }
    }

    /// <summary>
    /// Writes a formatted string to this stream.
    /// </summary>
    /// <param name="s">The format string.</param>
    /// <param name="a1">The first argument.</param>
    public void Write(string s, string a1)
    {
        Write(string.Format(s, a1));
    }

    /// <summary>
    /// Writes a formatted string to this stream.
    /// </summary>
    /// <param name="s">The format string.</param>
    /// <param name="a1">The first argument.</param>
    /// <param name="a2">The second argument.</param>
    public void Write(string s, string a1, string a2)
    {
        Write(string.Format(s, a1, a2));
    }

    /// <summary>
    /// Writes a formatted string to this stream.
    /// </summary>
    /// <param name="s">The format string.</param>
    /// <param name="a1">The first argument.</param>
    /// <param name="a2">The second argument.</param>
    /// <param name="a3">The third argument.</param>
    public void Write(string s, string a1, string a2, string a3)
    {
        Write(string.Format(s, a1, a2, a3));
    }

    /// <summary>
    /// Writes the &lt;code>byte&lt;/code> array to the resulting stream.
    /// </summary>
    /// <param name="b">&lt;code>byte&lt;/code> array to be written</param>
    /// <param name="off">an offset into the &lt;code>b&lt;/code> array</param>
    /// <param name="len">the number of bytes to be written</param>
    public void Write(byte[] b, int off, int len)
    {
        // These bytes go out as given, even when a cipher is set. Only string and unicode entries
        // use the cipher.
        baseStream.Write(b, off, len);
    }

    /// <summary>
    /// Writes a string and a newline to the stream.
    /// </summary>
    /// <param name="s">The string to write.</param>
    public void WriteLine(string s)
    {
        Write(s);
        NewLine();
    }

    /// <summary>
    /// Writes a newline.
    /// </summary>
    public void NewLine()
    {
        Write(StringDecoder.DecodeString(312691584));
    }

    /// <summary>
    /// Writes a float to the stream.
    /// </summary>
    /// <param name="f">The float to encode.</param>
    public void Write(float f)
    {
        // FloatToText keeps the output independent of the current culture.
        Write(FloatToText(f));
    }

    /// <summary>
    /// Writes the operator marker to the stream.
    /// </summary>
    public void WriteOperator()
    {
        Write(StringDecoder.DecodeString(312476153));
    }

    /// <summary>
    /// Writes a string followed by the operator marker.
    /// </summary>
    /// <param name="s">The string to write.</param>
    public void WriteOperator(string s)
    {
        Write(s);
        WriteOperator();
    }

    /// <summary>
    /// Writes a formatted string followed by the operator marker.
    /// </summary>
    /// <param name="s">The format string.</param>
    /// <param name="a1">The first argument.</param>
    public void WriteOperator(string s, string a1)
    {
        WriteOperator(string.Format(s, a1));
    }

    /// <summary>
    /// Writes a formatted string followed by the operator marker.
    /// </summary>
    /// <param name="s">The format string.</param>
    /// <param name="a1">The first argument.</param>
    /// <param name="a2">The second argument.</param>
    public void WriteOperator(string s, string a1, string a2)
    {
        WriteOperator(string.Format(s, a1, a2));
    }

    /// <summary>
    /// Writes the start of a dictionary to the byte stream.
    /// </summary>
    public void BeginDictionary()
    {
        Write(StringDecoder.DecodeString(312946613));
    }

    /// <summary>
    /// Writes the end of a dictionary to the byte stream.
    /// </summary>
    public void EndDictionary()
    {
        Write(StringDecoder.DecodeString(312946506));
    }

    /// <summary>
    /// Writes a name and a value to this stream if the value has content.
    /// </summary>
    /// <param name="name">The name to write.</param>
    /// <param name="value">The value to write.</param>
    public void WriteEntry(string name, string value)
    {
        // An entry without content is skipped whole, name included, so the stream shows no trace
        // of it.
        if (!DataHelper.HasContent(value))
        {
            return;
        }

        Write(name);
        NewLine();
        Write(value);
    }

    /// <summary>
    /// Writes a name and bool value to this stream.
    /// </summary>
    /// <param name="name">The name to write.</param>
    /// <param name="theBool">The boolean value.</param>
    public void WriteEntry(string name, bool theBool)
    {
        WriteEntry(name, BoolToText(theBool));
    }

    /// <summary>
    /// Returns the text for the boolean state.
    /// </summary>
    /// <param name="b">The state.</param>
    /// <returns>The text for the state.</returns>
    private static string BoolToText(bool b)
    {
        if (b)
        {
            return StringDecoder.DecodeString(312676930);
        }
        else
        {
            return StringDecoder.DecodeString(312945825);
        }
    }

    /// <summary>
    /// Writes a name and an array of booleans to this stream.
    /// </summary>
    /// <param name="name">The name to write.</param>
    /// <param name="array">The array of booleans to write.</param>
    public void WriteEntry(string name, bool[] array)
    {
        // Unlike the string overloads, the array overloads always write the name. An empty array
        // still yields the opening and closing markers.
        Write(name);
        NewLine();
        WriteBoolArray(array);
    }

    /// <summary>
    /// Writes a name and an array of floats to this stream.
    /// </summary>
    /// <param name="name">The name to write.</param>
    /// <param name="array">The array of floats to write.</param>
    public void WriteEntry(string name, float[] array)
    {
        Write(name);
        NewLine();
        WriteFloatArray(array);
    }

    /// <summary>
    /// Writes a name and an array of integers to this stream.
    /// </summary>
    /// <param name="name">The name to write.</param>
    /// <param name="array">The array of integers to write.</param>
    public void WriteEntry(string name, int[] array)
    {
        Write(name);
        NewLine();
        WriteIntArray(array);
    }

    /// <summary>
    /// Writes a name and a string, using the stream's encryption
    /// if set, when the string has content.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="s">The string to write.</param>
    /// <param name="encrypt">true to escape the string.</param>
    public void WriteStringEntry(string name, string s, bool encrypt)
    {
        if (!DataHelper.HasContent(s))
        {
            return;
        }

        Write(name);
        // When a cipher is set, the encrypt flag is ignored. The whole string is encrypted and
        // written as hex between its own markers.
        if (cipher != null)
        {
            // ASCII is one byte per char, so s.Length bytes suffice. Chars outside ASCII become
            // '?' before encryption.
            var b = new byte[s.Length];
            Encoding.ASCII.GetBytes(s, 0, s.Length, b, 0);
            var bb = cipher.Encrypt(b);
            Write(StringDecoder.DecodeString(312691311));
            Write(DataHelper.ToHex(bb));
            Write(StringDecoder.DecodeString(312691303));
        }
        else
        {
            Write(StringDecoder.DecodeString(312689996));
            // Here the flag only picks escaping. No encryption takes place in this branch.
            if (encrypt)
            {
                WriteEscapedString(s);
            }
            else
            {
                Write(s);
            }

            Write(StringDecoder.DecodeString(312689988));
        }
    }

    /// <summary>
    /// Writes a name and a unicode string when the string has content.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="s">The string to write.</param>
    public void WriteUnicodeEntry(string name, string s)
    {
        if (!DataHelper.HasContent(s))
        {
            return;
        }

        Write(name);
        WriteUnicodeString(s);
    }

    /// <summary>
    /// Writes a unicode string, using the stream's encryption if set.
    /// </summary>
    /// <param name="s">The string to write.</param>
    public void WriteUnicodeString(string s)
    {
        if (cipher != null)
        {
            // This holds two bytes per UTF-16 code unit plus two for the leading mark. "AB" needs
            // 6 bytes.
            var b = new byte[((s.Length * 2) + 2)];
            // 254, 255 is the big-endian UTF-16 byte order mark. It leads the data in both
            // branches.
            b[0] = 254;
            b[1] = 255;
            Encoding.BigEndianUnicode.GetBytes(s, 0, s.Length, b, 2);
            var bb = cipher.Encrypt(b);
            Write(StringDecoder.DecodeString(312691311));
            Write(DataHelper.ToHex(bb));
            Write(StringDecoder.DecodeString(312691303));
        }
        else
        {
            Write(StringDecoder.DecodeString(312689996));
            // The mark goes out raw, unlike the characters after it, which pass through escaping.
            WriteRawByte(254);
            WriteRawByte(255);
            for (int k = 0; k < s.Length; ++k)
            {
                // Each char is one UTF-16 code unit. A surrogate pair is written as two units.
                int c = s[k];
                WriteUnicodeChar(c);
            }

            Write(StringDecoder.DecodeString(312689988));
        }
    }

    /// <summary>
    /// Writes a name and a rectangle.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="rect">The rectangle to write.</param>
    public void WriteEntry(string name, RectangleF rect)
    {
        Write(name);
        NewLine();
        // The order is left, top, right, bottom, with a newline only between values.
        Write(StringDecoder.DecodeString(312676437));
        Write(rect.Left);
        NewLine();
        Write(rect.Top);
        NewLine();
        Write(rect.Right);
        NewLine();
        Write(rect.Bottom);
        Write(StringDecoder.DecodeString(312692115));
    }

    /// <summary>
    /// Writes a name and a date, unless the date is unset.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="date">The date to write.</param>
    public void WriteEntry(string name, DateTime date)
    {
        // DateTime.MinValue counts as unset, and nothing is written for it.
        if (date == DateTime.MinValue)
        {
            return;
        }

        string d = string.Format(StringDecoder.DecodeString(312807571), ValueConverter2.FormatTimeInvariant(date));
        // Passing true escapes the date text when there is no cipher. With a cipher, the text is
        // encrypted instead.
        WriteStringEntry(name, d, true);
    }

    /// <summary>
    /// Writes a name and an integer.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="integer">The integer to write.</param>
    public void WriteEntry(string name, int integer)
    {
        // This goes through the string overload, so it has the same skip rule and invariant
        // digits.
        WriteEntry(name, ValueConverter2.ToInvariantString(integer));
    }

    /// <summary>
    /// Writes a name and a float.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="value">The float to write.</param>
    public void WriteEntry(string name, float value)
    {
        WriteEntry(name, FloatToText(value));
    }

    /// <summary>
    /// Writes a name and a matrix.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="matrix">The matrix to write.</param>
    public void WriteEntry(string name, TransformMatrix matrix)
    {
        Write(name);
        NewLine();
        Write(StringDecoder.DecodeString(312676437));
        WriteMatrix(matrix);
        Write(StringDecoder.DecodeString(312692115));
    }

    /// <summary>
    /// Writes each character of a string as an escaped byte.
    /// </summary>
    /// <param name="s">The string to write.</param>
    public void WriteEscapedString(string s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            WriteEscapedByte((byte)s[i]);
        }
    }

    /// <summary>
    /// Writes a unicode character as two escaped bytes.
    /// </summary>
    /// <param name="integer">The unicode character to write.</param>
    public void WriteUnicodeChar(int integer)
    {
        // The high byte goes first, to match the big-endian mark. 0x4E2D is written as 0x4E, then
        // 0x2D.
        WriteEscapedByte((byte)(integer >> 8));
        WriteEscapedByte((byte)integer);
    }

    /// <summary>
    /// Writes a byte to the stream, escaping it where needed.
    /// </summary>
    /// <param name="x8b">The byte to write.</param>
    public void WriteEscapedByte(byte x8b)
    {
        // Byte 13 is never written raw and is replaced by fixed text. Bytes 40, 41 and 92 get a 92
        // byte before them. All other bytes pass unchanged.
        if (x8b != 13)
        {
            if (x8b >= 40 && x8b <= 41 || x8b == 92)
            {
                WriteRawByte(92);
                WriteRawByte(x8b);
            }
            else
            {
                WriteRawByte(x8b);
            }
        }
        else
        {
            Write(StringDecoder.DecodeString(312807591));
        }
    }

    /// <summary>
    /// Writes an array of booleans.
    /// </summary>
    /// <param name="array">The array of booleans to write.</param>
    public void WriteBoolArray(bool[] array)
    {
        Write(StringDecoder.DecodeString(312676437));
        for (int i = 0; i < array.Length; i++)
        {
            Write(BoolToText(array[i]));
            // Separators go only between elements, so three elements get two newlines.
            if (i < array.Length - 1)
            {
                NewLine();
            }
        }

        Write(StringDecoder.DecodeString(312692115));
    }

    /// <summary>
    /// Writes an array of floats.
    /// </summary>
    /// <param name="array">The array of floats to write.</param>
    public void WriteFloatArray(float[] array)
    {
        Write(StringDecoder.DecodeString(312676437));
        for (int i = 0; i < array.Length; i++)
        {
            Write(array[i]);
            if (i < array.Length - 1)
            {
                NewLine();
            }
        }

        Write(StringDecoder.DecodeString(312692115));
    }

    /// <summary>
    /// Writes an array of integers.
    /// </summary>
    /// <param name="array">The array of integers to write.</param>
    public void WriteIntArray(int[] array)
    {
        Write(StringDecoder.DecodeString(312676437));
        for (int i = 0; i < array.Length; i++)
        {
            Write(ValueConverter2.ToInvariantString(array[i]));
            if (i < array.Length - 1)
            {
                NewLine();
            }
        }

        Write(StringDecoder.DecodeString(312692115));
    }

    /// <summary>
    /// Writes a <code>Matrix</code>.
    /// </summary>
    /// <param name="matrix">The matrix to write.</param>
    public void WriteMatrix(TransformMatrix matrix)
    {
        // The six values are written in the order M11, M12, M21, M22, M31, M32, with no newline
        // after the last.
        Write(matrix.M11);
        NewLine();
        Write(matrix.M12);
        NewLine();
        Write(matrix.M21);
        NewLine();
        Write(matrix.M22);
        NewLine();
        Write(matrix.M31);
        NewLine();
        Write(matrix.M32);
    }

    /// <summary>
    /// Sets the encryptor used for string output.
    /// </summary>
    /// <param name="encryptor">The encryptor, possibly null.</param>
    internal void SetCipher(KeyedEncryptor encryptor)
    {
        // Passing null returns string and unicode output to plain form.
        cipher = encryptor;
    }

    /// <summary>
    /// Formats the red, green and blue components of a color.
    /// </summary>
    /// <param name="color">The color to format.</param>
    /// <returns>The formatted color.</returns>
    internal static string ColorToText(ArgbColor color)
    {
        // Channels are scaled to 0–1, so 255 gives 1 and 128 gives about 0.502. Alpha is not
        // written.
        return string.Format(StringDecoder.DecodeString(312807610), FloatToText(color.GetRed() / 255.0f), FloatToText(color.GetGreen() / 255.0f), FloatToText(color.GetBlue() / 255.0f));
    }

    /// <summary>
    /// Use to supply logic for the output of any numerical value being sent to
    /// the stream, independent of the current culture.
    /// </summary>
    /// <param name="value">Numeric value to convert to its string-equivalent.</param>
    /// <returns>The numeric value in it's string form.</returns>
    internal static string FloatToText(float value)
    {
        return ValueConverter2.FloatToString(value);
    }

    /// <summary>
    /// Finds the largest magnitude of two floats to be used in the scaling of the
    /// transformation matrix.
    /// </summary>
    /// <param name="float1">The first float to compare.</param>
    /// <param name="float2">The second float to compare.</param>
    /// <returns>The magnitude factor.</returns>
    internal static int ComputeScale(float float1, float float2)
    {
        // For example, values 40000 and -10 give (int)(40000 / 32767) + 1 = 2, while 32766 gives
        // 1. For finite inputs the result is at least 1.
        return (int)(Math.Max(Math.Abs(float1), Math.Abs(float2)) / 32767.0f) + 1;
    }
}
