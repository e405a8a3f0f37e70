/// <summary>
/// Parses date-time text in several layouts, keeps the parsed DateTime and the layout it matched,
/// and writes the value back with that layout in GetDescriptor. The string constructor first tries
/// a fixed list of exact formats with the invariant culture, then a general round-trip parse
/// recorded as "o", and last a date and time split at 'T' with the time read as a TimeSpan. A
/// DateTime passed in directly is formatted as "yyyy-MM-ddTHH:mm:ssK".
/// </summary>
internal sealed class FlexibleDateTime : BooleanValueBase
{
    private readonly string format;

    private System.DateTime value;

    /// <summary>
    /// Tried in order, most detailed first, so the first exact match decides the stored format;
    /// text with only a year and month fails the longer layouts, matches "yyyy-MM" and is written
    /// back in that same shape.
    /// </summary>
    private readonly string[] formats = new string[9]
    {
        "yyyy-MM-ddTHH:mm:ss.FFFK",
        "yyyy-MM-ddTHH:mm:ss.FFF",
        "yyyy-MM-ddTHH:mm:ssK",
        "yyyy-MM-ddTHH:mm:ss",
        "yyyy-MM-ddTHH:mm",
        "yyyy-MM-dd",
        "yyyy-MM",
        "yyyy",
        "HH:mm:ss.FFF"
    };

    public FlexibleDateTime(System.DateTime dateTime)
    {
        SetDateTime(dateTime);
        format = "yyyy-MM-ddTHH:mm:ssK";
    }

    public FlexibleDateTime(string source)
    {
        // Null and empty input are both rejected with ArgumentNullException before any parsing.
        if (string.IsNullOrEmpty(source))
        {
            throw new System.ArgumentNullException("dateTimeStepPBscDXzMyNDqjkgPfmicYfjAp");
        }

        bool parsed = false;
        System.DateTime result;
        if (TryParseDateTime(source, out result, out format))
        {
            SetDateTime(result);
            parsed = true;
        }
        else if (source.Contains("T"))
        {
            string[] parts = source.Split('T');
            if (parts.Length == 2 && TryParseDateTime(parts[0], out var datePart, out var datePartFormat))
            {
                if (parts[1].Contains("-"))
                {
                    format = "yyyy-MM";
                    string[] timeParts = parts[1].Split('-');
                    if (timeParts.Length == 2)
                    {
                        try
                        {
                            System.TimeSpan.Parse(timeParts[1]);
                        }
                        catch (System.Exception)
                        {
                            parsed = false;
                        }
                    }
                }
                else
                {
                    // On success format keeps the null left by the failed first attempt, so
                    // GetDescriptor falls back to DateTime.ToString().
                    try
                    {
                        System.TimeSpan timeSpan = System.TimeSpan.Parse(parts[1]);
                        SetDateTime(datePart.Add(timeSpan));
                        parsed = true;
                    }
                    catch (System.Exception)
                    {
                        parsed = false;
                    }
                }
            }
        }

        // Every path that left parsed false, including a TimeSpan that failed to parse, ends here
        // with ArgumentException.
        if (!parsed)
        {
            throw new System.ArgumentException(string.Format("Unable to parse {0} into valid DateTime. Check Epilog format string specification", source), "source");
        }
    }

    public System.DateTime GetDateTime()
    {
        return this.value;
    }

    public void SetDateTime(System.DateTime dateTime)
    {
        this.value = dateTime;
    }

    public string GetFormat()
    {
        return this.format;
    }

    /// <summary>
    /// Without a matched format the default ToString() is used, which follows the current culture.
    /// </summary>
    public override string GetDescriptor()
    {
        if (format != null)
        {
            return GetDateTime().ToString(format);
        }

        return GetDateTime().ToString();
    }

    /// <summary>
    /// Exact formats use DateTimeStyles.None and stop at the first match; only if all fail does
    /// DateTime.Parse with RoundtripKind run, and any exception becomes false with a null format
    /// and DateTime.MinValue.
    /// </summary>
    private bool TryParseDateTime(string text, out System.DateTime result, out string matchedFormat)
    {
        System.DateTime parsedValue;
        foreach (string candidate in formats)
        {
            if (System.DateTime.TryParseExact(text, candidate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsedValue))
            {
                matchedFormat = candidate;
                result = parsedValue;
                return true;
            }
        }

        System.DateTime roundTrip;
        try
        {
            roundTrip = System.DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
        }
        catch (System.Exception)
        {
            matchedFormat = null;
            result = System.DateTime.MinValue;
            return false;
        }

        // Stored as "o" so GetDescriptor writes the round-trip form, fractional seconds and kind
        // included.
        matchedFormat = "o";
        result = roundTrip;
        return true;
    }
}
