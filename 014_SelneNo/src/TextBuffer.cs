/*
 * A character buffer with helpers to append text, characters or a StringBuilder's contents, and to
 * test whether the text ends in whitespace.
 */
using System.Text;

internal sealed class TextBuffer : ArrayBufferBase<TextBuffer, char[]>
{
    public bool EndsWithWhitespace()
    {
        if (GetLength() <= 0)
            return false;

        char[] buffer = GetBuffer();
        return char.IsWhiteSpace(buffer[GetLength() - 1]);
    }

    public TextBuffer AppendBuilder(int length, StringBuilder builder)
    {
        // This overwrites from index 0 rather than appending, so the buffer must already hold
        // builder.Length characters.
        SetLength(length);
        builder.CopyTo(0, GetBuffer(), 0, builder.Length);
        return this;
    }

    public override TextBuffer AppendObject(object value)
    {
        // A null value throws here.
        string text = value.ToString();
        int length = text.Length;
        EnsureCapacity(length);
        text.CopyTo(0, GetBuffer(), GetLength(), length);
        SetLength(GetLength() + length);
        return this;
    }

    public TextBuffer AppendChar(char value)
    {
        EnsureCapacity(1);
        char[] buffer = GetBuffer();
        int length = GetLength();
        SetLength(length + 1);
        buffer[length] = value;
        return this;
    }
}
