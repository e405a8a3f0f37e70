using System;
using System.IO;

internal abstract class LineTextReader : TextReader
{
    private string line;
    private IntRangeEnumerator positions;

    protected LineTextReader()
    {
        this.line = null;
        this.positions = null;
    }

    /// <summary>
    /// Returns -1 only when no line is left. Index 0 is used before the first Read moves the
    /// enumerator.
    /// </summary>
    public override int Peek()
    {
        if (this.positions == null && !LoadNext())
        {
            return -1;
        }

        var index = (this.positions.Current + 1 ?? 0);
        if (index >= this.line.Length)
        {
            this.positions = null;
            return this.Peek();
        }
        return this.line[index];
    }

    public override int Read()
    {
        if (this.positions == null && !LoadNext())
        {
            return -1;
        }

        // Once a line is used up, it is dropped and the next line is loaded recursively.
        if (!this.positions.MoveNext())
        {
            this.positions = null;
            return this.Read();
        }
        return this.line[this.positions.Current.Value];
    }

    public override string ReadLine()
    {
        if (this.positions == null || !this.positions.MoveNext())
        {
            if (!LoadNext())
            {
                return null;
            }
        }

        // A line that is only partly read returns from the current position. The appended newline
        // is removed from the result.
        int startIndex = (this.positions.Current ?? 0);
        int length = this.line.Length - startIndex - Environment.NewLine.Length;
        this.positions = null;
        return startIndex != 0 || length != this.line.Length ? this.line.Substring(startIndex, length) : this.line;
    }

    protected void Initialize(string text)
    {
        // Appending the newline gives even an empty line at least one character, and lets Read
        // return line ends.
        this.line = text + Environment.NewLine;
        this.positions = new IntRangeEnumerator(0, this.line.Length - 1);
    }
    /// <summary>
    /// Implementations call Initialize and return true, or return false when the input is
    /// exhausted.
    /// </summary>
    protected abstract bool LoadNext();
}
