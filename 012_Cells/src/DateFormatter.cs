/*
 * Renders one date or time component (year, era, month, day, hour, minute or second) of a DateTime
 * into a StringBuilder, as the value-writing step of the DateTimeStringValue base. The constructor
 * fixes which component is written and whether the full form is wanted. AppendValue reads the
 * component from either the alternate Calendar or the DateTime itself, adjusts some 1899 values,
 * and writes the result with optional zero padding. Digits are mapped to a native shape when
 * LocaleProvider reports one.
 */
using System;
using System.Text;

internal sealed class DateFormatter : DateTimeStringValue
{
	private readonly DateFlags part;
	private readonly bool fullForm;
	/// <summary>
	/// Created only when the context's digit shape is above zero and the part is not a full-form
	/// year, because the full-year path writes through the digit mapper instead; otherwise null.
	/// </summary>
	private readonly NativeDigitFormatter digitFormatter;
	internal DateFormatter(DateTimeTokenWriter writer, string text, string pattern, DateFlags part, bool fullForm) : base(writer, text, pattern)
	{
		this.part = part;
		this.fullForm = fullForm;
		if (writer.GetFormatContext().GetDigitShape() > 0 && (part != DateFlags.Year || !fullForm))
		{
			this.digitFormatter = new NativeDigitFormatter(writer.GetFormatContext());
			return;
		}
		this.digitFormatter = null;
	}
	/// <summary>
	/// Same digit-formatter rule as above. The explicit context goes to the base, while the shape
	/// is still read from the writer's context.
	/// </summary>
	internal DateFormatter(DateTimeTokenWriter writer, FormatContext context, string text, string pattern, DateFlags part, bool fullForm) : base(writer, context, text, pattern)
	{
		this.part = part;
		this.fullForm = fullForm;
		if (writer.GetFormatContext().GetDigitShape() > 0 && (part != DateFlags.Year || !fullForm))
		{
			this.digitFormatter = new NativeDigitFormatter(writer.GetFormatContext());
			return;
		}
		this.digitFormatter = null;
	}
	/// <summary>
	/// Writer-free variant; the shape check and the digit formatter both use the given context.
	/// </summary>
	internal DateFormatter(FormatContext context, string text, string pattern, DateFlags part, bool fullForm) : base(context, text, pattern)
	{
		this.part = part;
		this.fullForm = fullForm;
		if (context.GetDigitShape() > 0 && (part != DateFlags.Year || !fullForm))
		{
			this.digitFormatter = new NativeDigitFormatter(context);
			return;
		}
		this.digitFormatter = null;
	}
	/// <summary>
	/// The local flag starts as fullForm and controls two-digit padding, and the short-year case
	/// forces it on. The era cases append directly and return, so they skip padding and digit
	/// mapping.
	/// </summary>
	protected override void AppendValue(RenderContext3 context, DateTime value, double number, StringBuilder builder)
	{
		bool flag = this.fullForm;
		DateFlags dateFlags = this.part;
		int i;
		switch (dateFlags)
		{
		case DateFlags.Year:
			if (LocaleProvider.IsAlternateCalendar())
			{
				i = Calendar.GetYear(value);
			}
			else
			{
				i = value.Year;
				// On the Gregorian path, 1899 values are adjusted separately for year, month and
				// day. For example, 31 December 1899 prints as 1900, 1, 0, and 15 December 1899
				// prints as 1900, 1, 15.
				if (i == 1899)
				{
					i = 1900;
				}
			}
			if (this.fullForm)
			{
				if (LocaleProvider.GetDigitShape() > 0)
				{
					builder.Append(LocaleProvider.GetDigitMapper().Translate(i.ToString()));
					return;
				}
				builder.Append(i);
				return;
			}
			else
			{
				// A short year keeps only the last two digits and is always padded, so 2005 gives
				// 5 and prints as 05.
				i %= 100;
				flag = true;
				break;
			}
		case DateFlags.EraName:
			builder.Append(Calendar.GetEraName(value));
			return;
		case DateFlags.EraYear:
			builder.Append(Calendar.GetEraYear(value));
			return;
		case DateFlags.Month:
			if (LocaleProvider.IsAlternateCalendar())
			{
				i = Calendar.GetMonth(value);
			}
			else
			{
				i = value.Month;
				if (i == 12 && value.Year == 1899)
				{
					i = 1;
				}
			}
			break;
		case DateFlags.Day:
			if (LocaleProvider.IsAlternateCalendar())
			{
				i = Calendar.GetDay(value);
			}
			else
			{
				i = value.Day;
				if (i == 31 && value.Year == 1899)
				{
					i = 0;
				}
			}
			break;
		case DateFlags.Hour:
			if (LocaleProvider.IsAlternateCalendar())
			{
				i = Calendar.GetHour(value);
			}
			else
			{
				i = value.Hour;
				// On a twelve-hour clock, hours 13–23 become 1–11, 0 becomes 12, and 12 stays 12.
				if (this.HasFlag(DateFlags.TwelveHour))
				{
					if (i > 12)
					{
						i -= 12;
					}
					else if (i == 0)
					{
						i = 12;
					}
				}
			}
			break;
		case DateFlags.Minute:
			i = (LocaleProvider.IsAlternateCalendar() ? Calendar.GetMinute(value) : value.Minute);
			break;
		case DateFlags.Second:
			i = (LocaleProvider.IsAlternateCalendar() ? Calendar.GetSecond(value) : value.Second);
			break;
		default:
			i = 0;
			break;
		}
		if (LocaleProvider.GetDigitShape() > 0)
		{
			// Zero is written as the mapped '0' character, doubled when padding is on, rather than
			// going through digitFormatter.
			if (i == 0)
			{
				char c = LocaleProvider.GetDigitMapper().Translate('0');
				builder.Append(c);
				if (flag)
				{
					builder.Append(c);
					return;
				}
			}
			else
			{
				// Values below 10 get one mapped leading zero before digitFormatter writes the
				// number, so a padded 7 becomes the mapped form of 07.
				if (flag && i < 10)
				{
					char c2 = LocaleProvider.GetDigitMapper().Translate('0');
					builder.Append(c2);
				}
				this.digitFormatter.Append((long)i, builder);
			}
			return;
		}
		// On the plain path, single digits are padded with '0'; for example, minute 4 with padding
		// prints 04.
		if (flag && i < 10)
		{
			builder.Append('0');
		}
		builder.Append(i);
	}
}
