/// <summary>
/// Exposes three read-only boolean flags, one for each named calendar system.
/// </summary>
internal interface ICalendarOptions
{
    bool UseLunarCalendar { get; }

    bool UseSakaEraCalendar { get; }

    bool UseUmAlQuraCalendar { get; }
}
