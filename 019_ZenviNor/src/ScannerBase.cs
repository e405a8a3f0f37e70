/*
 * Scans a string one character at a time and keeps every character read in a growing buffer, so
 * tokens can be cut out by position. The constructor reads the first character at once, so current
 * always holds one character of lookahead that is already buffered. ReadToken records start and
 * end offsets around the subclass's ScanBody and then returns the protected token field.
 */
using System;
using System.IO;

internal abstract class ScannerBase : IDisposable
{
    public string GetSourceText()
    {
        string result = source;
        return result;
    }

    public static ScannerBase Wrap(IDataTable table)
    {
        IDataTable table2 = table;
        TokenScanner result = new TokenScanner(table2);
        return result;
    }

    public char[] GetBuffer()
    {
        char[] result = buffer;
        return result;
    }

    /// <summary>
    /// Valid only after ReadToken. With tokenStart 3 and tokenEnd 7, it copies buffer[3] through
    /// buffer[6], four characters.
    /// </summary>
    public string GetTokenText()
    {
        char[] array = buffer;
        int index = tokenStart;
        int count = tokenEnd - tokenStart;
        string result = new string(array, index, count);
        return result;
    }

    /// <summary>
    /// The current character has already been read and buffered, so the token starts one before
    /// length, or at length once input is exhausted. Subclasses can trim trailing characters
    /// through GetTrailingLength.
    /// </summary>
    public int ReadToken()
    {
        tokenStart = current == -1 ? length : length - 1;
        this.ScanBody();
        tokenEnd = length - GetTrailingLength();
        return token;
    }

    public void Dispose()
    {
        if (reader != null)
        {
            reader.Dispose();
            reader = null;
        }
    }

    /// <summary>
    /// With skipSpaces set, runs of character 32 are read past and never buffered. End of input
    /// returns -1 and leaves the buffer unchanged. A full buffer doubles in size, for example from
    /// 128 to 256 characters.
    /// </summary>
    protected int ReadChar()
    {
        current = reader.Read();
        if (skipSpaces && current == 32)
        {
            do
            {
                current = reader.Read();
            }
            while (current == 32);
        }

        if (current == -1) return current;
        if (length == buffer.Length)
        {
            Array.Resize(ref buffer, buffer.Length + buffer.Length);
        }

        buffer[length++] = (char)current;
        return current;
    }

    protected virtual int GetTrailingLength()
    {
        return 0;
    }

    /// <summary>
    /// Reads and buffers everything left, stopping once current is -1.
    /// </summary>
    protected void ConsumeAll()
    {
        do
        {
            ReadChar();
        }
        while (current != -1);
    }

    private char[] buffer = new char[128];

    private System.IO.StringReader reader;

    private string source;

    protected int current;

    private int length;

    protected int token;

    private int tokenStart;

    private int tokenEnd;

    private bool skipSpaces;

    protected abstract void ScanBody();

    protected ScannerBase(string a, bool b)
    {
        this.source = a;
        this.skipSpaces = b;
        this.reader = new System.IO.StringReader(this.GetSourceText());
        this.current = this.ReadChar();
    }
}
