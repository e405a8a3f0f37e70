/*
 * Stores one date for the assembly, either parsed from text with an invariant-culture exact format
 * or built from year, month and day. Invalid input yields a fixed fallback value instead of an
 * exception.
 */
using System;

/// <summary>
/// Holds a date attached to the assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class AssemblyDateAttribute : Attribute
{
    private DateTime date;

    public AssemblyDateAttribute(string text)
    {
        // The parse result is ignored. When the text does not match, parsed holds
        // default(DateTime), which is DateTime.MinValue, and that value is stored.
        DateTime.TryParseExact(text, ResourceStrings.azv(844100515), System.Globalization.DateTimeFormatInfo.InvariantInfo,
            System.Globalization.DateTimeStyles.None, out DateTime parsed);
        SetDate(parsed);
    }

    public AssemblyDateAttribute(int year, int month, int day)
    {
        // Out-of-range parts such as month 13 make the DateTime constructor throw
        // ArgumentOutOfRangeException, which derives from ArgumentException, so DateTime.MaxValue
        // is stored instead.
        try
        {
            DateTime value = new DateTime(year, month, day);
            SetDate(value);
        }
        catch (ArgumentException)
        {
            DateTime fallback = DateTime.MaxValue;
            SetDate(fallback);
        }
    }

    public DateTime GetDate()
    {
        return date;
    }

    private void SetDate(DateTime value)
    {
        date = value;
    }
}
