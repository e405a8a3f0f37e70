/*
 * Picks a field's calendar type. Lunar fields go to one of two helpers, chosen by the
 * field-options culture source; otherwise the Saka Era flag, then the Um Al-Qura flag, are checked
 * in that order, defaulting to Gregorian.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;

internal static class FieldCalendarTypeResolver
{
	internal static CalendarType GetCalendarType<T>(T field) where T : Field, XUh
	{
		if (field.UseLunarCalendar)
		{
			switch (field.o().FieldOptions.FieldUpdateCultureSource)
			{
			case FieldUpdateCultureSource.CurrentThread:
				return GetCalendarTypeFromCurrentThread(field);
			case FieldUpdateCultureSource.FieldCode:
				return GetCalendarTypeFromFieldCode(field);
			default:
				// Culture-source values other than the two handled throw.
				throw new ArgumentOutOfRangeException();
			}
		}
		if (field.UseSakaEraCalendar)
		{
			return CalendarType.SakaEra;
		}
		if (field.UseUmAlQuraCalendar)
		{
			return CalendarType.UmAlQura;
		}
		return CalendarType.Gregorian;
	}

	private static CalendarType GetCalendarTypeFromFieldCode(Field field)
	{
		int localeId = field.n3().U3();
		int bidiLocaleId = field.n3().F3();
		// Gregorian unless n3().s() holds or OJ.d(localeId, 9) holds; only then are the
		// bidiLocaleId checks reached.
		if (!field.n3().s() && !OJ.d(localeId, 9))
		{
			return CalendarType.Gregorian;
		}
		if (OJ.d(bidiLocaleId, 1))
		{
			return CalendarType.Hijri;
		}
		if (OJ.d(bidiLocaleId, 13))
		{
			return CalendarType.Hebrew;
		}
		return CalendarType.Gregorian;
	}

	private static CalendarType GetCalendarTypeFromCurrentThread(Field field)
	{
		int localeId = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
		int bidiLocaleId = field.n3().F3();
		// Thread-culture tests come first, so matches on 1 or 13 win; bidiLocaleId is consulted
		// only when OJ.d(localeId, 9) holds.
		if (OJ.d(localeId, 1))
		{
			return CalendarType.Hijri;
		}
		if (OJ.d(localeId, 13))
		{
			return CalendarType.Hebrew;
		}
		if (!OJ.d(localeId, 9))
		{
			return CalendarType.Gregorian;
		}
		if (OJ.d(bidiLocaleId, 1))
		{
			return CalendarType.Hijri;
		}
		if (OJ.d(bidiLocaleId, 13))
		{
			return CalendarType.Hebrew;
		}
		return CalendarType.Gregorian;
	}
}
