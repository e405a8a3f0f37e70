/*
 * Maps SwitchMode values to and from the strings "watermark" and "pdf"; other enum values throw
 * ArgumentException.
 */
using System;

internal sealed class AaglConverter : EnumConverterBase<SwitchMode>
{
    public override string Encode(SwitchMode value)
    {
        switch (value) {
            case SwitchMode.Watermark:
                return "watermark";
            case SwitchMode.Pdf:
                return "pdf";
            default:
                throw new ArgumentException("Property value is not valid");
        }
    }

    public override bool TryParse(string text, out SwitchMode value)
    {
        // Matching is case-insensitive via ToLower, so "PDF" parses; unknown text throws instead
        // of returning false, and null text fails at ToLower.
        switch (text.ToLower()) {
            case "watermark":
                value = SwitchMode.Watermark;
                return true;
            case "pdf":
                value = SwitchMode.Pdf;
                return true;
            default:
                throw new ArgumentException("Unsupported optimization option type");
        }
    }
}
