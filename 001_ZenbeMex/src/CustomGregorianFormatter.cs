/*
 * A Gregorian calendar formatter whose only output is a first-day marker. For a matching culture,
 * a single 'd' on day 1, followed in the format by a given text, gets extra text appended. No
 * token counts as numeric, and the other hooks throw if reached.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class CustomGregorianFormatter : CalendarFormatter
{
  public CustomGregorianFormatter()
    : base((Calendar) new GregorianCalendar())
  {
  }

  protected override void AppendFirstDayMarker(
    DateTime date,
    StringBuilder builder,
    char token,
    int count,
    CultureInfo culture,
    string format,
    int position)
  {
    // Only cultures whose LCID shares its low byte with 12 get the marker; all others return at
    // once.
    if (!ByteMask.SameLowByte(culture.LCID, 12))
      return;
    switch (token)
    {
      case 'd':
        switch (count)
        {
          case 1:
            if (date.Day != 1 || !TextUtilities.IsPrefixIgnoreCase(format.Substring(position), StringTable.cgza(1246828426)))
              break;
            builder.Append(StringTable.cgza(1247113311));
            break;
        }
        break;
    }
  }

  protected override bool IsNumericToken(char token, int count)
  {
    return false;
  }

  protected override string FormatToken(DateTime date, char token, int count)
  {
    throw new InvalidOperationException();
  }

  protected override CultureInfo Culture()
  {
    throw new InvalidOperationException();
  }
}
