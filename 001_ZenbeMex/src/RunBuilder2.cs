using System;
using System.Collections.Generic;
using System.Diagnostics;


/// <summary>
/// Holds one entry per character, each with its own run properties, so styles can change per
/// character.
/// </summary>
internal sealed class RunBuilder2: IFormatBuilder
{
    readonly List<ICharCursor> items;

    /// <summary>
    /// Instantiates a new empty SpanBuilder.
    /// </summary>
    internal RunBuilder2() : this(capacity: 0)
    {
    }


    /// <summary>
    /// Instantiates a new SpanBuilder with the data from the given Span.
    /// </summary>
    internal RunBuilder2(FieldValue2 span) : this()
    {
        _ = AppendRange(span);
    }


    /// <summary>
    /// Instantiates a new empty SpanBuilder with the given capacity.
    /// </summary>
    internal RunBuilder2(int capacity)
    {
        this.items = new List<ICharCursor>(capacity);
    }


    /// <summary>
    /// Gets or sets the length of this SpanBuilder.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length
    {
        get => items.Count;
        // Shrinking drops entries from the end; growing pads with copies of the same fixed filler
        // entry.
        set
        {
            if (Length == value)
                return;
            if (Length > value)
            {
                items.RemoveRange(value, this.items.Count - value);
            }
            else
            {
                while (Length != value)
                    _ = Append(tkv.effl);
            }
        }
    }

    /// <summary>
    /// Gets the char at the given position in this SpanBuilder.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ICharCursor IFormatBuilder.this[int index]
    {
        get => this.GetAt(index);
        set => SetAt(index, (tkv) value);
    }
    internal tkv GetAt(int index) => (tkv) items[index];

    internal void SetAt(int index, tkv value) => items[index] = value;


    /// <summary>
    /// Gets a <see cref="FieldValue2"/> covering the data in this SpanBuilder.
    /// <para>The returned <see cref="FieldValue2"/> is a snapshow of this instance and any modifications on the SpanBuilder will not be reflected.</para>
    /// </summary>
    Format IFormatBuilder.cdzd() => Snapshot();


    /// <summary>
    /// Appends the given char value to this SpanBuilder.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(ICharCursor chr) => Append((tkv) chr);
    internal RunBuilder2 Append(tkv chr)
    {
        items.Add(chr);
        return this;
    }


    /// <summary>
    /// Appends the given char with its associated run properties to this SpanBuilder.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(char chr, ICharCursor prop) => AppendChar(chr, (tkv) prop);
    internal RunBuilder2 AppendChar(char chr, tkv prop) => AppendCharWithStyle(chr, PropertiesOf(prop));


    /// <summary>
    /// Appends the given char multiple times.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(char chr, int count, ICharCursor prop) => AppendRepeated(chr, count, (tkv) prop);
    internal RunBuilder2 AppendRepeated(char chr, int count, tkv prop)
    {
        FontProperties runProps = PropertiesOf(prop);
        for (int n = 0; n < count; n++)
            _ = AppendCharWithStyle(chr, runProps);
        return this;
    }


    /// <summary>
    /// Appends the given Span to this SpanBuilder.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(Format text) => AppendRange((FieldValue2) text);
    internal RunBuilder2 AppendRange(FieldValue2 text)
    {
        foreach (ICharCursor chr in text)
            _ = Append((tkv) chr);
        return this;
    }


    /// <summary>
    /// Appends the given string with its associated run properties.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(string text, ICharCursor prop) => AppendText(text, (tkv) prop);
    internal RunBuilder2 AppendText(string text, tkv prop) => AppendTextWithStyle(text, PropertiesOf(prop));


    /// <summary>
    /// Inserts the given char at the given position.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(int pos, char chr, ICharCursor prop) => InsertCharAt(pos, chr, (tkv) prop);
    internal RunBuilder2 InsertCharAt(int pos, char chr, tkv prop)
    {
        this.items.Insert(pos, new tkv(chr, PropertiesOf(prop)));
        return this;
    }


