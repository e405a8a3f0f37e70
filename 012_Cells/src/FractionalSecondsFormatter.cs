/*
 * Appends the fractional-seconds part of a DateTime: the current locale's decimal separator,
 * followed by the milliseconds cut to the requested number of digits and left-padded with zeros.
 */
using System;

internal sealed class FractionalSecondsFormatter : DateTimeStringValue
{
    private readonly int digits;

    internal FractionalSecondsFormatter(FormatContext formatContext, string name, string text, int digits)
        : base(formatContext, name, text)
    {
        this.digits = digits;
    }

    protected override void AppendValue(RenderContext3 context, DateTime dateTime, double value, System.Text.StringBuilder stringBuilder)
    {
        int milliseconds = dateTime.Millisecond;
        // Digits 1 and 2 drop trailing places by division and truncation, so 456 ms gives 4 or 45.
        // Any other count keeps the full millisecond value, so 7 ms with digits 3 is padded to
        // "007".
        if (digits == 1)
        {
            milliseconds = (int)((float)milliseconds / 100f);
        }
        else if (digits == 2)
        {
            milliseconds = (int)((float)milliseconds / 10f);
        }
        stringBuilder.Append(LocaleProvider.aqbd().brym().NumberFormat.NumberDecimalSeparator);

        string text = milliseconds.ToString();
        PadFormatter padFormatter = LocaleProvider.aqbi();
        if (padFormatter == null)
        {
            for (int i = text.Length; i < digits; i++)
            {
                stringBuilder.Append('0');
            }
            stringBuilder.Append(text);
            return;
        }
        // With a PadFormatter present, both the zero padding and the digit text pass through tni.
        if (text.Length < digits)
        {
            char ch = padFormatter.tni('0');
            for (int i = text.Length; i < digits; i++)
            {
                stringBuilder.Append(ch);
            }
        }
        stringBuilder.Append(padFormatter.tni(text));
    }
}
