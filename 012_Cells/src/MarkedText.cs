/*
 * Holds a character buffer and an optional list of marks, each packed into one int. The character
 * sits in the upper 16 bits, a flag in bit 15 and an offset into the buffer in the low 15 bits.
 * FormatChars and TryFormat build output by walking the marks from last to first and placing each
 * mark's character before the buffer text at its offset. Of the flagged marks, only the last is
 * expanded to a repeat count and the others are dropped. The insert methods grow the buffer and
 * move later offsets so that marks stay with their text. A null mark array means plain text.
 */
using System;
using System.Drawing;

internal sealed class MarkedText
{
    /// <summary>
    /// Shared empty buffer for the cleared state. Every insert builds a new array, so this one is
    /// never written to.
    /// </summary>
    internal static readonly char[] EmptyChars = new char[0];
    private FormatKind kind = FormatKind.None;
    private char[] chars = EmptyChars;
    private System.Drawing.Color color = System.Drawing.Color.Empty;
    /// <summary>
    /// Set only by SetSingleChar and cleared by both reset methods.
    /// </summary>
    private bool dirty;
    /// <summary>
    /// Entries in PackMark layout. Formatting and shifting expect offsets to rise with index.
    /// </summary>
    private int[] marks;
    /// <summary>
    /// The packed mark for the common '#' case; SetSingleChar('#') gives each instance its own copy.
    /// </summary>
    private static readonly int[] DefaultMarks = new int[] { PackMark(true, 0, '#') };

    public MarkedText()
    {
    }

    /// <summary>
    /// Clears everything, including the colour. ResetMarks does the same but keeps the colour.
    /// </summary>
    internal void Reset()
    {
        this.kind = FormatKind.None;
        this.chars = EmptyChars;
        this.color = System.Drawing.Color.Empty;
        this.dirty = false;
        this.marks = null;
    }

    internal void ResetMarks()
    {
        this.kind = FormatKind.None;
        this.chars = EmptyChars;
        this.dirty = false;
        this.marks = null;
    }

    /// <summary>
    /// True only when the buffer is empty and the mark array is null. An empty array still counts
    /// as marks.
    /// </summary>
    public bool HasNoMarks()
    {
        return ((this.chars.Length < 1) && (this.marks == null));
    }

    public bool IsTextEmpty()
    {
        return (this.chars.Length < 1);
    }

    public bool IsDirty()
    {
        return this.dirty;
    }

    /// <summary>
    /// Leaves an empty buffer and one flagged mark at offset 0. FormatChars then yields markChar
    /// repeated: '#' with repeat 3 gives "###", and repeat 0 gives an empty array.
    /// </summary>
    internal void SetSingleChar(char markChar)
    {
        this.dirty = true;
        this.kind = FormatKind.Text;
        this.chars = EmptyChars;
        if (markChar == '#')
        {
            this.marks = (int[]) DefaultMarks.Clone();
        }
        else
        {
            this.marks = new int[] { PackMark(true, 0, markChar) };
        }
    }

    public FormatKind GetKind()
    {
        return this.kind;
    }

    /// <summary>
    /// Returns the live buffer, so changes made by the caller show in this instance.
    /// </summary>
    public char[] GetChars()
    {
        return this.chars;
    }

    public string GetText()
    {
        if (this.chars.Length < 1)
        {
            return string.Empty;
        }
        return new string(this.chars);
    }

    /// <summary>
    /// Marks are not adjusted, so their offsets now apply to the new text. A null text throws here
    /// from ToCharArray.
    /// </summary>
    internal void SetText(FormatKind kind, string text)
    {
        this.kind = kind;
        this.chars = text.ToCharArray();
    }

    /// <summary>
    /// Keeps the caller's array by reference, so later changes to that array show here.
    /// </summary>
    internal void SetChars(FormatKind kind, char[] value)
    {
        this.kind = kind;
        this.chars = value;
    }

    /// <summary>
    /// The addition works on the whole packed int. It moves only the offset as long as every offset
    /// stays within 0..0x7FFF.
    /// </summary>
    internal void ShiftMarks(int delta)
    {
        if (this.marks != null)
        {
            for (int i = 0; i < this.marks.Length; i++)
            {
                this.marks[i] += delta;
            }
        }
    }

    /// <summary>
    /// Finds the first mark whose offset is at or past position, then shifts that mark and every
    /// later one. Offsets 1, 4, 6 with position 3 and delta 2 become 1, 6, 8.
    /// </summary>
    internal void ShiftMarksFrom(int position, int delta)
    {
        if (this.marks != null)
        {
            bool shifting = false;
            for (int i = 0; i < this.marks.Length; i++)
            {
                if (shifting)
                {
                    this.marks[i] += delta;
                }
                else if ((this.marks[i] & 0x7fff) >= position)
                {
                    shifting = true;
                    this.marks[i] += delta;
                }
            }
        }
    }

