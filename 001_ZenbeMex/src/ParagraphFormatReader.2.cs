/*
 * Copies named settings from a PropertyBag5 onto a ParagraphFormat, one key at a time. String
 * settings are applied only when StringHelper.IsValid accepts them, after conversion through a
 * CharMap helper. Numeric settings are applied when MathUtil.efpt rejects the value; a setting
 * that is not applied leaves the format's current value untouched.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ParagraphFormatReader
{
    /// <summary>
    /// Gets the ParagraphFormat properties of the paragraph and applies them to the corresponding Aspose ParagraphFormat object.
    /// </summary>
    internal static void ApplyParagraphProperties(PropertyBag5 paragraphFormatter, ZenbeMex.ParagraphFormat paragraphFormat)
    {
        string stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076426563));
        if (StringHelper.IsValid(stringValue))
        {
            paragraphFormat.fhgo(CharMap.arkk(stringValue));
        }
        stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076426586));
        ZenbeMex.Drawing.RelativeVerticalPosition relativeAlignment;
        // The && stops after the validity check, so CharMap.arkb only parses strings that passed
        // it. A failed parse leaves the position setting unchanged.
        if ((StringHelper.IsValid(stringValue)) && (CharMap.arkb(stringValue, out relativeAlignment)))
        {
            paragraphFormat.fhgo(relativeAlignment);
        }
        stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076426556));
        if (StringHelper.IsValid(stringValue))
        {
            paragraphFormat.fhgo(CharMap.arkl(stringValue));
        }
        stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076430056));
        if (StringHelper.IsValid(stringValue))
        {
            paragraphFormat.fhgo(CharMap.arkm(stringValue));
        }
        stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076430078));
        // The value is lowered with invariant culture before comparison, so any letter case
        // matches. A match sets the flag to true; no branch here sets it to false.
        if (stringValue.ToLowerInvariant() == StringTable2.Lookup(-2076315373))
        {
            paragraphFormat.fhgr(true);
        }
        // Two keys, this one and the one at 687, are read twice. When the numeric reading is
        // accepted it is applied directly. Otherwise the same key is read again as a string and
        // converted by a CharMap helper, so a keyword value can stand in for a number.
        double doubleValue = paragraphFormatter.fbdz(StringTable2.Lookup(-2076430036));
        if (!MathUtil.efpt(doubleValue))
        {
            paragraphFormat.fhgr(doubleValue);
        }
        else
        {
            stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076430036));
            if (StringHelper.IsValid(stringValue))
            {
                paragraphFormat.fhgo(CharMap.arko(stringValue));
            }
        }
        doubleValue = paragraphFormatter.fbdz(StringTable2.Lookup(-2076429994));
        if (!MathUtil.efpt(doubleValue))
        {
            paragraphFormat.fhgq(doubleValue);
        }
        else
        {
            stringValue = paragraphFormatter.fbeb(StringTable2.Lookup(-2076429994));
            if (StringHelper.IsValid(stringValue))
            {
                paragraphFormat.fhgo(CharMap.arkn(stringValue));
            }
        }
        // The last four numeric settings are clamped with Math.Max(0, value), so -3 becomes 0 and
        // 4.5 stays 4.5. They have no string fallback.
        doubleValue = paragraphFormatter.fbdz(StringTable2.Lookup(-2076429953));
        if (!MathUtil.efpt(doubleValue))
        {
            paragraphFormat.fhgo(Math.Max(0, doubleValue));
        }
        doubleValue = paragraphFormatter.fbdz(StringTable2.Lookup(-2076429983));
        if (!MathUtil.efpt(doubleValue))
        {
            paragraphFormat.fhgp(Math.Max(0, doubleValue));
        }
        doubleValue = paragraphFormatter.fbdz(StringTable2.Lookup(-2076429942));
        if (!MathUtil.efpt(doubleValue))
        {
            paragraphFormat.fhhc(Math.Max(0, doubleValue));
        }
        doubleValue = paragraphFormatter.fbdz(StringTable2.Lookup(-2076429909));
        if (!MathUtil.efpt(doubleValue))
        {
            paragraphFormat.fhhi(Math.Max(0, doubleValue));
        }
    }
}
