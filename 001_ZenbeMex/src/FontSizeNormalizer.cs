/*
 * Turns font-size results into concrete values. Attribute-kind ValueKind3 constants become point
 * sizes or ratios, style values become ratios, and numbers flagged by digu() are recomputed
 * against the render context into points. ResolveFontSize only touches results whose abbg() is 1.
 * NormalizeSize hands back its input instance for kinds it does not map, which lets the caller
 * skip building a new EvalResult.
 */
using System.Linq;
using ZenbeMex.Math;

internal sealed class FontSizeNormalizer : FilteredSelector
{
    internal FontSizeNormalizer()
        : base(StringTable2.Lookup(-2076936242), true, ValueKind3.cjhj,
        ArrayHelper3.ejlc(new IFlagChecker[]
        {
            ArrayHelper3.ejlc(new ValueKind3[]
            {
                ValueKind3.cjgk, ValueKind3.cjgl, ValueKind3.cjgm, ValueKind3.cjhj, ValueKind3.cjgp,
                ValueKind3.cjgo, ValueKind3.cjgn, ValueKind3.cjgq, ValueKind3.cjgz, ValueKind3.cjgy
            }),
            ArrayHelper3.ejku,
            ArrayHelper3.ejkv
        })
        )
    {
    }

    protected override EvalResult ResolveFontSize(EvalResult value, RenderContext owner)
    {
        if (value.abbg() == 1)
        {
            ValueKind3 size = value.abbo();
            ValueKind3 normalizedSize = NormalizeSize(size);
            // A different object means a constant was mapped; the same instance means nothing
            // changed.
            if (!ReferenceEquals(normalizedSize, size))
                value = new EvalResult(normalizedSize);

            CssNumber mathConstStyleValue = value.abbo() as CssNumber;
            if (mathConstStyleValue != null && mathConstStyleValue.digu())
            {
                double effectiveSize = FontSizeCalculator.bkhp(mathConstStyleValue, owner.aivk(), FontSizeCalculator.bkhq(owner.aivj()));
                // The computed size replaces the value only when MathUtil.efpg(effectiveSize,
                // double.MinValue) is false; otherwise the earlier value is kept.
                if (!MathUtil.efpg(effectiveSize, double.MinValue))
                    value = new EvalResult(new CssNumber(effectiveSize, LengthUnit.DT_NUMBER_PT));
            }
        }

        return value;
    }

    private static ValueKind3 NormalizeSize(ValueKind3 val)
    {
        ValueKind3 size = val;

        ElementKind constType = val.cjkm();
        switch (constType)
        {
            case ElementKind.CT_ATTVALUE:
                // Starts negative so that the two ratio constants, which never set it, skip the
                // point conversion below; unmatched constants leave size as the input.
                double defaultSize = -1;

                if (val.cjki(ValueKind3.cjgk))
                    defaultSize = 7.0;
                else if (val.cjki(ValueKind3.cjgl))
                    defaultSize = 7.5;
                else if (val.cjki(ValueKind3.cjgm))
                    defaultSize = 10.0;
                else if (val.cjki(ValueKind3.cjhj))
                    defaultSize = 12.0;
                else if (val.cjki(ValueKind3.cjgn))
                    defaultSize = 13.5;
                else if (val.cjki(ValueKind3.cjgo))
                    defaultSize = 18.0;
                else if (val.cjki(ValueKind3.cjgp))
                    defaultSize = 24.0;
                else if (val.cjki(ValueKind3.cjgq))
                    defaultSize = 36.0;
                else if (val.cjki(ValueKind3.cjgz))
                    size = new CssNumber(1.2, LengthUnit.DT_RATIO);
                else if (val.cjki(ValueKind3.cjgy))
                    size = new CssNumber(0.8333333333333334, LengthUnit.DT_RATIO);

                if (defaultSize > 0)
                    size = new CssNumber(defaultSize, LengthUnit.DT_NUMBER_PT);
                break;
            case ElementKind.CT_STYLEVALUE:
                // The stored number is divided by 100, so 150 becomes a ratio of 1.5; any value of
                // this kind that is not an AbsoluteUnit fails the cast with InvalidCastException.
                size = new CssNumber(((AbsoluteUnit)val).ayve() / 100.0, LengthUnit.DT_RATIO);
                break;
            case ElementKind.CT_IMPLICIT_DEFAULTVALUE:
                break;
            case ElementKind.CT_REFERENCE_STYLE:
                break;
            case ElementKind.CT_UNKNOWN:
                break;
        }

        return size;
    }
}