    /// <summary>
    /// At or past the end, the char is appended and no mark moves. In the middle, marks at or after
    /// position move one right so they stay with the text that followed them. At 0, every mark
    /// moves. An empty buffer always takes the append branch.
    /// </summary>
    internal void InsertChar(int position, char value)
    {
        char[] destinationArray = new char[this.chars.Length + 1];
        if (position >= this.chars.Length)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, this.chars.Length);
            destinationArray[this.chars.Length] = value;
        }
        else if (position > 0)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, position);
            destinationArray[position] = value;
            Array.Copy(this.chars, position, destinationArray, position + 1, this.chars.Length - position);
            if (this.marks != null)
            {
                bool shifting = false;
                for (int i = 0; i < this.marks.Length; i++)
                {
                    if (shifting)
                    {
                        this.marks[i] += 1;
                    }
                    else if ((this.marks[i] & 0x7fff) >= position)
                    {
                        shifting = true;
                        this.marks[i] += 1;
                    }
                }
            }
        }
        else
        {
            destinationArray[0] = value;
            Array.Copy(this.chars, 0, destinationArray, 1, this.chars.Length);
            if (this.marks != null)
            {
                for (int j = 0; j < this.marks.Length; j++)
                {
                    this.marks[j]++;
                }
            }
        }
        this.chars = destinationArray;
    }

    /// <summary>
    /// Same case split as InsertChar, but copies count characters of text from start and shifts
    /// marks by count.
    /// </summary>
    internal void InsertText(int position, string text, int start, int count)
    {
        char[] destinationArray = new char[this.chars.Length + count];
        if (position >= this.chars.Length)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, this.chars.Length);
            text.CopyTo(start, destinationArray, this.chars.Length, count);
        }
        else if (position > 0)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, position);
            text.CopyTo(start, destinationArray, position, count);
            Array.Copy(this.chars, position, destinationArray, position + count, this.chars.Length - position);
            if (this.marks != null)
            {
                bool shifting = false;
                for (int i = 0; i < this.marks.Length; i++)
                {
                    if (shifting)
                    {
                        this.marks[i] += count;
                    }
                    else if ((this.marks[i] & 0x7fff) >= position)
                    {
                        shifting = true;
                        this.marks[i] += count;
                    }
                }
            }
        }
        else
        {
            text.CopyTo(start, destinationArray, 0, count);
            Array.Copy(this.chars, 0, destinationArray, count, this.chars.Length);
            if (this.marks != null)
            {
                for (int j = 0; j < this.marks.Length; j++)
                {
                    this.marks[j] += count;
                }
            }
        }
        this.chars = destinationArray;
    }

    /// <summary>
    /// Same as InsertText, but the characters come from a char array.
    /// </summary>
    internal void InsertChars(int position, char[] source, int start, int count)
    {
        char[] destinationArray = new char[this.chars.Length + count];
        if (position >= this.chars.Length)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, this.chars.Length);
            Array.Copy(source, start, destinationArray, this.chars.Length, count);
        }
        else if (position > 0)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, position);
            Array.Copy(source, start, destinationArray, position, count);
            Array.Copy(this.chars, position, destinationArray, position + count, this.chars.Length - position);
            if (this.marks != null)
            {
                bool shifting = false;
                for (int i = 0; i < this.marks.Length; i++)
                {
                    if (shifting)
                    {
                        this.marks[i] += count;
                    }
                    else if ((this.marks[i] & 0x7fff) >= position)
                    {
                        shifting = true;
                        this.marks[i] += count;
                    }
                }
            }
        }
        else
        {
            Array.Copy(source, start, destinationArray, 0, count);
            Array.Copy(this.chars, 0, destinationArray, count, this.chars.Length);
            if (this.marks != null)
            {
                for (int j = 0; j < this.marks.Length; j++)
                {
                    this.marks[j] += count;
                }
            }
        }
        this.chars = destinationArray;
    }

    public string ToDisplayString(int repeat, bool blank)
    {
        if (this.marks == null)
        {
            return this.GetText();
        }
        return new string(this.FormatChars(repeat, blank));
    }

    public char[] FormatChars(int repeat, bool blank)
    {
        int index;
        if (this.marks == null)
        {
            return this.chars;
        }
        if (repeat < 0)
        {
            repeat = 0;
        }
        int markedCount = 0;
        for (int i = 0; i < this.marks.Length; i++)
        {
            if (this.IsMarked(i))
            {
                markedCount++;
            }
        }
        // The output length is the buffer plus one slot per unflagged mark, plus repeat slots for
        // the one expanded flagged mark. With no flagged marks, each mark gets one slot.
        char[] destinationArray = new char[this.chars.Length + ((markedCount > 0) ? ((this.marks.Length - markedCount) + repeat) : this.marks.Length)];
        int destinationIndex = destinationArray.Length;
        int remaining = this.chars.Length;
        bool expand = false;
        // With repeat below 1, the counter is cleared so that every flagged mark is skipped.
        if (repeat < 1)
        {
            markedCount = 0;
        }
        // Buffer "ab" with an unflagged 'x' at offset 1 and a flagged '#' at offset 2, repeat 3:
        // size 6. '#' fills slots 5 to 3, 'b' goes to 2, 'x' to 1 and 'a' to 0, giving "axb###".
        for (index = this.marks.Length - 1; index > -1; index--)
        {
            expand = false;
            if (this.IsMarked(index))
            {
                // The first flagged mark met from the end is expanded. markedCount is then zeroed,
                // so any earlier flagged mark is skipped with no output.
                if (markedCount < 1)
                {
                    continue;
                }
                markedCount = 0;
                expand = true;
            }
            int tailLength = remaining - this.GetMarkOffset(index);
            if (tailLength > 0)
            {
                Array.Copy(this.chars, (int) (remaining - tailLength), destinationArray, destinationIndex - tailLength, tailLength);
            }
            remaining -= tailLength;
            destinationIndex -= tailLength;
            if (expand)
            {
                char markChar = this.GetCharAt(index);
                for (int j = 0; j < repeat; j++)
                {
                    destinationArray[--destinationIndex] = markChar;
                }
            }
            else
            {
                // An unflagged mark takes one slot and is shown as a space when blank is set.
                destinationArray[--destinationIndex] = blank ? ' ' : this.GetCharAt(index);
            }
        }
        // Text before the first mark's offset is copied last, into the start of the output.
        if (remaining > 0)
        {
            Array.Copy(this.chars, 0, destinationArray, 0, remaining);
        }
        return destinationArray;
    }

    /// <summary>
    /// Uses FormatChars' rules to choose marks, but writes only mark characters, aligned to the end
    /// of target. The text spans between marks are stepped over and keep whatever target already
    /// holds. Returns false without touching target when there are no marks.
    /// </summary>
    public bool TryFormat(char[] target, int repeat, bool blank)
    {
        int index;
        if (this.marks == null)
        {
            return false;
        }
        if (repeat < 0)
        {
            repeat = 0;
        }
        int markedCount = 0;
        for (int i = 0; i < this.marks.Length; i++)
        {
            if (this.IsMarked(i))
            {
                markedCount++;
            }
        }
        int destinationIndex = target.Length;
        bool expand = false;
        int remaining = this.chars.Length;
        expand = false;
        if (repeat < 1)
        {
            markedCount = 0;
        }
        for (index = this.marks.Length - 1; index > -1; index--)
        {
            expand = false;
            if (this.IsMarked(index))
            {
                if (markedCount < 1)
                {
                    continue;
                }
                markedCount = 0;
                expand = true;
            }
            int offset = this.GetMarkOffset(index);
            int tailLength = remaining - offset;
            remaining = offset;
            // The span after this mark is skipped over here, not copied.
            destinationIndex -= tailLength;
            if (!expand)
            {
                target[--destinationIndex] = blank ? ' ' : this.GetCharAt(index);
                continue;
            }
            char markChar = this.GetCharAt(index);
            for (int j = 0; j < repeat; j++)
            {
                target[--destinationIndex] = markChar;
            }
        }
        return true;
    }

    internal void SetColor(System.Drawing.Color value)
    {
        this.color = value;
    }

    public System.Drawing.Color GetColor()
    {
        return this.color;
    }

    internal void SetMarks(int[] value)
    {
        this.marks = value;
    }

    internal int[] GetMarks()
    {
        return this.marks;
    }

    /// <summary>
    /// True when any mark has bit 15 set. Null or empty mark arrays give false.
    /// </summary>
    internal bool HasFlagSet()
    {
        if ((this.marks != null) && (this.marks.Length >= 1))
        {
            foreach (int mark in this.marks)
            {
                if ((mark & 0x8000) != 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int MarkCount()
    {
        if (this.marks != null)
        {
            return this.marks.Length;
        }
        return 0;
    }

    public bool IsMarked(int index)
    {
        return ((this.marks[index] & 0x8000) != 0);
    }

    internal void SetMarked(int index, bool marked)
    {
        if (marked)
        {
            this.marks[index] |= 0x8000;
        }
        else
        {
            // -32769 is ~0x8000, so only the flag bit is cleared.
            this.marks[index] &= -32769;
        }
    }

    public int GetMarkOffset(int index)
    {
        return (this.marks[index] & 0x7fff);
    }

    internal void SetMarkValue(int index, int offset)
    {
        // -32768 is ~0x7FFF, so the old offset is cleared while the flag and character stay. The
        // new offset must fit in 15 bits, since it is ORed in unmasked.
        this.marks[index] &= -32768;
        this.marks[index] |= offset;
    }

    public char GetCharAt(int index)
    {
        // For characters at or above 0x8000, the shift brings in sign bits, but the ushort cast
        // keeps only the low 16, so the character comes back intact.
        return (char) ((ushort) (this.marks[index] >> 0x10));
    }

    internal void SetCharAt(int index, char value)
    {
        // Keeps the flag and offset in the low 16 bits and replaces the character above them.
        this.marks[index] &= 0xffff;
        this.marks[index] |= value << 0x10;
    }

    /// <summary>
    /// PackMark(true, 3, '#') gives 0x23 &lt;&lt; 16 = 0x230000, plus 0x8000 for the flag, plus 3,
    /// which is 0x238003.
    /// </summary>
    internal static int PackMark(bool marked, int offset, char value)
    {
        int packed = value << 0x10;
        if (marked)
        {
            packed |= 0x8000;
        }
        packed |= offset;
        return packed;
    }
}
