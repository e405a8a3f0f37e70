using System.Text;

/// <summary>
/// Represents parser for x objects section.
/// </summary>
internal sealed class BalancedParenthesesScanner : PatternNode
{
    private string capturedText;
    private StringBuilder builder;
    private int depth;

    /// <summary>
    /// Initializes a new instance of the <see cref="BalancedParenthesesScanner" /> class.
    /// </summary>
    public BalancedParenthesesScanner(PatternNode parent, byte[] streamBuffer) : base(parent, streamBuffer)
    {
        this.SetOptional(true);

        // Text starting with AcDb ends the section, and no prefixes start it.
        this.EndSectionSignatures = new[] { Encoding.ASCII.GetBytes("AcDb") };

        this.prefixes = new byte[0][];

        this.builder = new StringBuilder();
    }

    /// <summary>
    /// Gets the section data.
    /// </summary>
    /// <returns>The data.</returns>
    public string GetCapturedText()
    {
        return this.capturedText;
    }

    /// <summary>
    /// Sets the section data.
    /// </summary>
    /// <param name="value">The data.</param>
    public void SetCapturedText(string value)
    {
        this.capturedText = value;
    }

    /// <summary>
    /// Called when [clear].
    /// </summary>
    public override void ResetState()
    {
        // Depth and buffer are reset with the text, so a reused scanner does not carry parentheses
        // or text from an earlier block.
        this.capturedText = null;
        this.depth = 0;
        this.builder = new StringBuilder();
        base.ResetState();
    }

    /// <summary>
    /// Returns the ending pattern if it was found.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="size">The size.</param>
    /// <returns>end pattern found flag.</returns>
    protected override byte[] FindPrefix(int index, out int size)
    {
        size = -1;
        var pattern = Encoding.ASCII.GetBytes("EndObj");
        if (ByteTextHelper.MatchesAt(this.streamBuffer, index, pattern))
        {
            // EndObj ends the block only outside parentheses, so EndObj inside (a EndObj) is kept
            // as text.
            if (this.depth == 0)
            {
                size = index;
                return pattern;
            }
        }

        return null;
    }

    /// <summary>
    /// Called when [do end section].
    /// </summary>
    /// <param name="index">The index.</param>
    protected override void AdvanceIndex(int index)
    {
        // Bytes 40 and 41 are the ASCII open and close parentheses; an unbalanced close leaves
        // the depth at zero, so EndObj still ends the block.
        if (this.streamBuffer[index] == 40)
        {
            this.depth++;
        }
        else if (this.streamBuffer[index] == 41 && this.depth > 0)
        {
            this.depth--;
        }

        // Each byte is added as one ASCII character, so bytes above 127 become question marks.
        this.builder.Append(Encoding.ASCII.GetString(new[] { this.streamBuffer[index] }));

        base.AdvanceIndex(index);
    }

    /// <summary>
    /// Called when [create entity].
    /// </summary>
    protected override void OnCreateEntity()
    {
        this.capturedText = this.builder.ToString();
        base.OnCreateEntity();
    }
}
