/*
 * Formats dates against a fixed table of five eras, each with a start date and three names, listed
 * newest first. FindEra picks the first era whose start is on or before the date, and the era year
 * counts from 1 in that era's starting calendar year. Dates before the oldest start get empty
 * strings from the formatting paths, and GetEraYear throws for them. The overrides plug this into
 * DateFormatter, reading the inherited abqe date.
 */
using System;

internal sealed class EraDateFormatter : DateFormatter
{
	private sealed class EraEntry
	{
		private readonly DateTime start;

		private readonly string name;

		private readonly string abbreviation;

		private readonly string alternateName;

		internal EraEntry(DateTime start, string name, string abbreviation, string alternateName)
		{
			this.start = start;
			this.name = name;
			this.abbreviation = abbreviation;
			this.alternateName = alternateName;
		}

		internal DateTime GetStart()
		{
			return start;
		}

		internal string GetName()
		{
			return name;
		}

		internal string GetAbbreviation()
		{
			return abbreviation;
		}

		internal string GetAlternateName()
		{
			return alternateName;
		}
	}

	/// <summary>
	/// Must stay sorted newest start first: FindEra returns the first start not after the date, so
	/// an older era placed earlier would shadow the newer ones.
	/// </summary>
	private static readonly EraEntry[] Eras = new EraEntry[5]
	{
		new EraEntry(new DateTime(2019, 5, 1), StringTable.cgza(1246827565), StringTable.cgza(1246827546), StringTable.cgza(1247031704)),
		new EraEntry(new DateTime(1989, 1, 8), StringTable.cgza(1246827537), StringTable.cgza(1246827534), StringTable.cgza(1247024505)),
		new EraEntry(new DateTime(1926, 12, 25), StringTable.cgza(1246827525), StringTable.cgza(1246825458), StringTable.cgza(1247024425)),
		new EraEntry(new DateTime(1912, 7, 30), StringTable.cgza(1246825449), StringTable.cgza(1246825446), StringTable.cgza(1247024417)),
		new EraEntry(new DateTime(1868, 1, 1), StringTable.cgza(1246825437), StringTable.cgza(1246825418), StringTable.cgza(1247024465))
	};

	/// <summary>
	/// Start of the last, oldest entry; dates before it belong to no era. It is declared after Eras
	/// because static fields initialize in text order, and above it Eras would still be null.
	/// </summary>
	private static readonly DateTime FirstEraStart = Eras[Eras.Length - 1].GetStart();

	internal EraDateFormatter(DateTime date)
		: base(date)
	{
	}

	internal static string GetEraName(DateTime date)
	{
		EraEntry era = FindEra(date);
		if (era == null)
		{
			return string.Empty;
		}
		return era.GetName();
	}

	internal static string GetEraAbbreviation(DateTime date)
	{
		EraEntry era = FindEra(date);
		if (era == null)
		{
			return string.Empty;
		}
		return era.GetAbbreviation();
	}

	internal static string GetEraAlternateName(DateTime date)
	{
		EraEntry era = FindEra(date);
		if (era == null)
		{
			return string.Empty;
		}
		return era.GetAlternateName();
	}

	internal static string FormatEraYear(int count, DateTime date, string format, int position)
	{
		if (FirstEraStart > date)
		{
			return string.Empty;
		}
		int year = GetEraYear(date);
		// When the era year is 1 and the rest of format from position contains a certain table
		// string, a fixed string replaces the number.
		if (year == 1 && format.Substring(position).Contains(StringTable.cgza(1246825409)))
		{
			return StringTable.cgza(1246825400);
		}
		// With count above 1, years 1 to 9 go through a format string, while year 10 and up print
		// as plain digits.
		if (count > 1 && year < 10)
		{
			return string.Format(StringTable.cgza(1246825399), year);
		}
		return year.ToString();
	}

	protected override string FormatPartial(int count, string format, int position)
	{
		return FormatEraYear(count, abqe, format, position);
	}

	protected override string FormatByCount(int count)
	{
		// Counts of 0 or 1 format the era year through snf.dzse; larger counts fall back to the
		// base behavior.
		if (count <= 1)
		{
			if (FirstEraStart > abqe)
			{
				return string.Empty;
			}
			return snf.dzse(GetEraYear(abqe));
		}
		return base.FormatByCount(count);
	}

	protected override string FormatEra()
	{
		// Both era overrides return the weekday name of the date through GetDayName.
		return GetDayName(abqe);
	}

	protected override string FormatEraShort()
	{
		return GetDayName(abqe);
	}

	protected override string FormatSegment(int count)
	{
		// Only a count of 3 is redirected to FormatEra; other counts use the base behavior.
		if (3 != count)
		{
			return base.FormatSegment(count);
		}
		return FormatEra();
	}

	protected override string GetAmPmMarker()
	{
		// Hours 12 to 23 select the first string, 0 to 11 the second.
		if (abqe.Hour >= 12)
		{
			return StringTable.cgza(1246825388);
		}
		return StringTable.cgza(1246825369);
	}

	protected override int GetMaxDigits()
	{
		return 2;
	}

	private static EraEntry FindEra(DateTime date)
	{
		EraEntry[] array = Eras;
		foreach (EraEntry era in array)
		{
			if (date >= era.GetStart())
			{
				return era;
			}
		}
		return null;
	}

	private static int GetEraYear(DateTime date)
	{
		EraEntry era = FindEra(date);
		if (era != null)
		{
			// Years count by calendar year from the era start: with a 2019 start, 2019-12-31 gives
			// 1 and 2020-01-01 gives 2020 - 2019 + 1 = 2.
			return date.Year - era.GetStart().Year + 1;
		}
		// Reached only for dates before the oldest start; FormatEraYear and FormatByCount check
		// FirstEraStart before calling.
		throw new ArgumentOutOfRangeException(StringTable.cgza(1246825366), date, StringTable.cgza(1246825347));
	}

	private static string GetDayName(DateTime date)
	{
		switch (date.DayOfWeek)
		{
		case DayOfWeek.Sunday:
			return StringTable.cgza(1247271623);
		case DayOfWeek.Monday:
			return StringTable.cgza(1246825301);
		case DayOfWeek.Tuesday:
			return StringTable.cgza(1246825292);
		case DayOfWeek.Wednesday:
			return StringTable.cgza(1246825275);
		case DayOfWeek.Thursday:
			return StringTable.cgza(1246825266);
		case DayOfWeek.Friday:
			return StringTable.cgza(1246825257);
		case DayOfWeek.Saturday:
			return StringTable.cgza(1246825248);
		// Covers DayOfWeek values outside the seven named days.
		default:
			return string.Empty;
		}
	}
}
