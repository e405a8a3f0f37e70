/// <summary>
/// Holds the character code, font name and font size read from a symbol field. FromField parses the
/// field's text values and stores the code or size only when parsing succeeds, so an unparsable
/// value leaves that member at zero. The private setters mean an instance does not change after
/// FromField returns it.
/// </summary>
internal sealed class FieldFontInfo {
    private int characterCode;

    private string fontName;

    private double fontSize;

    internal FieldFontInfo() {
        this.SetFontName(string.Empty);
    }

    internal static FieldFontInfo FromField(FieldBoundary d) {
        ZenbeMex.Fields.FieldSymbol fieldSymbol = (ZenbeMex.Fields.FieldSymbol)d.GetField();
        FieldFontInfo result = new FieldFontInfo();
        int num = FormatHelper.ParseIntOrMin(fieldSymbol.CharacterCode);
        // int.MinValue marks a failed parse, so characterCode then keeps its default of 0.
        if (num != int.MinValue)
            result.SetCharacterCode(num);
        result.SetFontName(fieldSymbol.FontName);
        double num2 = FormatHelper.ParseDoubleFlexible(fieldSymbol.FontSize);
        // NaN marks a failed parse, so fontSize then keeps its default of 0.0.
        if (!double.IsNaN(num2))
            result.SetFontSize(num2);
        return result;
    }

    internal int GetCharacterCode() {
        return this.characterCode;
    }

    private void SetCharacterCode(int d) {
        this.characterCode = d;
    }

    internal char GetCharacter() {
        // In an unchecked context the cast keeps only the low 16 bits, so 0x10041 yields 'A'
        // (0x41).
        return (char)this.GetCharacterCode();
    }

    internal string GetFontName() {
        return this.fontName;
    }

    private void SetFontName(string d) {
        this.fontName = d;
    }

    internal double GetFontSize() {
        return this.fontSize;
    }

    private void SetFontSize(double d) {
        this.fontSize = d;
    }
}
