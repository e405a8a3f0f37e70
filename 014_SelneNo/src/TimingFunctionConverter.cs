/*
 * Converts TimingFunction values to and from strings looked up in StringTable. Both directions use
 * the same table key for each member, so text produced by ToString parses back, as long as the
 * table text is lowercase.
 */
using System;

using Aspose.Css.Model.Type;

internal sealed class TimingFunctionConverter : EnumConverterBase<TimingFunction>
{
    public TimingFunctionConverter()
        : base()
    {
    }

    public override string ToString(TimingFunction value)
    {
        switch (value)
        {
            case TimingFunction.Linear:
                return StringTable.GetString(1522938561);
            case TimingFunction.Ease:
                return StringTable.GetString(1522938548);
            case TimingFunction.EaseIn:
                return StringTable.GetString(1522938553);
            case TimingFunction.EaseOut:
                return StringTable.GetString(1522938543);
            case TimingFunction.EaseInOut:
                return StringTable.GetString(1522938524);
            case TimingFunction.CubicBezier:
                return StringTable.GetString(1522938510);
            default:
                // Any value outside the six listed members throws instead of returning text.
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out TimingFunction result)
    {
        // The input is lowercased with the current culture before comparison, so a match is
        // case-insensitive only against lowercase table strings; null text throws
        // NullReferenceException.
        string lowered = text.ToLower();

        if (lowered == StringTable.GetString(1522938561))
        {
            result = TimingFunction.Linear;
            return true;
        }
        if (lowered == StringTable.GetString(1522938548))
        {
            result = TimingFunction.Ease;
            return true;
        }
        if (lowered == StringTable.GetString(1522938553))
        {
            result = TimingFunction.EaseIn;
            return true;
        }
        if (lowered == StringTable.GetString(1522938543))
        {
            result = TimingFunction.EaseOut;
            return true;
        }
        if (lowered == StringTable.GetString(1522938524))
        {
            result = TimingFunction.EaseInOut;
            return true;
        }
        if (lowered == StringTable.GetString(1522938510))
        {
            result = TimingFunction.CubicBezier;
            return true;
        }
        // No match throws ArgumentException, so this method never returns false.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
