/*
 * A byte scanner that collects the bytes it consumes as ASCII text while tracking parenthesis
 * nesting. It reports its terminator match only when no parenthesis is open, so a terminator
 * inside brackets is read as text. Finish stores the gathered text, and Reset clears both the text
 * and the depth so the reader can be used again.
 */
using System.Text;

internal sealed class BracketedTextReader : ByteScanner
{
    private string text;
    private StringBuilder builder;
    private int depth;

    public BracketedTextReader(ByteScanner parent, byte[] data)
        : base(parent, data)
    {
        this.c(true);
        this.haq = new byte[1][] { Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405736956)) };
        this.hap = new byte[0][];
        this.builder = new StringBuilder();
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public override void Reset()
    {
        this.text = null;
        this.depth = 0;
        this.builder = new StringBuilder();
        base.Reset();
    }

    /// <summary>
    /// A match that would otherwise succeed is rejected while depth is above zero.
    /// </summary>
    protected override byte[] TryMatch(int position, out int matchStart)
    {
        matchStart = -1;
        byte[] bytes = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405736948));
        if (ByteText.MatchesAt(this.has, position, bytes) && this.depth == 0)
        {
            matchStart = position;
            return bytes;
        }
        return null;
    }

    /// <summary>
    /// Depth never drops below zero: an unmatched ')' is kept as text and does not affect later '('
    /// counting.
    /// </summary>
    protected override void Consume(int position)
    {
        if (this.has[position] == 40)
        {
            this.depth++;
        }
        else if (this.has[position] == 41 && this.depth > 0)
        {
            this.depth--;
        }
        // Each byte becomes one character, so bytes above 127 map to ASCII's replacement
        // character.
        this.builder.Append(Encoding.ASCII.GetString(new byte[1] { this.has[position] }));
        base.Consume(position);
    }

    protected override void Finish()
    {
        this.text = this.builder.ToString();
        base.Finish();
    }
}
