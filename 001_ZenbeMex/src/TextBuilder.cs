internal sealed partial class TextBuilder : ITextBuilder<CharValue, TextValue, TextBuilder>
{
    public TextBuilder() : this(new System.Text.StringBuilder()) { }
    public TextBuilder(int capacity) : this(new System.Text.StringBuilder(capacity)) { }
    /// <summary>
    /// The other two constructors call this one. The given StringBuilder is stored as is, not
    /// copied, so edits through either reference are seen by both.
    /// </summary>
    public TextBuilder(System.Text.StringBuilder builder)
    {
        buffer = builder;
    }
    public int Length()
    {
        return GetBuffer().Length;
    }
    public void SetLength(int length)
    {
        // A shorter length truncates the text, and a longer one pads it with '\0' characters, as
        // StringBuilder.Length does.
        GetBuffer().Length = length;
    }
    public CharValue this[int index]
    {
        get
        {
            // The getter wraps the char in a new CharValue each time, and the setter stores only
            // value.ToChar().
            return new CharValue(GetBuffer()[index]);
        }
        set
        {
            GetBuffer()[index] = value.ToChar();
        }
    }
    /// <summary>
    /// Only reachable through ITextBuilder. It copies the buffer's current text out with
    /// StringBuilder.ToString into a new TextValue, so later appends don't change that string.
    /// </summary>
    TextValue ITextBuilder<CharValue, TextValue, TextBuilder>.ToString()
    {
        return new TextValue(GetBuffer().ToString());
    }
    public TextBuilder Append3(CharValue value)
    {
        GetBuffer().Append(value.ToChar());
        return this;
    }
    /// <summary>
    /// This builder keeps no style information. The style argument is never read here, nor in
    /// Append6, Append2, Insert2, Insert3, Insert4 or SetCharAt.
    /// </summary>
    public TextBuilder Append5(char value, CharValue style)
    {
        GetBuffer().Append(value);
        return this;
    }
    public TextBuilder Append6(char value, int repeatCount, CharValue style)
    {
        // Appends value repeatCount times, so ('-', 3) adds "---"; a negative count throws
        // ArgumentOutOfRangeException.
        GetBuffer().Append(value, repeatCount);
        return this;
    }
    public TextBuilder Append4(TextValue value)
    {
        // A null TextValue throws NullReferenceException from GetText.
        GetBuffer().Append(value.GetText());
        return this;
    }
    public TextBuilder Append2(string value, CharValue style)
    {
        GetBuffer().Append(value);
        return this;
    }
    public TextBuilder Insert2(int index, char value, CharValue style)
    {
        GetBuffer().Insert(index, value);
        return this;
    }
    public TextBuilder Insert3(int index, string value, CharValue style)
    {
        GetBuffer().Insert(index, value);
        return this;
    }
    public TextBuilder Insert4(int index, string value, int count, System.Collections.Generic.IList<CharValue> styles)
    {
        // Inserts count copies of value at index, so Insert4(1, "ab", 2, ...) on "xy" gives
        // "xababy"; the styles list is not used.
        GetBuffer().Insert(index, value, count);
        return this;
    }
    public TextBuilder Replace(string oldValue, string newValue)
    {
        // Replaces every occurrence of oldValue. StringBuilder throws for a null or empty
        // oldValue.
        GetBuffer().Replace(oldValue, newValue);
        return this;
    }
    public TextBuilder SetCharAt(int index, char value, CharValue style)
    {
        GetBuffer()[index] = value;
        return this;
    }
    public TextBuilder Remove2(int startIndex, int length)
    {
        // Removes length chars starting at startIndex, so Remove2(1, 2) on "abcd" leaves "ad".
        GetBuffer().Remove(startIndex, length);
        return this;
    }
    public System.Text.StringBuilder GetBuffer()
    {
        // Returns the live buffer, not a copy, so changes made through it show up in this builder.
        return buffer;
    }
}
