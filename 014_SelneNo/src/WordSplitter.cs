/*
 * Enumerates a string as consecutive runs that alternate between lowercase characters and all
 * other characters. For example, "XMLHttp" yields "XMLH" then "ttp", and "fooBAR1baz" yields
 * "foo", "BAR1", "baz". Each MoveNext starts a Segment at the next character and extends it while
 * the following character has the same lowercase status.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class WordSplitter : IEnumerator<WordSplitter.Segment>, IEnumerator, System.IDisposable
{
    private string text;
    private int position;
    private int length;
    private Segment current;

    public WordSplitter(string text)
    {
        // -1 means before the first character. Current stays null until MoveNext succeeds.
        this.position = -1;
        this.text = text;
        this.length = text.Length;
    }

    public void Dispose()
    {
        // The text is released, so a later MoveNext that has not already reached the end throws
        // NullReferenceException.
        this.text = null;
    }

    public bool MoveNext()
    {
        // Stops once the last character has been consumed. For an empty string, position -1 equals
        // length - 1, so the first call already returns false.
        if (this.position == this.length - 1)
        {
            return false;
        }
        this.position++;
        var first = this.text[this.position];
        this.current = new Segment(char.IsLower(first));
        this.current.Append(first);
        char next;
        while (this.TryPeek(out next))
        {
            var isLower = char.IsLower(next);
            // Breaks exactly when one of the two characters is lowercase and the other is not, so
            // digits, spaces and uppercase letters all share a run.
            if (!(this.current.IsLower() & isLower) && (this.current.IsLower() || isLower))
            {
                break;
            }
            this.position++;
            this.current.Append(next);
        }
        return true;
    }

    private bool TryPeek(out char value)
    {
        var index = this.position + 1;
        if (index < this.length)
        {
            value = this.text[index];
            return true;
        }
        value = '\0';
        return false;
    }

    public void Reset()
    {
        this.position = -1;
        this.current = null;
    }

    public Segment Current
    {
        get
        {
            return this.current;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }

    public sealed class Segment
    {
        private bool isLower;
        private StringBuilder builder = new StringBuilder();

        public Segment(bool isLower)
        {
            this.isLower = isLower;
        }

        internal void Append(char value)
        {
            this.builder.Append(value);
        }

        public bool IsLower()
        {
            return this.isLower;
        }

        public string ToText()
        {
            return this.builder.ToString();
        }
    }
}
