/*
 * Collects the raw bytes of a bracketed section matched by the PatternNode machinery, while
 * tracking how deeply brackets are nested. AdvanceIndex appends each consumed byte to a builder
 * and adjusts the depth. FindPrefix accepts a prefix only at depth zero, and FinishMatch publishes
 * the builder text as the result. ResetState clears the result, builder and depth for the next
 * scan.
 */
using System;
using System.Linq;
using System.Text;

/// <summary>
/// Scans text enclosed in brackets.
/// </summary>
internal sealed class BracketedTextScanner : PatternNode
{
    /// <summary>
    /// Data string.
    /// </summary>
    private string result;
    /// <summary>
    /// String builder.
    /// </summary>
    private StringBuilder builder;
    /// <summary>
    /// Nesting depth of the brackets.
    /// </summary>
    private int depth;

    /// <summary>
    /// Create an object of class <see cref="BracketedTextScanner"/>.
    /// </summary>
    /// <param name="toFind">Finder for data.</param>
    /// <param name="dataBlock">Raw data.</param>
    public BracketedTextScanner(PatternNode toFind, byte[] dataBlock) : base(toFind, dataBlock)
    {
        // The node is optional, and its single prefix and single suffix are the ASCII bytes of two
        // resource strings.
        this.SetOptional(true);
        this.suffixes = new byte[][] { Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923276259)) };
        this.prefixes = new byte[][] { Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330056)) };
        this.builder = new StringBuilder();
    }

    public string GetResult()
    {
        return this.result;
    }

    public void SetResult(string value)
    {
        this.result = value;
    }

    public override void ResetState()
    {
        this.result = null;
        this.builder = new StringBuilder();
        this.depth = 0;
        base.ResetState();
    }

    /// <summary>
    /// A prefix match is reported only at depth zero, so an opening sequence inside a nested
    /// section does not start a new match. On failure num3 stays -1 and null is returned.
    /// </summary>
    protected override byte[] FindPrefix(int indx, out int num3)
    {
        num3 = -1;
        byte[] bytes = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330056));
        if (ByteTextHelper.MatchesAt(this.data, indx, bytes) && this.depth == 0)
        {
            num3 = indx;
            return bytes;
        }
        return null;
    }

    /// <summary>
    /// Byte 0x5b raises the depth and 0x5d lowers it, so the depth counts unclosed pairs. Every
    /// consumed byte, brackets included, is appended as one ASCII character before the base
    /// advances.
    /// </summary>
    protected override void AdvanceIndex(int indx)
    {
        if (this.data[indx] == 0x5b)
        {
            this.depth++;
        }
        else if (this.data[indx] == 0x5d)
        {
            this.depth--;
        }
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { this.data[indx] }));
        base.AdvanceIndex(indx);
    }

    /// <summary>
    /// The result is taken from the builder before the base finishes, so it holds every byte
    /// consumed since the last reset.
    /// </summary>
    protected override void FinishMatch()
    {
        this.result = this.builder.ToString();
        base.FinishMatch();
    }
}
