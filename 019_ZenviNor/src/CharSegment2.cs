/*
 * Presents a range of a string as a read-only sequence of characters without copying it: the
 * string, start and length are fixed at construction, the indexer shifts each index by the start,
 * and CharEnumerator walks positions 0 to length minus one through that indexer. ToString is the
 * only member that copies, taking a substring of the same range.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CharSegment2 : IEnumerable<char>, IEnumerable
{
    private readonly string text;

    private readonly int start;

    private readonly int length;

    public CharSegment2(string text, int start, int length)
    {
        // The end of the range must not pass the string's end: text "abcd" with start 2 and length
        // 3 gives 5 > 4 and throws.
        bool flag = start + length > text.Length;
        if (flag)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922955549));
        }
        bool flag2 = length < 0;
        if (flag2)
        {
            throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-922955566), length));
        }
        this.text = text;
        this.start = start;
        this.length = length;
    }

    public int GetStart()
    {
        return this.start;
    }

    public int GetLength()
    {
        return this.length;
    }

    /// <summary>
    /// Index 0 maps to text[start]; a segment starting at 3 returns text[5] for index 2.
    /// </summary>
    public char this[int index]
    {
        get
        {
            return this.text[this.start + index];
        }
    }

    public IEnumerator<char> GetEnumerator()
    {
        return new CharSegment2.CharEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public override string ToString()
    {
        return this.text.Substring(this.start, this.length);
    }

    private sealed class CharEnumerator : IEnumerator<char>, IDisposable, IEnumerator
    {
        private readonly CharSegment2 segment;

        private int position;

        private char current;

        public CharEnumerator(CharSegment2 segment)
        {
            this.segment = segment;
        }

        public char Current
        {
            get
            {
                return this.current;
            }
        }

        private void SetCurrent(char value)
        {
            this.current = value;
        }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // position counts characters already returned; once it reaches the length, Current is
            // set to the null character and false is returned.
            bool flag = this.position >= this.segment.GetLength();
            bool flag2 = flag;
            bool result;
            if (flag2)
            {
                this.SetCurrent('\0');
                result = false;
            }
            else
            {
                this.SetCurrent(this.segment[this.position]);
                this.position++;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Only the position is reset; Current keeps its last value until the next MoveNext.
        /// </summary>
        public void Reset()
        {
            this.position = 0;
        }
    }
}
