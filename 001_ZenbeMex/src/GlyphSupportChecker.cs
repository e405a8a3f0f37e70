/*
 * Answers whether a base font can show a character code, and finds the glyph name for one.
 * IsSupported caches results for codes below 65536 in an sbyte table, where 0 means unchecked, 1
 * supported and -1 not; higher codes go to CheckSupported every time. A single font name turns on
 * symbol-font mode, which changes how the no-break space 160 is handled in both methods.
 */
using System.Drawing;
using System.Drawing.Text;

internal sealed class GlyphSupportChecker
{
    internal GlyphSupportChecker(IFontResolver fontInfoCollection, string baseFontName)
    {
        baseFont = fontInfoCollection.aksj(baseFontName, FontStyle.Regular);
        isSymbolFont = baseFontName == "Segoe UI Symbol";
    }

    internal bool IsSupported(int charCode)
    {
        if (charCode < supportCache.Length)
        {
            sbyte value = supportCache[charCode];
            if (value == 0)
            {
                value = CheckSupported(charCode) ? (sbyte)1 : (sbyte)-1;
                supportCache[charCode] = value;
            }
            return value > 0;
        }
        else
        {
            return CheckSupported(charCode);
        }
    }

    internal string GetGlyphName(int charCode, IFontResolver fontInfoCollection)
    {
        if (isSymbolFont && charCode == 160) // Special case for NBSP in symbol font
        {
            return "\x00a0";
        }
        TextRunProperties fontInfo = fontInfoCollection.aksj(baseFont, charCode, false);
        return fontInfo?.GetTitle();
    }

    private static bool IsControlChar(int charCode)
    {
        return (charCode >= 0x0000 && charCode <= 0x001F)      // C0 controls
            || (charCode >= 0x0080 && charCode <= 0x009F);     // C1 controls
    }

    private bool CheckSupported(int charCode)
    {
        if (isSymbolFont && charCode == 160) // Special case for NBSP in symbol font
            return false;

        if (charCode == 0x2002 || charCode == 0x2003) // Treat en/em spaces as normal spaces.
            charCode = 0x0020;

        // Control characters and a null base font count as supported. The null check also keeps
        // IsInSymbolPlane from being reached with no font.
        return IsControlChar(charCode) || baseFont == null || baseFont.GetGlyphs().agva(charCode, false) || IsInSymbolPlane(charCode);
    }

    private bool IsInSymbolPlane(int charCode)
    {
        if (!baseFont.GetSelected())
            return false;

        // Check char range in symbol font.
        if (charCode < 0x0020 || charCode > 0x00FF)
            return false;

        // Codes 0x20 to 0xFF are looked up shifted into the 0xF000 range, so 0x41 checks 0xF041.
        return baseFont.GetGlyphs().agva(0xF000 + charCode, false); // Create unicode character in Symbol Unicode plane.
    }

    private readonly TextRunProperties baseFont;
    private readonly sbyte[] supportCache = new sbyte[65536];
    private readonly bool isSymbolFont;
}
