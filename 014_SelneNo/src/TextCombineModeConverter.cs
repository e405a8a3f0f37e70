/*
 * Converts TextCombineMode values to and from four fixed labels, matching input case-insensitively
 * by lowercasing it.
 */
using System;

using Aspose.Css.Model.Type;

internal sealed class TextCombineModeConverter : EnumConverterBase<TextCombineMode>
{
    public TextCombineModeConverter()
        : base()
    {
    }

    public override string ToString(TextCombineMode value)
    {
        // ToString(UseGlyphs) gives "useGlyphs", which TryParse accepts back, and "AUTO" parses to
        // Auto.
        switch (value)
        {
            case TextCombineMode.Auto:
                return "auto";
            case TextCombineMode.Compress:
                return "compress";
            case TextCombineMode.UseGlyphs:
                return "useGlyphs";
            case TextCombineMode.NoCompress:
                return "noCompress";
        }

        // Values outside the four named members throw.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string str, out TextCombineMode res)
    {
        // The input is lowercased before matching, so the labels "useGlyphs" and
        // "noCompress" are matched in their lowercase form.
        switch (str.ToLower())
        {
            case "auto":
                res = TextCombineMode.Auto; return true;
            case "compress":
                res = TextCombineMode.Compress; return true;
            case "useglyphs":
                res = TextCombineMode.UseGlyphs; return true;
            case "nocompress":
                res = TextCombineMode.NoCompress; return true;
        }

        // Unmatched text throws here, so TryParse only ever returns true; a null str throws
        // NullReferenceException from ToLower.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
