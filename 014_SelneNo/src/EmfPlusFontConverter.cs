/// <summary>
/// Converts an EMF+ font record into a FontSpec from the default registry. The family name is
/// trimmed, and the size is made positive and scaled when it is given in points. Each of the four
/// style flags adds its matching System.Drawing style.
/// </summary>
internal static class EmfPlusFontConverter
{
    public static FontSpec ConvertFont(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusFont font)
    {
        string familyName = font.FamilyName.Trim();
        System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
        // Point sizes are multiplied by 1.3, e.g. 12 pt becomes 15.6. Other units keep the
        // absolute em size, so a negative size loses its sign.
        float emSize = font.SizeUnit ==
                       SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypePoint
                           ? System.Math.Abs(font.EmSize) * 1.3f
                           : System.Math.Abs(font.EmSize);
        // Each flag is tested on its own, so Bold plus Italic yields Bold | Italic.
        if ((font.FontStyleFlags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleBold) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleBold)
        {
            fontStyle |= System.Drawing.FontStyle.Bold;
        }

        if ((font.FontStyleFlags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleItalic) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleItalic)
        {
            fontStyle |= System.Drawing.FontStyle.Italic;
        }

        if ((font.FontStyleFlags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleStrikeout) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleStrikeout)
        {
            fontStyle |= System.Drawing.FontStyle.Strikeout;
        }

        if ((font.FontStyleFlags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleUnderline) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusFontStyleFlags.FontStyleUnderline)
        {
            fontStyle |= System.Drawing.FontStyle.Underline;
        }

        return FontRegistry2.GetDefaultInstance().CreateFont(familyName, emSize, fontStyle);
    }
}
