/*
 * Holds a string as a fixed-length char array that is changed in place but never resized. Length,
 * reads and writes of one character by index, and block copies take NumericValue2 indices and
 * StringValue2 or NumericValue2 values. Type and range checks run before each change. Equality and
 * ordering compare text content with TextValueKey, TextValue3 and other instances, and OpenStream
 * renders the characters as formatted codes.
 */
using System;
using System.IO;

internal sealed class StringValue2 : TypedValue, ITransformProvider, IVectorMath, IConverter3, IConnectable, IConnector, IItemVisitor, IStreamOpener
{
    /// <summary>
    /// The length is fixed at construction; only the contents change, through Connect, Connect2 and
    /// Visit.
    /// </summary>
    private readonly char[] chars;

    public StringValue2()
    {
        chars = Array.Empty<char>();
    }

    /// <summary>
    /// Every slot starts as '\0' until it is written.
    /// </summary>
    internal StringValue2(int length)
    {
        chars = new char[length];
    }

    /// <summary>
    /// text must be non-null, since ToCharArray on a null reference throws NullReferenceException.
    /// </summary>
    internal StringValue2(string text)
    {
        chars = text.ToCharArray();
    }

    public TypedValue GetTransform()
    {
        if (chars == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923443046));
        }

        // Returns the character count, for example 5 for "hello".
        return new NumericValue2(chars.Length);
    }

    public TypedValue Convert(TypedValue value)
    {
        if (chars == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923443046));
        }

        NumericValue2 index = value as NumericValue2;
        if (index == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923443113), ResourceStrings2.GetString(-923443187));
        }

        // Valid indices run from 0 to Length - 1. For an empty string Length - 1 is -1, so every
        // index fails.
        if (chars.Length - 1 < index.GetValue() || index.GetValue() < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923443182), ResourceStrings2.GetString(-923443113));
        }

        // Returns the UTF-16 code unit, for example 104 for 'h'.
        return new NumericValue2((int)chars[index.GetValue()]);
    }

    public void Connect(TypedValue position, TypedValue value)
    {
        if (chars == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923443046));
        }

        NumericValue2 index = position as NumericValue2;
        if (index == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923443113), ResourceStrings2.GetString(-923442815));
        }

        if (chars.Length - 1 < index.GetValue() || index.GetValue() < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923442794), ResourceStrings2.GetString(-923443113));
        }

        NumericValue2 code = value as NumericValue2;
        if (code == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923442789), ResourceStrings2.GetString(-923442863));
        }

        // The int code is narrowed to char, keeping its low 16 bits in the default unchecked
        // context, so 65 and 65601 both store 'A'.
        chars[index.GetValue()] = (char)code.GetValue();
    }

    public void Connect2(TypedValue position, TypedValue value)
    {
        if (chars == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923443046));
        }

        NumericValue2 index = position as NumericValue2;
        if (index == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923443113), ResourceStrings2.GetString(-923442906));
        }

        if (chars.Length - 1 < index.GetValue() || index.GetValue() < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923442901), ResourceStrings2.GetString(-923443113));
        }

        StringValue2 text = value as StringValue2;
        if (text == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923442789), ResourceStrings2.GetString(-923442896));
        }

        char[] source = text.GetText().ToCharArray();
        // The whole source must fit from index. With length 5 and index 3, "ab" fills slots 3 and
        // 4, but "abc" is rejected since 3 + 3 > 5.
        if (chars.Length < index.GetValue() + source.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923442939), ResourceStrings2.GetString(-923443113));
        }

        Array.Copy(source, 0, chars, index.GetValue(), source.Length);
    }

    public void Visit(TypedValue value)
    {
        if (chars == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923443046));
        }

        StringValue2 source = value as StringValue2;
        if (source == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923442934), ResourceStrings2.GetString(-923442496));
        }

        string text = source.GetText();
        if (text == null || text.Length > chars.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923442934), ResourceStrings2.GetString(-923442475));
        }

        // Overwrites only the leading slots: "hello" visited with "ab" becomes "abllo".
        Array.Copy(text.ToCharArray(), chars, text.Length);
    }

    public Stream OpenStream(StringKey key)
    {
        char[] characters = GetText().ToCharArray();
        MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);

        // Each character's code is written with the key text through one resource format string,
        // and a closing resource string follows.
        foreach (int code in characters)
        {
            writer.Write(ResourceStrings2.GetString(-923440227), code, key.GetText());
        }

        writer.Write(ResourceStrings2.GetString(-923334665));
        // Flushing moves buffered text into the stream and the seek rewinds it, so the caller
        // reads from the start. The writer is not disposed, which leaves the returned stream open.
        writer.Flush();
        stream.Seek(0L, SeekOrigin.Begin);
        return stream;
    }

    public override bool Equals(TypedValue value)
    {
        if (value is TextValueKey)
        {
            return EqualsText((TextValueKey)value);
        }

        if (value is TextValue3)
        {
            return EqualsText((TextValue3)value);
        }

        // Any other type, and null, compares unequal.
        StringValue2 other = value as StringValue2;
        if (other == null)
        {
            return false;
        }

        return GetText() == other.GetText();
    }

    public override int CompareTo(TypedValue value)
    {
        string other;
        if (value is TextValueKey)
        {
            other = ((TextValueKey)value).GetText();
        }
        else if (value is StringValue2)
        {
            other = ((StringValue2)value).GetText();
        }
        else if (value is TextValue3)
        {
            other = ((TextValue3)value).ToText();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923442470));
        }

        // Ordinal comparison orders by code unit and ignores culture, so "B" sorts before "a".
        return string.Compare(GetText(), other, StringComparison.Ordinal);
    }

    /// <summary>
    /// Uses the text contents, so two equal strings hash the same.
    /// </summary>
    public override int GetHashCode()
    {
        return GetText().GetHashCode();
    }

    internal string GetText()
    {
        // Builds a new string on each call, so callers get a snapshot that later in-place writes
        // do not change.
        return new string(chars);
    }

    internal override string __nd9db8805a2dcea854efec32a()
    {
        return GetText();
    }

    internal override TypedValue Copy()
    {
        // Returns this same instance, so a copy shares the char array and later in-place writes
        // show through every holder.
        return this;
    }

    protected override string FormatText()
    {
        // A non-zero GetTypeInfo() gives the raw text; zero wraps it between two resource strings.
        if (GetTypeInfo() != 0)
        {
            return GetText();
        }

        return ResourceStrings2.GetString(-923333573) + GetText() + ResourceStrings2.GetString(-923333629);
    }

    private bool EqualsText(TextValueKey key)
    {
        if (key == null)
        {
            return false;
        }

        return GetText() == key.GetText();
    }

    private bool EqualsText(TextValue3 value)
    {
        if (value == null)
        {
            return false;
        }

        return GetText() == value.ToText();
    }
}
