/*
 * ValueCursor keeps just a position into text content. Each read passes that position to the
 * CharStream's cdvj, then parses the text cdvi returns with the invariant culture. ReadString
 * returns that text unparsed, and ReadBase64Bytes reads a quoted run of characters instead.
 */
using System;
using System.Text;

internal struct ValueCursor
{
    public readonly long position;

    public ValueCursor(long position)
    {
        this.position = position;
    }

    public ByteCharacter ReadByte(CharStream stream)
    {
        stream.cdvj(position);
        // The number parses throw FormatException for text that isn't a number and
        // OverflowException when it is out of range; for example, "256" fails here.
        return new ByteCharacter(byte.Parse(stream.cdvi(), System.Globalization.CultureInfo.InvariantCulture));
    }

    public double ReadDouble(CharStream stream)
    {
        stream.cdvj(position);
        return double.Parse(stream.cdvi(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public float ReadSingle(CharStream stream)
    {
        stream.cdvj(position);
        return float.Parse(stream.cdvi(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public int ReadInt32(CharStream stream)
    {
        stream.cdvj(position);
        return int.Parse(stream.cdvi(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public long ReadInt64(CharStream stream)
    {
        stream.cdvj(position);
        return long.Parse(stream.cdvi(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public short ReadInt16(CharStream stream)
    {
        stream.cdvj(position);
        return short.Parse(stream.cdvi(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public byte[] ReadBase64Bytes(CharStream stream)
    {
        stream.cdvj(position);
        if (stream.cdvh(out var character))
        {
            // The first character must be a double quote; if no character can be read at all, the
            // exception at the end is thrown instead.
            if (character != '"')
            {
                throw new ZenviNor.FileFormats.Fbx.FbxImageException(ResourceStrings2.GetString(-923362683));
            }

            StringBuilder builder = new StringBuilder();
            // Characters are collected up to the closing quote or until cdvh reports no more. An
            // unterminated string is decoded from whatever was read, and Convert.FromBase64String
            // throws FormatException if that text isn't valid base64.
            while (stream.cdvh(out character) && character != '"')
            {
                builder.Append(character);
            }

            return Convert.FromBase64String(builder.ToString());
        }

        throw new ZenviNor.FileFormats.Fbx.FbxImageException(ResourceStrings2.GetString(-923362695));
    }

    public string ReadString(CharStream stream)
    {
        stream.cdvj(position);
        return stream.cdvi();
    }
}
