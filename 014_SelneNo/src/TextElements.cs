/*
 * Treats a string as a run of text elements, where a surrogate code unit and the unit after it
 * count as one element. Counting and enumeration both scan from left to right, while IsBlank is a
 * separate whitespace test.
 */
using System;
using System.Collections.Generic;

internal sealed class TextElements
{
    // Gets the text element count in the specified string considering surrogate pairs
    internal static int CountTextElements(string text)
    {
        int count = 0;
        for (int i = 0; i < text.Length; i++)
        {
            var current = text[i];
            count++;
            // Any surrogate, high or low, skips the next unit; "a" followed by one surrogate pair
            // counts as 2.
            if (char.IsHighSurrogate(current) || char.IsLowSurrogate(current))
            {
                i++;
            }
        }

        return count;
    }

    // Gets whether s is null or empty or contain whitespace characters only.
    internal static bool IsBlank(string text)
    {
        // Null and the empty string both count as blank, and the loop returns false at the first
        // non-whitespace character.
        if (text == null)
        {
            return true;
        }

        for (int i = 0; i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                return false;
            }
        }

        return true;
    }

    private sealed class TextElementEnumerator : IEnumerator<string>, IDisposable
    {
        private string text;
        /// <summary>
        /// Index of the next unread unit; it starts at 0 and moves on by one or two for each
        /// element.
        /// </summary>
        private int position;
        private string current;

        public TextElementEnumerator(string s)
        {
            text = s;
        }

        public string Current
        {
            get
            {
                return current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return current;
            }
        }

        public void Dispose()
        {
            current = null;
            text = null;
        }

        public bool MoveNext()
        {
            if (position >= text.Length)
            {
                return false;
            }

            char c = text[position];
            // A surrogate takes two units only if another unit follows it. A surrogate in the last
            // position is returned alone, so Substring never runs past the end.
            if ((char.IsHighSurrogate(c) || char.IsLowSurrogate(c)) && position + 1 < text.Length)
            {
                current = text.Substring(position, 2);
                position++;
            }
            else
            {
                current = text.Substring(position, 1);
            }

            position++;
            return true;
        }

        public void Reset()
        {
            // Rewinds to the start of the same text, so enumeration can begin again.
            position = 0;
            current = null;
        }
    }

    // Gets IEnumerable<string> for each text element in the string
    internal static System.Collections.Generic.IEnumerable<string> EnumerateTextElements(string text)
    {
        // No scanning happens here; each GetEnumerator call on the result makes an independent
        // enumerator that starts at position 0.
        return new TextElementEnumerable(text);
    }

    internal sealed class TextElementEnumerable : System.Collections.Generic.IEnumerable<string>
    {
        private string text;

        public TextElementEnumerable(string text)
        {
            this.text = text;
        }

        public System.Collections.Generic.IEnumerator<string> GetEnumerator()
        {
            return new TextElementEnumerator(text);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new TextElementEnumerator(text);
        }
    }
}
