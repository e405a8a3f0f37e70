/// <summary>
/// Formats dates under an era table ordered newest first, where each era has a start date and three
/// texts. Lookups take the first era starting on or before the date, so dates before the oldest era
/// give empty results. The overrides supply the era year, day name and half-day marker for the
/// wrapped date bih.
/// </summary>
internal sealed class Dka : XZ
{
    internal Dka(System.DateTime date) : base(date)
    {
    }

    private static readonly Dka.EraInfo[] eras = new Dka.EraInfo[]
    {
        new Dka.EraInfo(new System.DateTime(2019, 5, 1), iEb.i(-613157545), iEb.i(-613157568), iEb.i(-612983498)),
        new Dka.EraInfo(new System.DateTime(1989, 1, 8), iEb.i(-613157701), iEb.i(-613157708), iEb.i(-612983418)),
        new Dka.EraInfo(new System.DateTime(1926, 12, 25), iEb.i(-613157713), iEb.i(-613157736), iEb.i(-612983506)),
        new Dka.EraInfo(new System.DateTime(1912, 7, 30), iEb.i(-613157741), iEb.i(-613157748), iEb.i(-612983514)),
        new Dka.EraInfo(new System.DateTime(1868, 1, 1), iEb.i(-613157753), iEb.i(-613157648), iEb.i(-612983330))
    };

    /// <summary>
    /// Static initializers run in textual order, so eras must stay declared above this field for it
    /// to read the oldest entry.
    /// </summary>
    private static readonly System.DateTime earliestEraStart = Dka.eras[Dka.eras.Length - 1].GetStart();

    /// <summary>
    /// c, d and e return the first, second and third text of the date's era, or an empty string
    /// when no era covers the date.
    /// </summary>
    internal static string c(System.DateTime date)
    {
        Dka.EraInfo era = FindEra(date);
        if (era == null)
        {
            return string.Empty;
        }

        return era.GetFirstText();
    }

    internal static string d(System.DateTime date)
    {
        Dka.EraInfo era = FindEra(date);
        if (era == null)
        {
            return string.Empty;
        }

        return era.GetSecondText();
    }

    internal static string e(System.DateTime date)
    {
        Dka.EraInfo era = FindEra(date);
        if (era == null)
        {
            return string.Empty;
        }

        return era.GetThirdText();
    }

    /// <summary>
    /// Returns empty before the oldest era. Year 1 becomes a fixed text when the format from
    /// position onward contains a given marker. Otherwise a count above 1 pads years under 10
    /// through a format string, so year 5 with count 2 takes the padded form.
    /// </summary>
    internal static string g(int count, System.DateTime date, string format, int position)
    {
        if (Dka.earliestEraStart > date)
        {
            return string.Empty;
        }

        int eraYear = Dka.GetEraYear(date);
        if (eraYear == 1 && format.Substring(position).Contains(iEb.i(-613157653)))
        {
            return iEb.i(-613157662);
        }

        bool padded = count > 1 && eraYear < 10;
        if (!padded)
        {
            return eraYear.ToString();
        }

        return string.Format(iEb.i(-613157667), eraYear);
    }

    protected override string XZ1RIe(int count, string format, int position)
    {
        return g(count, this.bih, format, position);
    }

    /// <summary>
    /// Counts above 1 defer to the base. A single count renders the era year through Xs.h, or gives
    /// empty before the oldest era.
    /// </summary>
    protected override string XZ1RIf(int count)
    {
        string result;
        if (count > 1)
        {
            result = base.XZ1RIf(count);
        }
        else if (Dka.earliestEraStart <= this.bih)
        {
            int eraYear = Dka.GetEraYear(this.bih);
            result = Xs.h(eraYear);
        }
        else
        {
            result = string.Empty;
        }

        return result;
    }

    protected override string XZ1RIl()
    {
        return Dka.GetDayOfWeekName(this.bih);
    }

    protected override string XZ1RIm()
    {
        return Dka.GetDayOfWeekName(this.bih);
    }

    /// <summary>
    /// A count of exactly 3 gives the day name; other counts use the base.
    /// </summary>
    protected override string XZ1RIg(int count)
    {
        if (3 != count)
        {
            return base.XZ1RIg(count);
        }

        return this.XZ1RIl();
    }

    /// <summary>
    /// Hours 12 to 23 give one marker, and hours 0 to 11 give the other.
    /// </summary>
    protected override string XZ1RIn()
    {
        if (this.bih.Hour >= 12) // 12 = noon
        {
            return iEb.i(-613157674);
        }

        return iEb.i(-613157693);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int XZ1RIu()
    {
        return 2;
    }

    /// <summary>
    /// Relies on the newest-first order: the first era whose start is on or before the date is the
    /// one containing it.
    /// </summary>
    private static Dka.EraInfo FindEra(System.DateTime date)
    {
        foreach (Dka.EraInfo era in Dka.eras)
        {
            if (date >= era.GetStart())
            {
                return era;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts the start year as year 1, so a date two calendar years after its era's start year
    /// gives 3. Throws for dates before every era, so callers check earliestEraStart first.
    /// </summary>
    private static int GetEraYear(System.DateTime date)
    {
        Dka.EraInfo era = FindEra(date);
        if (era != null)
        {
            return date.Year - era.GetStart().Year + 1;
        }

        throw new System.ArgumentOutOfRangeException(iEb.i(-613157828), (object)date, iEb.i(-613157847));
    }

    /// <summary>
    /// Each weekday maps to a fixed text; any other value gives an empty string.
    /// </summary>
    private static string GetDayOfWeekName(System.DateTime date)
    {
        switch (date.DayOfWeek)
        {
            case System.DayOfWeek.Sunday:
                return iEb.i(-613108182);
            case System.DayOfWeek.Monday:
                return iEb.i(-613157761);
            case System.DayOfWeek.Tuesday:
                return iEb.i(-613157770);
            case System.DayOfWeek.Wednesday:
                return iEb.i(-613157791);
            case System.DayOfWeek.Thursday:
                return iEb.i(-613157800);
            case System.DayOfWeek.Friday:
                return iEb.i(-613157805);
            case System.DayOfWeek.Saturday:
                return iEb.i(-613157814);
            default:
                return string.Empty;
        }
    }

    private sealed class EraInfo
    {
        private readonly System.DateTime start;
        private readonly string firstText;
        private readonly string secondText;
        private readonly string thirdText;

        internal EraInfo(System.DateTime start, string firstText, string secondText, string thirdText)
        {
            this.start = start;
            this.firstText = firstText;
            this.secondText = secondText;
            this.thirdText = thirdText;
        }

        internal System.DateTime GetStart()
        {
            return this.start;
        }

        internal string GetFirstText()
        {
            return this.firstText;
        }

        internal string GetSecondText()
        {
            return this.secondText;
        }

        internal string GetThirdText()
        {
            return this.thirdText;
        }
    }
}
