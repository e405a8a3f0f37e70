using System.Text;

/// <summary>
/// HTTP Parser
/// </summary>
internal sealed class TokenCollector : BytePatternNode
{
    /// <summary>
    /// GET token
    /// </summary>
    private string text;

    /// <summary>
    /// Content string builder
    /// </summary>
    private StringBuilder content;

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenCollector" /> class.
    /// </summary>
    public TokenCollector(BytePatternNode parentStateMachine, byte[] token) : base(parentStateMachine, token)
    {
        this.secondaryPatterns = new byte[0][];
        this.primaryPatterns = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes("GET"),
            System.Text.Encoding.ASCII.GetBytes(" "),
            System.Text.Encoding.ASCII.GetBytes("HTTP/"),
            System.Text.Encoding.ASCII.GetBytes("."),
            System.Text.Encoding.ASCII.GetBytes("\x0d\x0a")
        };
        this.content = new StringBuilder();
    }

    /// <summary>
    /// String token
    /// </summary>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// String token
    /// </summary>
    public void SetText(string value)
    {
        this.text = value;
    }

    /// <summary>
    /// Prepare parsing operation.
    /// </summary>
    public override void ResetState()
    {
        this.text = null;
        this.content = new StringBuilder();

        base.ResetState();
    }

    /// <summary>
    /// Returns an empty token at the given position.
    /// </summary>
    /// <param name="pos">Begin position in input.</param>
    /// <param name="token">GET token</param>
    /// <returns>true if the operation was completed successfully.</returns>
    protected override bool TryMatchAt(int pos, out byte[] token, out int end)
    {
        end = pos;
        token = new byte[0];
        return true;
    }

    /// <summary>
    /// Matches token and returns next end position on matched success.
    /// </summary>
    /// <param name="pos">Begin position in input.</param>
    /// <param name="endPos">End position of token with in input.</param>
    /// <returns>Matching token.</returns>
    protected override byte[] FindPattern(int pos, out int endPos)
    {
        var index = base.FindPattern(pos, out endPos);
        if (index != null && this.input[endPos] != System.Text.Encoding.ASCII.GetBytes("GET")[0]
           && this.input[endPos] != System.Text.Encoding.ASCII.GetBytes(".")[0]
           && this.input[endPos] != System.Text.Encoding.ASCII.GetBytes("\x0d\x0a")[0])
        {
            endPos = pos - 1;
        }

        return index;
    }

    /// <summary>
    /// Stores byte into buffer.
    /// </summary>
    /// <param name="index">Index of date element array.</param>
    protected override void AdvanceCounter(int index)
    {
        if (this.input[index] != 32)
        {
            this.content.Append(System.Text.Encoding.ASCII.GetString(new byte[1] { this.input[index] }));
        }

        base.AdvanceCounter(index);
    }

    /// <summary>
    /// Fills internal token fields by processed values.
    /// </summary>
    protected override void NotifyOwner()
    {
        this.text = this.content.ToString();
        SetEnabled(false);
        base.NotifyOwner();
    }
}
