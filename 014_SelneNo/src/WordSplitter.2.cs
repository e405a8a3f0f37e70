/*
 * Enumerates a string as maximal runs of characters that share the same char.IsLower result,
 * building each run as a WordPart. The position field holds the index of the last character
 * consumed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits a string into runs of lower-case and non-lower-case characters.
/// </summary>
internal sealed class WordSplitter : IEnumerator<WordSplitter.WordPart>
{
    private string text;
    private int position;
    private int length;
    private WordPart current;

    public WordSplitter(string text)
    {
        // Starts before the first character, and text must not be null because its Length is read
        // here.
        this.position = -1;
        this.text = text;
        this.length = text.Length;
    }

    public void Dispose()
    {
        this.text = null;
    }

    public bool MoveNext()
    {
        // Also covers the empty string: a length of 0 makes this -1 == -1, so no part is produced.
        if (this.position == this.length - 1)
        {
            return false;
        }

        this.position++;
        char first = this.text[this.position];
        this.current = new WordPart(char.IsLower(first));
        this.current.Append(first);

        char next;
        while (this.TryPeekNext(out next))
        {
            bool isLower = char.IsLower(next);
            // For example, "abcDEF1g" yields "abc", "DEF1" and "g", because digits are not lower
            // case.
            if (this.current.IsLowerCase() != isLower)
            {
                break;
            }

            this.position++;
            this.current.Append(next);
        }

        return true;
    }

    private bool TryPeekNext(out char next)
    {
        // Looks ahead without moving, so a character that ends a run is left for the next
        // MoveNext.
        int index = this.position + 1;
        if (index < this.length)
        {
            next = this.text[index];
            return true;
        }

        next = '\0';
        return false;
    }

    public void Reset()
    {
        this.position = -1;
        // Current is null again until the next MoveNext, as it was before the first call.
        this.current = null;
    }

    public WordPart Current
    {
        get { return this.current; }
    }

    object IEnumerator.Current
    {
        get { return this.Current; }
    }

    public sealed class WordPart
    {
        private bool isLowerCase;
        private StringBuilder text = new StringBuilder();

        public WordPart(bool isLowerCase)
        {
            this.isLowerCase = isLowerCase;
        }

        internal void Append(char value)
        {
            this.text.Append(value);
        }

        public bool IsLowerCase()
        {
            return this.isLowerCase;
        }

        public string GetText()
        {
            return this.text.ToString();
        }
    }
}
