/// <summary>
/// Roman numeral numbering in lowercase or uppercase. The case flag picks the base format string
/// and the reported number style, and parsing goes through RomanNumeralParser.
/// </summary>
internal sealed class RomanNumeralFormat : NumberingFormatBase {
    private readonly bool lowercase;
    internal RomanNumeralFormat(bool lowercase) : base(lowercase ? StringTable.cgza(1246955272) : StringTable.cgza(1246955370)) {
        this.lowercase = lowercase;
    }
    protected override int ParseNumber(string text) {
        return RomanNumeralParser.buoe(text);
    }

    protected override ZenbeMex.NumberStyle GetNumberStyle(string text) {
        return !this.lowercase ? ZenbeMex.NumberStyle.UppercaseRoman : ZenbeMex.NumberStyle.LowercaseRoman;
    }
}
