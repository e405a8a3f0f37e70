using System.Text;

/// <summary>
/// This class represents a segment that has a decimal value.
/// </summary>
internal sealed class ParsedNumberRecord : PatternNode
{
    /// <summary>
    /// Value of this segment.
    /// </summary>
    private double value;
    private StringBuilder buffer;

    /// <summary>
    /// Starts with empty prefix and suffix tables and an empty character buffer.
    /// </summary>
    public ParsedNumberRecord(PatternNode owner, byte[] associatedData) :
        base(owner, associatedData)
    {
        this.dkep = new byte[][] { };
        this.prefixes = new byte[][] { };
        buffer = new StringBuilder();
    }

    /// <summary>
    /// Gets value of this segment.
    /// </summary>
    public double GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// Sets value of this segment.
    /// </summary>
    public void SetValue(double value)
    {
        this.value = value;
    }

    /// <summary>
    /// Resets the parsed value and the collected characters.
    /// </summary>
    public override void ResetState()
    {
        // double.MinValue marks that no number has been parsed since the reset.
        value = double.MinValue;
        // A new buffer is needed so characters from an earlier match do not join the next number.
        buffer = new StringBuilder();
        base.ResetState();
    }

    /// <summary>
    /// Matches the end of the content when a digit stands at the given position.
    /// </summary>
    /// <param name="prevDelimiter">Position to check.</param>
    /// <param name="data">Empty array if success; null otherwise.</param>
    /// <param name="endPos">The checked position if success; -1 otherwise.</param>
    /// <returns>True if success, false otherwise.</returns>
    protected override bool TryMatchSuffix(int prevDelimiter, out byte[] data, out int endPos)
    {
        endPos = -1;
        data = null;

        // The end is accepted only when the byte at prevDelimiter is a digit; endPos is then that
        // position and data an empty array.
        if (AsciiNumberParser.IsDigitAt(this.dker, prevDelimiter))
        {
            endPos = prevDelimiter;
            data = new byte[] { };
            return true;
        }

        return false;
    }

    /// <summary>
    /// Processing start of content.
    /// </summary>
    /// <returns>Empty array if the content does not start with a digit, null otherwise.</returns>
    protected override byte[] FindPrefix(int startOfContent, out int prevDelimiter)
    {
        prevDelimiter = -1;
        // When the content does not start with a digit, prevDelimiter becomes the position just
        // before it and an empty array is returned; otherwise null is returned and prevDelimiter
        // stays -1.
        if (!AsciiNumberParser.IsDigitAt(this.dker, startOfContent))
        {
            prevDelimiter = startOfContent - 1;
            return new byte[] { };
        }
        return null;
    }

    /// <summary>
    /// Collects the next content byte.
    /// </summary>
    protected override void AdvanceIndex(int ndx)
    {
        // Each byte is decoded as ASCII on its own, so the buffer keeps the exact characters that
        // ParseDouble reads later.
        buffer.Append(Encoding.ASCII.GetString(new byte[] { this.dker[ndx] }));
        base.AdvanceIndex(ndx);
    }

    /// <summary>
    /// Processing of end of parsing of contents.
    /// </summary>
    protected override void __ndc087bcf03aa5dd87caee977()
    {
        // The value is taken from the collected characters only when parsing of the content ends,
        // before the base step runs.
        value = AsciiNumberParser.ParseDouble(buffer.ToString());
        base.__ndc087bcf03aa5dd87caee977();
    }
}
