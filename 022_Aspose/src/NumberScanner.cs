/// <summary>
/// Collects the characters of a number one ASCII byte at a time and turns them into a double when
/// the base class calls Finish. It has no start or end tokens: it starts at any numeric character
/// and stops at the first non-numeric one, letting one decimal point through.
/// </summary>
internal sealed class NumberScanner : FilterNode {
    private double parsedValue;
    private System.Text.StringBuilder text;
    private bool allowDecimalPoint;
    private bool hasDecimalPoint;
    public NumberScanner(FilterNode parent, byte[] data) : base(parent, data) {
        StartTokens = new byte[0][];
        EndTokens = new byte[0][];
        text = new System.Text.StringBuilder();
    }
    public double GetParsedValue() {
        return parsedValue;
    }
    public void SetParsedValue(double value) {
        parsedValue = value;
    }
    public override void Reset() {
        // The value reads double.MinValue until Finish stores a parse result.
        parsedValue = double.MinValue;
        text = new System.Text.StringBuilder();
        allowDecimalPoint = true;
        hasDecimalPoint = false;
        base.Reset();
    }
    protected override bool TryAcceptEmpty(int index, out byte[] token, out int end) {
        end = -1;
        token = null;
        if (NumericText.IsNumericAt(Data, index)) {
            end = index;
            token = new byte[0];
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returning null continues the scan, while an empty array ends it with end at the previous
    /// index. So in 3.5.1 the second point ends the number after the 5.
    /// </summary>
    protected override byte[] MatchDecimalPoint(int index, out int end) {
        end = -1;
        if (!NumericText.IsNumericAt(Data, index)) {
            if (allowDecimalPoint && !hasDecimalPoint && Data[index] == 46) {
                hasDecimalPoint = true;
                return null;
            }
            end = index - 1;
            return new byte[0];
        }
        return null;
    }
    protected override void AppendChar(int index) {
        text.Append(System.Text.Encoding.ASCII.GetString(new byte[]{Data[index]}));
        base.AppendChar(index);
    }
    protected override void Finish() {
        parsedValue = NumericText.ParseDouble(text.ToString());
        base.Finish();
    }
}