    /// <summary>
    /// Inserts the given text at the given position.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(int pos, string text, ICharCursor prop) => InsertTextAt(pos, text, (tkv) prop);
    internal RunBuilder2 InsertTextAt(int pos, string text, tkv prop)
    {
        FontProperties prpr = PropertiesOf(prop);
        foreach (var ch in text)
           this.items.Insert(pos++, new tkv(ch, prpr));
        return this;
    }


    /// <summary>
    /// Inserts the given text multiple times.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(int pos, string text, int count, System.Collections.Generic.IList<ICharCursor> runs) => this.InsertPatternAt(pos, text, count, runs);
    internal RunBuilder2 InsertPatternAt(int pos, string text, int count, System.Collections.Generic.IList<ICharCursor> runs)
    {
        for (int i = 0; i < count; i++)
        {
            // Repetition i uses runs[i] when present; missing or null entries fall back to fresh
            // default properties.
            FontProperties prop = PropertiesOf(runs != null && i < runs.Count ? (tkv) runs[i] : null);
            foreach (var ch in text)
                this.items.Insert(pos++, new tkv(ch, prop));
        }
        return this;
    }


    /// <summary>
    /// Replaces all occurences of the given string with the replacement string.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(string oldStr, string replStr) => this.ReplaceAll(oldStr, replStr);
    internal RunBuilder2 ReplaceAll(string oldStr, string replStr)
    {
        // An empty search string would match everywhere and never end, so it is a no-op.
        if (oldStr == null || oldStr.Length == 0)
            return this;

        // Skips past the inserted text after each hit so a replacement containing the search
        // string is not matched again, e.g. "a"→"aa" stops.
        for (int ind = 0; ; ind += replStr.Length)
        {
            // Builds a fresh snapshot on every pass, so the cost grows with the number of matches.
            ind = Snapshot().apek().IndexOf(oldStr, startIndex: ind, StringComparison.Ordinal);
            if (ind == -1)
                return this;
            // The replacement takes the properties of the first replaced character.
            tkv props = this.GetAt(ind);
            _ = this.RemoveRange(ind, oldStr.Length);
            _ = InsertTextAt(ind, replStr, props);
        }
    }


    /// <summary>
    /// Replaces a char at the given position with a char with the given run properties.
    /// </summary>
    IFormatBuilder IFormatBuilder.cdzd(int pos, char chr, ICharCursor prop) => this.SetCharAt(pos, chr, (tkv) prop);
    internal RunBuilder2 SetCharAt(int pos, char chr, tkv prop)
    {
        this.items[pos] = new tkv(chr, PropertiesOf(prop));
        return this;
    }


    /// <summary>
    /// Removes the given number of chars, starting at the given position.
    /// </summary>
    IFormatBuilder IFormatBuilder.aawc(int pos, int count) => this.RemoveRange(pos, count);
    internal RunBuilder2 RemoveRange(int pos, int count)
    {
        this.items.RemoveRange(pos, count);
        return this;
    }


    /// <summary>
    /// Clears the SpanBuilder (sets length to 0).
    /// </summary>
    internal void Clear() => this.items.Clear();


    /// <summary>
    /// Appends the given char with its associated bare run properties.
    /// </summary>
    internal RunBuilder2 AppendCharWithStyle(char chr, FontProperties prop) => Append(new tkv(chr, prop));


    /// <summary>
    /// Appends the given string with its associated bare run properties.
    /// </summary>
    internal RunBuilder2 AppendTextWithStyle(string text, FontProperties prop)
    {
        foreach (var ch in text)
            _ = AppendCharWithStyle(ch, prop);
        return this;
    }


    /// <summary>
    /// Returns a <see cref="FieldValue2"/> covering the data in this SpanBuilder.
    /// <para>The returned <see cref="FieldValue2"/> is a snapshow of this instance and any modifications on the SpanBuilder will not be reflected.</para>
    /// </summary>
    internal FieldValue2 Snapshot() => new FieldValue2(this.items);


    /// <summary>
    /// A null style gives new default properties; otherwise the entry's properties are taken with
    /// effr.
    /// </summary>
    static FontProperties PropertiesOf(tkv prop) => prop == null ? new FontProperties() : prop.effr();
}
