/*
 * Adapts a caller-supplied StringBuilder to the IGridCollection interface. Each explicit interface
 * member forwards to a public method that does the same edit. Those public methods change the
 * shared builder in place and return this, so calls can be chained. Characters and rows cross the
 * interface as ICharacter and ILineCollection and are cast to CachedCharacter and TextSnapshot.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ChainedTextBuilder : IGridCollection
{
    /// <summary>
    /// Holds the builder given to the constructor rather than a copy, so every edit made here is
    /// seen by any other code holding that builder.
    /// </summary>
    private readonly StringBuilder buffer;

    public ChainedTextBuilder(System.Text.StringBuilder a)
    {
        buffer = a;
    }

    public int GetCount()
    {
        return Buffer().Length;
    }

    /// <summary>
    /// A larger length pads with '\0' and a smaller one truncates: "abc" set to 5 becomes
    /// "abc\0\0", and set to 1 becomes "a".
    /// </summary>
    public void SetCount(int count)
    {
        Buffer().Length = count;
    }

    ICharacter IGridCollection.this[int index] {
        get {
            return CharAt(index);
        }
        set {
            // The cast throws InvalidCastException when value is an ICharacter of any other type.
            SetCharAt(index, (CachedCharacter)value);
        }
    }

    public CachedCharacter CharAt(int index)
    {
        return CachedCharacter.GetInstance(Buffer()[index]);
    }

    public void SetCharAt(int index, CachedCharacter character)
    {
        Buffer()[index] = character.GetCharacter();
    }

    ILineCollection IGridCollection.GetRows()
    {
        // Takes the text as it stands now, so later edits to the builder do not change the
        // returned rows.
        return TextSnapshot.Create(Buffer().ToString());
    }

    IGridCollection IGridCollection.Add(ICharacter value)
    {
        return Append((CachedCharacter)value);
    }

    public ChainedTextBuilder Append(CachedCharacter character)
    {
        Buffer().Append(character.GetCharacter());
        return this;
    }

    IGridCollection IGridCollection.AddChar(char value, ICharacter character)
    {
        return Append(value);
    }

    public ChainedTextBuilder Append(char value)
    {
        Buffer().Append(value);
        return this;
    }

    IGridCollection IGridCollection.AddCharAt(char value, int repeatCount, ICharacter character)
    {
        return AppendRepeat(value, repeatCount);
    }

    /// <summary>
    /// A repeatCount of 0 appends nothing and a negative one throws; ('-', 3) appends "---".
    /// </summary>
    public ChainedTextBuilder AppendRepeat(char value, int repeatCount)
    {
        Buffer().Append(value, repeatCount);
        return this;
    }

    IGridCollection IGridCollection.AddRow(ILineCollection value)
    {
        return Append((TextSnapshot)value);
    }

    public ChainedTextBuilder Append(TextSnapshot snapshot)
    {
        Buffer().Append(snapshot.GetText());
        return this;
    }

    IGridCollection IGridCollection.AddNamed(string value, ICharacter character)
    {
        return Append(value);
    }

    public ChainedTextBuilder Append(string value)
    {
        Buffer().Append(value);
        return this;
    }

    IGridCollection IGridCollection.InsertChar(int index, char value, ICharacter character)
    {
        return InsertChar(index, value);
    }

    public ChainedTextBuilder InsertChar(int index, char value)
    {
        Buffer().Insert(index, value);
        return this;
    }

    IGridCollection IGridCollection.InsertNamed(int index, string value, ICharacter character)
    {
        return InsertString(index, value);
    }

    public ChainedTextBuilder InsertString(int index, string value)
    {
        Buffer().Insert(index, value);
        return this;
    }

    IGridCollection IGridCollection.InsertRange(int index, string value, int count, IList<ICharacter> characters)
    {
        return InsertRange(index, value, count);
    }

    /// <summary>
    /// Inserts value count times at index: "XY" with ("ab", 2) at index 1 becomes "XababY".
    /// </summary>
    public ChainedTextBuilder InsertRange(int index, string value, int count)
    {
        Buffer().Insert(index, value, count);
        return this;
    }

    IGridCollection IGridCollection.AddPair(string oldValue, string newValue)
    {
        return Replace(oldValue, newValue);
    }

    /// <summary>
    /// Replaces every occurrence across the whole buffer; an empty oldValue throws
    /// ArgumentException.
    /// </summary>
    public ChainedTextBuilder Replace(string oldValue, string newValue)
    {
        Buffer().Replace(oldValue, newValue);
        return this;
    }

    IGridCollection IGridCollection.SetRows(int index, char value, ICharacter character)
    {
        return SetChar(index, value);
    }

    public ChainedTextBuilder SetChar(int index, char value)
    {
        Buffer()[index] = value;
        return this;
    }

    /// <summary>
    /// The interface's Resize deletes length characters from startIndex rather than setting a size.
    /// </summary>
    IGridCollection IGridCollection.Resize(int startIndex, int length)
    {
        return Remove(startIndex, length);
    }

    /// <summary>
    /// "abcdef" with (1, 3) becomes "aef"; a range past the end throws ArgumentOutOfRangeException.
    /// </summary>
    public ChainedTextBuilder Remove(int startIndex, int length)
    {
        Buffer().Remove(startIndex, length);
        return this;
    }

    public StringBuilder Buffer()
    {
        return buffer;
    }
}
