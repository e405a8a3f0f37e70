/*
 * Formats the DateTime from bfey with the static cultureFormat provider, which starts as the
 * current culture.
 */
using System;
using System.Globalization;

internal sealed class DateTimeFormatter : FormattableBase<DateTime>
{
    internal static IFormatProvider cultureFormat = CultureInfo.CurrentCulture;

    public override string FormatValue()
    {
        return bfey().ToString(cultureFormat);
    }
}
