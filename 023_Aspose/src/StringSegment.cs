/*
 * Holds a string together with a start offset and a length, and reads characters through that
 * offset until ToString copies the range out. A nested enumerator walks the range one character at
 * a time.
 */
using System.Text;
using System;
using System.Collections.Generic;

//Represents a substring.
internal sealed class StringSegment : IEnumerable<char>
{
    readonly string text;
    readonly int start;
    readonly int length;
    public StringSegment(string s) : this(s, 0, s.Length) { }
    public StringSegment(string s, int start, int length)
    {
        // For example, a string of length 5 with start 2 and length 4 gives 6, which is greater
        // than 5 and throws.
        if (start + length > s.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405781837));
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException($"{ResourceStrings.GetString(-1405781792)}{length}{ResourceStrings.GetString(-1405648643)}");
        }
        this.text = s;
        this.start = start;
        this.length = length;
    }
    /// <summary>
    /// The offset is rebased onto the same underlying string; for example, original offset 6 with
    /// relativeStart 1 gives offset 7.
    /// </summary>
    public StringSegment(StringSegment original, int relativeStart, int length) : this(original.text, original.Offset() + relativeStart, length) { }
    public int Offset() => this.start;
    public int Length() => this.length;
    public char this[int index]
    {
        // The index is relative to the segment's start, not to the underlying string.
        get => this.text[this.start + index];
    }
    public IEnumerator<char> GetEnumerator()
    {
        return new StringSegment.StringSegmentEnumerator(this);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
    public override string ToString() => this.text.Substring(this.start, this.length);
    private sealed class StringSegmentEnumerator : IEnumerator<char>
    {
        readonly StringSegment segment;
        int index;
        char current;
        public StringSegmentEnumerator(StringSegment pelnelin)
        {
            this.segment = pelnelin;
        }
        public char Current
        {
            get
            {
                return this.current;
            }
        }
        void SetCurrent(char val)
        {
            this.current = val;
        }
        Object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }
        public void Dispose() { }
        public bool MoveNext()
        {
            // At the end, Current becomes '\0'; before the first MoveNext it is also '\0' by
            // default.
            if (this.index >= this.segment.Length())
            {
                this.SetCurrent('\0');
                return false;
            }
            this.SetCurrent(this.segment[this.index]);
            this.index++;
            return true;
        }
        public void Reset()
        {
            // Rewinds the index only, so Current keeps its last value until the next MoveNext.
            this.index = 0;
        }
    }
}
