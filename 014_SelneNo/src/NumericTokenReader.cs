/*
 * Reads a decimal number from a byte input. TryMatchAt starts a match only on a digit. FindPattern
 * keeps the token open over digits and one decimal point and ends it at the first other byte.
 * AdvanceCounter appends each consumed byte to text, and NotifyOwner parses that text before
 * notifying the base node.
 */
using System.Text;

internal sealed class NumericTokenReader : BytePatternNode
{
    private double parsedValue;
    private StringBuilder text;
    private bool allowDecimalPoint;
    private bool hasDecimalPoint;

    public NumericTokenReader(BytePatternNode owner, byte[] data) : base(owner, data)
    {
        // No fixed byte patterns are registered; matching is done by the overrides below.
        secondaryPatterns = new byte[0][];
        primaryPatterns = new byte[0][];
        text = new StringBuilder();
    }

    public double GetParsedValue()
    {
        return parsedValue;
    }

    public void SetParsedValue(double value)
    {
        parsedValue = value;
    }

    public override void ResetState()
    {
        // double.MinValue marks that no number has been parsed since the reset.
        parsedValue = double.MinValue;
        text = new StringBuilder();
        allowDecimalPoint = true;
        hasDecimalPoint = false;
        base.ResetState();
    }

    protected override bool TryMatchAt(int index, out byte[] pattern, out int matchIndex)
    {
        matchIndex = -1;
        pattern = null;
        if (NumberParser.IsDigitAt(input, index))
        {
            matchIndex = index;
            pattern = new byte[0];
            return true;
        }

        return false;
    }

    protected override byte[] FindPattern(int index, out int endIndex)
    {
        endIndex = -1;
        if (!NumberParser.IsDigitAt(input, index))
        {
            // Only the first '.' is accepted; a second one ends the number like any other
            // non-digit.
            if (allowDecimalPoint && !hasDecimalPoint && input[index] == '.')
            {
                hasDecimalPoint = true;
                return null;
            }

            // The token ends on the byte before the current one, and an empty array with endIndex
            // set reports that end.
            endIndex = index - 1;
            return new byte[0];
        }

        return null;
    }

    protected override void AdvanceCounter(int index)
    {
        // Each byte is decoded as ASCII, so only plain digits and '.' reach the parser.
        text.Append(Encoding.ASCII.GetString(new byte[] { input[index] }));
        base.AdvanceCounter(index);
    }

    protected override void NotifyOwner()
    {
        parsedValue = NumberParser.ParseDouble(text.ToString());
        base.NotifyOwner();
    }
}
