/*
 * Splits a string into runs by Char.IsLower: each segment is a longest run of lowercase characters
 * or of non-lowercase ones, so digits and punctuation group with capitals. For example, "abcDEF1g"
 * yields "abc", "DEF1" and "g". m_pos starts at -1 and ends each MoveNext on the last character of
 * the current segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class WordEnumerator : IEnumerator<WordEnumerator.WordSegment>, IDisposable, IEnumerator
{
    // Fields

    private string m_text;
    private int m_pos;
    private int m_Len;
    private WordSegment m_current;

    // Methods

    public void Dispose()
    {
        this.m_text = null;
    }

    public bool MoveNext()
    {
        // An empty string gives m_Len - 1 = -1, equal to the starting position, so it yields no
        // segments.
        if (this.m_pos == (this.m_Len - 1))
        {
            return false;
        }
        // Steps onto the first character of the new segment; its lowercase state fixes the
        // segment's kind.
        this.m_pos++;
        char ch = this.m_text[this.m_pos];
        this.m_current = new WordSegment(Char.IsLower(ch));
        this.m_current.Append(ch);
        char ch2;
        while (this.GetNextChar(out ch2))
        {
            bool flag = Char.IsLower(ch2);
            // The segment grows only while characters keep the same lowercase state as its first
            // one.
            if ((this.m_current.IsLower && flag) || (!this.m_current.IsLower && !flag))
            {
                this.m_pos++;
                this.m_current.Append(ch2);
            }
            else
            {
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// Looks at the next character without moving m_pos; MoveNext advances only after accepting it.
    /// </summary>
    private bool GetNextChar(out char ch)
    {
        int num;
        num = this.m_pos + 1;
        if (num < this.m_Len)
        {
            ch = this.m_text[num];
            return true;
        }
        ch = '\0';
        return false;
    }

    public void Reset()
    {
        // Returns to the state before the first segment, matching the constructor.
        this.m_pos = -1;
        this.m_current = null;
    }

    // Properties
    public WordSegment Current
    {
        get
        {
            return this.m_current;
        }
    }
    public WordEnumerator(string text) : base()
    {
        // text must not be null, because its Length is read here.
        this.m_pos = -1;
        this.m_text = text;
        this.m_Len = text.Length;
    }
    object IEnumerator.Current
    {
        get
        {
            return (object)this.Current;
        }
    }
    public sealed class WordSegment
    {
        // Fields
        private bool m_lower;
        private StringBuilder m_sb;

        // Methods

        public void Append(char ch)
        {
            this.m_sb.Append(ch);
        }

        // Properties
        public bool IsLower
        {
            get
            {
                return this.m_lower;
            }
        }

        /// <summary>
        /// IsLower is fixed when the segment is created and never changes as characters are
        /// appended.
        /// </summary>
        public WordSegment(bool isLower) : base()
        {
            this.m_sb = new StringBuilder();
            this.m_lower = isLower;
        }
    }
}
