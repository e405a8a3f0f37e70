/// <summary>
/// Base for lexers that read a string one character at a time, appending every consumed character
/// to a growing buffer so each token can be returned as a slice of it. Subclasses implement
/// ScanToken to advance with ReadChar and set Token, and Scan brackets that call by recording where
/// the token starts and ends.
/// </summary>
internal abstract class TextScanner : System.IDisposable
{
    private System.IO.StringReader reader;
    private string source;
    protected int Current;
    private int bufferLength;
    protected int Token;
    private int tokenStart;
    private int tokenEnd;
    private bool skipSpaces;
    private char[] buffer = new char[128];

    protected abstract void ScanToken();

    protected TextScanner(string source, bool skipSpaces)
    {
        this.source = source;
        this.skipSpaces = skipSpaces;
        this.reader = new System.IO.StringReader(this.GetSource());
        // Primes Current with the first character, so the first Scan starts its token there.
        this.Current = this.ReadChar();
    }

    protected TextScanner(IVariantArray input) : this(input.GetKey(), false)
    {
        /* Empty stub */
    }

    public string GetSource()
    {
        return this.source;
    }

    public char[] GetBuffer()
    {
        return this.buffer;
    }

    public string GetTokenText()
    {
        return new string(this.buffer, this.tokenStart, this.tokenEnd - this.tokenStart);
    }

    public int Scan()
    {
        // The token starts at the character already in the buffer, which is Current, one position
        // before bufferLength, or at bufferLength once input is exhausted.
        this.tokenStart = this.Current == -1 ? this.bufferLength : this.bufferLength - 1;
        this.ScanToken();
        // The base GetLookahead returns 0, so the token ends at the buffer's end; an override
        // returning 1 leaves the last character read for the next token.
        this.tokenEnd = this.bufferLength - this.GetLookahead();
        return this.Token;
    }

    public static TextScanner Create(IVariantArray input)
    {
        return new DateTokenLexer(input);
    }

    public void Dispose()
    {
        if (this.reader != null)
        {
            ((System.IDisposable)this.reader).Dispose();
            this.reader = null;
        }
    }

    protected int ReadChar()
    {
        this.Current = this.reader.Read();

        // Only the space character 0x20 is skipped, and a whole run of it is consumed before
        // anything is stored.
        if (this.skipSpaces && this.Current == 0x20)
        {
            do
            {
                this.Current = this.reader.Read();
            } while (this.Current == 0x20);
        }

        if (this.Current == -1)
        {
            return this.Current;
        }

        if (this.bufferLength == this.buffer.Length)
        {
            // Doubles capacity when full: 128, then 256, then 512.
            System.Array.Resize<char>(ref this.buffer, this.buffer.Length + this.buffer.Length);
        }

        this.buffer[this.bufferLength++] = (char)this.Current;
        return this.Current;
    }

    protected virtual int GetLookahead()
    {
        return 0;
    }

    protected void ReadToEnd()
    {
        // Runs at least once, so calling it at end of input just reads -1 again and appends
        // nothing.
        do
        {
            this.ReadChar();
        } while (this.Current != -1);
    }
}
