/*
 * Carries a field symbol's character code, font name and font size. FromFieldSymbol parses the
 * symbol's values and stores them through private setters. A parse that gives int.MinValue or NaN
 * is skipped, which leaves the code at 0 or the size at 0.0.
 */
using System;

using ZenbeMex.Fields;


/// <summary>
/// Represents the parameters for a field symbol.
/// </summary>
internal sealed class FieldFormatting {
    // Fields
    private int characterCode;
    private string fontName;
    private double fontSize;

    // Constructors
    internal FieldFormatting() {
        // Starts the name as an empty string rather than null for an instance built without a
        // symbol.
        this.SetFontName(string.Empty);
    }

    // Methods
    internal static FieldFormatting FromFieldSymbol(FieldRange range) {
        FieldSymbol field = (FieldSymbol)range.GetField();
        FieldFormatting formatting = new FieldFormatting();
        int code = NumberFormatter3.dxhc(field.CharacterCode);
        if (code != int.MinValue)
            formatting.SetCharacterCode(code);
        formatting.SetFontName(field.FontName);
        double size = NumberFormatter3.ParseDouble(field.FontSize);
        if (!Double.IsNaN(size))
            formatting.SetFontSize(size);
        return formatting;
    }

    // Properties
    internal int CharacterCode() {
        return this.characterCode;
    }
    private void SetCharacterCode(int i) {
        this.characterCode = i;
    }
    /// <summary>
    /// Under the default unchecked context, a code above 0xFFFF keeps only its low 16 bits, so
    /// 0x1F600 gives 0xF600.
    /// </summary>
    internal char Character() {
        return (char)this.CharacterCode();
    }
    internal string FontName() {
        return this.fontName;
    }
    private void SetFontName(string s) {
        this.fontName = s;
    }
    internal double FontSize() {
        return this.fontSize;
    }
    private void SetFontSize(double d) {
        this.fontSize = d;
    }
}
