/*
 * Parses a date/time number format into an ordered array of format objects and renders a DateTime
 * by joining their outputs. Parse walks the characters once. It turns special patterns (bracketed
 * elapsed units, eras, day names, AM/PM markers, fractional seconds, month initials) into
 * dedicated tokens, while runs of ordinary date letters are gathered as strings and later built
 * into Calendar objects. Literal text between tokens becomes a token prefix, a suffix or a
 * TemplateFormatter. Parse also records whether a date part is present and a rounding amount that
 * WriteDateTimeWithOffset adds before formatting.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class DateTimeFormatValue : DateTimeTokenWriter
{
	internal DateTimeFormatValue(FormatContext ctxt, string format) : base(ctxt)
	{
		if (format == null)
		{
			format = ctxt.GetDefaultFormat();
		}
		this.Parse(format);
	}

	/// <summary>
	/// Takes prebuilt format objects, so no parsing happens and roundingMilliseconds stays 0, which
	/// turns rounding off.
	/// </summary>
	internal DateTimeFormatValue(FormatContext ctxt, IValueFactory[] formatObjs, int calendarType) : base(ctxt)
	{
		this.flags = calendarType;
		this.formatObjects = formatObjs;
		this.hasElapsedPart = false;
		this.includesDate = true;
	}

	internal override MarkedText WriteDateTimeWithOffset(RenderContext3 ctxt, DateTime value, double serialNumber, bool targetChar)
	{
		// Rounding applies only to text output of formats with a date part. A value within
		// roundingMilliseconds of DateTime.MaxValue would overflow when shifted, so it is written
		// unrounded instead.
		if (targetChar && this.roundingMilliseconds != 0 && this.IncludesDate())
		{
			if (value.CompareTo(this.roundingLimit) > 0)
			{
				return this.WriteDateTimeValue(ctxt, value);
			}
			// Shifts the value by the rounding amount and recomputes the serial number so both
			// inputs stay consistent.
			value = value.AddMilliseconds((double)this.roundingMilliseconds);
			serialNumber = this.ToSerialNumber(value);
		}
		MarkedText result = base.WriteDateTimeWithOffset(ctxt, value, serialNumber, false);
		// A result the base writer already produced is used as is; otherwise each format object
		// contributes its text in order.
		if (result.GetKind() != FormatKind.None)
		{
			return result;
		}
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < this.formatObjects.Length; i++)
		{
			if (this.formatObjects[i].GetDefault() == FormatKind.Text)
			{
				// Literal pieces ignore the value, and their marks are moved to the offset at
				// which their text starts in the joined string.
				MarkedText literal = ((TemplateFormatter)this.formatObjects[i]).FormatValue(ctxt, TypeCode.Double, 0D);
				this.CopyMarks(result, literal, stringBuilder.Length);
				if (!literal.IsTextEmpty())
				{
					stringBuilder.Append(literal.GetChars());
				}
			}
			else
			{
				MarkedText part = ((DateTimeTokenWriter)this.formatObjects[i]).WriteDateTimeWithOffset(ctxt, value, serialNumber, false);
				if (!part.IsTextEmpty())
				{
					stringBuilder.Append(part.GetChars());
				}
			}
		}
		result.SetText(FormatKind.DateTime, stringBuilder.ToString());
		return result;
	}

	/// <summary>
	/// num is the read position and num2 the start of characters not yet copied into stringBuilder,
	/// which holds pending literal or date text. marked means the pending text contains ordinary
	/// date letters and will become a Calendar string. waitForColor means a '*' or '_' pair is
	/// pending, so the text must be flushed as a literal first. Rounding starts at 500 ms and can
	/// only be lowered by fractional seconds.
	/// </summary>
	private void Parse(string format)
	{
		this.hasElapsedPart = false;
		this.includesDate = false;
		this.roundingMilliseconds = 500;
		bool marked = false;
		bool waitForColor = false;
		bool hasEra = false;
		char[] array = format.ToCharArray();
		ArrayList arrayList = new ArrayList(3);
		StringBuilder stringBuilder = new StringBuilder(array.Length);
		// If token normalization produced text, parsing continues on that rewritten text.
		if (this.TryNormalizeTokens(array, 0, array.Length, stringBuilder) && stringBuilder.Length > 0)
		{
			array = StringHelpers.ToCharArray(stringBuilder);
			stringBuilder.Length = 0;
		}
		int num = 0;
		int length = array.Length;
		int num2 = 0;
		while (num < length)
		{
			char c = array[num];
			switch (c)
			{
			case '[':
			{
				if (num2 < num)
				{
					stringBuilder.Append(array, num2, num - num2);
				}
				int unit = -1;
				// Only [h, [m or [s in either case open an elapsed unit; other bracketed sections
				// are consumed by Context.ReadLiteral.
				if (num + 1 < length)
				{
					switch (array[num + 1])
					{
					case 'H':
					case 'h':
						unit = 0;
						break;
					case 'M':
					case 'm':
						unit = 1;
						break;
					case 'S':
					case 's':
						unit = 2;
						break;
					}
				}
				if (unit > -1)
				{
					this.hasElapsedPart = true;
					num += 2;
					int unitStart = num;
					while (num < length && array[num] != ']')
					{
						num++;
					}
					num++;
					// The width counts the unit letters: for [hh], unitStart points at the second
					// h, the scan stops at ']', and the step past it gives 4 - 2 = 2.
					this.AddToken(arrayList, stringBuilder, marked, waitForColor, new ElapsedHoursToken(this.Context, null, null, unit, num - unitStart));
					marked = false;
					waitForColor = false;
					num2 = num;
				}
				else
				{
					num = this.Context.ReadLiteral(array, num, length, stringBuilder, false);
					num2 = num;
				}
				break;
			}
			case 'y':
				// After an era token, y runs become era-relative year fields.
				if (hasEra)
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					num++;
					while (num < length && array[num] == 'y')
					{
						num++;
					}
					this.AddToken(arrayList, stringBuilder, marked, waitForColor, new JapaneseEraYearField(this.Context, null, null, true, false));
					marked = false;
					waitForColor = false;
					num2 = num;
				}
				else
				{
					short localeId = this.Context.GetLocaleId();
					// A locale id of 0 falls back to the culture's LCID. Ids 17 and 1041 turn y
					// runs into year fields whose long form needs three or more letters.
					if (localeId == 0)
					{
						localeId = (short)this.Context.GetLocale().GetCulture().LCID;
					}
					if (localeId == 17 || localeId == 1041)
					{
						if (num2 < num)
						{
							stringBuilder.Append(array, num2, num - num2);
						}
						int yearDigits = 1;
						num++;
						while (num < length && array[num] == 'y')
						{
							yearDigits++;
							num++;
						}
						this.AddToken(arrayList, stringBuilder, marked, waitForColor, new JapaneseEraYearField(this.Context, null, null, yearDigits > 2, true));
						marked = false;
						waitForColor = false;
						num2 = num;
					}
					else
					{
						// An ordinary date letter first flushes a pending '*'/'_' literal, then
						// marks the pending text as calendar text and stays in it.
						if (waitForColor)
						{
							if (num2 < num)
							{
								stringBuilder.Append(array, num2, num - num2);
							}
							this.AddLiteral(arrayList, stringBuilder);
							waitForColor = false;
							num2 = num;
						}
						marked = true;
						num++;
					}
				}
				break;
			case 'H':
			case 'h':
			case 'm':
			case 's':
				if (waitForColor)
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					this.AddLiteral(arrayList, stringBuilder);
					waitForColor = false;
					num2 = num;
				}
				marked = true;
				num++;
				break;
			case 'd':
				// ddd gives a short day-name token and four or more d a long one; d and dd stay
				// ordinary letters.
				if (num + 2 < length && array[num + 1] == 'd' && array[num + 2] == 'd')
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					num += 3;
					DateTimeStringValue dayToken;
					if (num < length && array[num] == 'd')
					{
						dayToken = new DayToken(this.Context, null, null, true, this.flags);
						num++;
						while (num < length && array[num] == 'd')
						{
							num++;
						}
					}
					else
					{
						dayToken = new DayToken(this.Context, null, null, false, this.flags);
					}
					this.AddToken(arrayList, stringBuilder, marked, waitForColor, dayToken);
					this.AddFlag(DateFlags.DayName);
					marked = false;
					waitForColor = false;
					num2 = num;
				}
				else
				{
					if (waitForColor)
					{
						if (num2 < num)
						{
							stringBuilder.Append(array, num2, num - num2);
						}
						this.AddLiteral(arrayList, stringBuilder);
						waitForColor = false;
						num2 = num;
					}
					marked = true;
					num++;
				}
				break;
			case 'B':
			case 'b':
			{
				if (num2 < num)
				{
					stringBuilder.Append(array, num2, num - num2);
				}
				int num8 = num;
				num++;
				while (num < length && ((int)array[num] | 32) == 98)
				{
					num++;
				}
				// A run of three or more B/b letters selects the 'B' form and shorter runs the 'b'
				// form; the OR with 32 makes matching case-insensitive.
				this.AddToken(arrayList, stringBuilder, marked, waitForColor, new BuddhistYearToken(this.Context, (string)null, (string)null, (num - num8 > 2) ? 'B' : 'b'));
				this.AddFlag(DateFlags.BuddhistEra);
				marked = false;
				waitForColor = false;
				num2 = num;
				break;
			}
			case 'E':
			case 'e':
			{
				if (num2 < num)
				{
					stringBuilder.Append(array, num2, num - num2);
				}
				num++;
				bool longYear;
				// Two or more e letters make a long year.
				if (num < length && ((int)array[num] | 32) == 101)
				{
					num++;
					longYear = true;
					if (num < length && ((int)array[num] | 32) == 101)
					{
						do
						{
							num++;
							if (num == length)
							{
								break;
							}
						}
						while (((int)array[num] | 32) == 101);
					}
				}
				else
				{
					longYear = false;
				}
				bool gregorianYear;
				if (hasEra)
				{
					gregorianYear = false;
				}
				else
				{
					short num10 = this.Context.GetLocaleId();
					if (num10 == 0)
					{
						num10 = (short)this.Context.GetLocale().GetCulture().LCID;
					}
					// Outside an era context, and for other locale ids, the field is Gregorian and
					// always long.
					if (num10 == 17 || num10 == 1041)
					{
						gregorianYear = false;
					}
					else
					{
						gregorianYear = true;
						longYear = true;
					}
				}
				this.AddToken(arrayList, stringBuilder, marked, waitForColor, new JapaneseEraYearField(this.Context, null, null, longYear, gregorianYear));
				marked = false;
				waitForColor = false;
				num2 = num;
				break;
			}
			case 'G':
			case 'g':
			{
				if (num2 < num)
				{
					stringBuilder.Append(array, num2, num - num2);
				}
				hasEra = true;
				int num11 = 1;
				num++;
				// The era token's letter count is capped at 3, and longer runs are skipped.
				if (num < length && ((int)array[num] | 32) == 103)
				{
					num11++;
					num++;
					if (num < length && ((int)array[num] | 32) == 103)
					{
						num11++;
						num++;
						while (num < length && ((int)array[num] | 32) == 103)
						{
							num++;
						}
					}
				}
				this.AddToken(arrayList, stringBuilder, marked, waitForColor, new EraToken(this.Context, num11, null, null));
				marked = false;
				waitForColor = false;
				num2 = num;
				break;
			}
			case 'M':
			{
				int num7 = num;
				num++;
				while (num < length && array[num] == 'M')
				{
					num++;
				}
				// One or two M are ordinary letters, three or four are month names handled through
				// markers, and five gives a month-initial token. Six or more match no case and
				// stay in the pending text.
				switch (num - num7)
				{
				case 1:
				case 2:
					if (waitForColor)
					{
						if (num2 < num7)
						{
							stringBuilder.Append(array, num2, num7 - num2);
						}
						this.AddLiteral(arrayList, stringBuilder);
						waitForColor = false;
						num2 = num7;
					}
					marked = true;
					break;
				case 3:
				case 4:
					marked = true;
					if (waitForColor)
					{
						if (num2 < num7)
						{
							stringBuilder.Append(array, num2, num7 - num2);
						}
						this.AddLiteral(arrayList, stringBuilder);
						waitForColor = false;
						num2 = num;
						stringBuilder.Append((num - num7 == 3) ? DateTimeTokenWriter.GetTimeMarker(this.flags) : DateTimeTokenWriter.GetAlternateMarker(this.flags));
					}
					else
					{
						string text;
						string text2;
						if (num - num7 == 3)
						{
							text = StringPool.Lookup(-187825315);
							text2 = DateTimeTokenWriter.GetTimeMarker(this.flags);
						}
						else
						{
							text = StringPool.Lookup(-187825336);
							text2 = DateTimeTokenWriter.GetAlternateMarker(this.flags);
						}
						// When the flag-dependent marker differs in length from the pooled
						// default, pending text is flushed and the marker replaces the run. A
						// different marker of the same length is written over the run in place so
						// the Calendar reads it later.
						if (text2.Length != text.Length)
						{
							if (num2 < num7)
							{
								stringBuilder.Append(array, num2, num7 - num2);
							}
							stringBuilder.Append(text2);
							num2 = num;
						}
						else if (text2 != text)
						{
							for (int k = text2.Length - 1; k > -1; k--)
							{
								array[num7 + k] = text2[k];
							}
						}
					}
					break;
				case 5:
					if (num2 < num7)
					{
						stringBuilder.Append(array, num2, num7 - num2);
					}
					this.AddToken(arrayList, stringBuilder, marked, waitForColor, new MonthInitialFormatter(this.Context, null, null, this.flags));
					marked = false;
					waitForColor = false;
					num2 = num;
					break;
				}
				break;
			}
			case '*':
			case '_':
				// Pending calendar text is closed as its own string before the pair starts.
				if (marked)
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					num2 = num;
					arrayList.Add(stringBuilder.ToString());
					stringBuilder.Length = 0;
					marked = false;
				}
				waitForColor = true;
				// Skips the marker and the character after it; both stay in the pending text that
				// later becomes a literal.
				num += 2;
				break;
			case '.':
				// Only a '.' right after 's' and followed by '0' starts fractional seconds; other
				// dots stay in the pending text.
				if (num > 0 && array[num - 1] == 's' && num + 1 < length && array[num + 1] == '0')
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					num += 2;
					int num13 = num;
					while (num < length && array[num] == '0')
					{
						num++;
					}
					// Converts to the total number of zeros: for ss.000 the scan starts after the
					// first zero and finds two more, giving 2 + 1 = 3.
					num13 = num - num13 + 1;
					this.AddToken(arrayList, stringBuilder, marked, waitForColor, new FractionalSecondsFormatter(this.Context, null, null, num13));
					marked = false;
					waitForColor = false;
					num2 = num;
					// Rounding becomes half of the last shown digit: 50 ms for one digit, 5 ms for
					// two, and none for three or more.
					if (num13 == 1)
					{
						this.roundingMilliseconds = Math.Min(50, this.roundingMilliseconds);
					}
					else if (num13 == 2)
					{
						this.roundingMilliseconds = Math.Min(5, this.roundingMilliseconds);
					}
					else
					{
						this.roundingMilliseconds = 0;
					}
				}
				else
				{
					num++;
				}
				break;
			case 'A':
			case 'a':
				if (num + 2 < length)
				{
					switch (array[num + 1])
					{
					case 'A':
					case 'a':
						if (((int)array[num + 2] | 32) == 97)
						{
							if (num2 < num)
							{
								stringBuilder.Append(array, num2, num - num2);
							}
							num += 3;
							DateTimeStringValue dayToken2;
							if (num < length && ((int)array[num] | 32) == 97)
							{
								dayToken2 = new DayToken(this.Context, null, null, true, this.flags);
								num++;
								while (num < length && ((int)array[num] | 32) == 97)
								{
									num++;
								}
							}
							else
							{
								dayToken2 = new DayToken(this.Context, null, null, false, this.flags);
							}
							this.AddToken(arrayList, stringBuilder, marked, waitForColor, dayToken2);
							this.AddFlag(DateFlags.DayName);
							marked = false;
							waitForColor = false;
							num2 = num;
							continue;
						}
						break;
					case 'M':
					case 'm':
						if (array[num + 2] == '/' && num + 4 < length)
						{
							if ((array[num + 3] == 'p' || array[num + 3] == 'P') && (array[num + 4] == 'm' || array[num + 4] == 'M'))
							{
								if (num2 < num)
								{
									stringBuilder.Append(array, num2, num - num2);
								}
								AmPmFormatElement amPm;
								// With a locale id, the designators come from that culture;
								// otherwise the format's own AM and PM letters are used.
								if (this.Context.GetLocaleId() != 0)
								{
									System.Globalization.DateTimeFormatInfo dateTimeFormat = CultureCache.Instance.GetCulture((int)this.Context.GetLocaleId()).DateTimeFormat;
									amPm = new AmPmFormatElement(this.Context, null, null, dateTimeFormat.AMDesignator, dateTimeFormat.PMDesignator);
								}
								else
								{
									amPm = new AmPmFormatElement(this.Context, null, null, new string(array, num, 2), new string(array, num + 3, 2));
								}
								this.AddToken(arrayList, stringBuilder, marked, waitForColor, amPm);
								marked = false;
								waitForColor = false;
								this.AddFlag(DateFlags.AmPm);
								num += 5;
								num2 = num;
								continue;
							}
						}
						break;
					case '/':
						if (array[num + 2] == 'p' || array[num + 2] == 'P')
						{
							if (num2 < num)
							{
								stringBuilder.Append(array, num2, num - num2);
							}
							AmPmFormatElement amPm2;
							if (this.Context.GetLocaleId() != 0)
							{
								System.Globalization.DateTimeFormatInfo dateTimeFormat2 = CultureCache.Instance.GetCulture((int)this.Context.GetLocaleId()).DateTimeFormat;
								amPm2 = new AmPmFormatElement(this.Context, null, null, dateTimeFormat2.AMDesignator, dateTimeFormat2.PMDesignator);
							}
							else
							{
								amPm2 = new AmPmFormatElement(this.Context, null, null, new string(array, num, 1), new string(array, num + 2, 1));
							}
							this.AddToken(arrayList, stringBuilder, marked, waitForColor, amPm2);
							marked = false;
							waitForColor = false;
							this.AddFlag(DateFlags.AmPm);
							num += 3;
							num2 = num;
							continue;
						}
						break;
					}
				}
				// A negative return encodes the new position as -result-1 and also moves the
				// pending start there; for -6, both become 5.
				num = this.ReadQuotedLiteral(array, num, length, num2, stringBuilder);
				if (num < 0)
				{
					num = -num - 1;
					num2 = num;
				}
				break;
			case '上':
				// Matches that character, the rest of the AM designator, '/', and the two PM
				// characters, and takes both designators from the format text.
				if (num + 4 < length && array[num + 1] == LocaleConstants.AmChars[1] && array[num + 2] == '/' && array[num + 3] == LocaleConstants.PmChars[0] && array[num + 4] == LocaleConstants.PmChars[1])
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					this.AddToken(arrayList, stringBuilder, marked, waitForColor, new AmPmFormatElement(this.Context, null, null, new string(array, num, 2), new string(array, num + 3, 2)));
					marked = false;
					waitForColor = false;
					this.AddFlag(DateFlags.AmPm);
					num += 5;
					num2 = num;
				}
				else
				{
					if (num2 < num)
					{
						stringBuilder.Append(array, num2, num - num2);
					}
					stringBuilder.Append(array[num]);
					num++;
					num2 = num;
				}
				break;
			default:
				num = this.ReadQuotedLiteral(array, num, length, num2, stringBuilder);
				if (num < 0)
				{
					num = -num - 1;
					num2 = num;
				}
				break;
			}
		}
		// At the end of input, remaining pending text becomes a calendar string, a literal, the
		// last token's suffix, or a lone string entry, checked in that order.
		if (num2 < num)
		{
			stringBuilder.Append(array, num2, num - num2);
		}
		if (marked)
		{
			arrayList.Add(stringBuilder.ToString());
		}
		else if (waitForColor)
		{
			this.AddLiteral(arrayList, stringBuilder);
			waitForColor = false;
		}
		else if (stringBuilder.Length > 0)
		{
			if (arrayList.Count > 0)
			{
				((DateTimeStringValue)arrayList[arrayList.Count - 1]).SetSuffix(this.Unescape(stringBuilder));
			}
			else
			{
				arrayList.Add(stringBuilder.ToString());
			}
		}
		if (arrayList.Count > 0)
		{
			Calendar firstCalendar = null;
			this.formatObjects = new IValueFactory[arrayList.Count];
			for (int l = 0; l < this.formatObjects.Length; l++)
			{
				if (arrayList[l] is string)
				{
					string text3 = (string)arrayList[l];
					// A lone h becomes an hour-only DateFormatter.
					if (text3.Length == 1 && (text3[0] == 'h' || text3[0] == 'H'))
					{
						this.includesDate = true;
						DateFormatter dateFormatter = new DateFormatter(this, null, null, DateFlags.Hour, false);
						this.formatObjects[l] = dateFormatter;
						continue;
					}
					char[] array2 = text3.ToCharArray();
					// With an AM/PM token present every H becomes h, otherwise every h becomes H,
					// so all calendar strings use one hour letter.
					if (this.HasFlag(DateFlags.AmPm))
					{
						if (CharScanner.ReplaceChar(array2, 0, array2.Length, 'H', 'h'))
						{
							text3 = new string(array2);
						}
					}
					else if (CharScanner.ReplaceChar(array2, 0, array2.Length, 'h', 'H'))
					{
						text3 = new string(array2);
					}
					Calendar calendar;
					// Later calendar strings are derived from the first Calendar.
					if (firstCalendar == null)
					{
						calendar = new Calendar(this.Context, text3, this.flags);
						firstCalendar = calendar;
					}
					else
					{
						calendar = firstCalendar.Derive(text3, this.flags);
					}
					this.includesDate = true;
					if (this.Context.UsesCompactTokens())
					{
						this.formatObjects[l] = calendar.Simplify();
					}
					else
					{
						this.formatObjects[l] = calendar;
					}
				}
				else
				{
					this.formatObjects[l] = (IValueFactory)arrayList[l];
					// When no calendar string has set includesDate, it is taken from the first
					// date/time token.
					if (!this.includesDate && this.formatObjects[l].GetDefault() == FormatKind.DateTime)
					{
						this.includesDate = ((DateTimeTokenWriter)this.formatObjects[l]).IncludesDate();
					}
				}
			}
		}
		if (this.roundingMilliseconds > 0)
		{
			// This limit keeps value.AddMilliseconds in WriteDateTimeWithOffset from passing
			// DateTime.MaxValue.
			this.roundingLimit = DateTime.MaxValue.AddMilliseconds((double)(-(double)this.roundingMilliseconds));
		}
	}

	/// <summary>
	/// Flushes pending text before adding formatObj. Calendar text becomes its own string entry, a
	/// pending '*'/'_' literal becomes a TemplateFormatter, and any other text becomes the token's
	/// unescaped prefix. In every branch the builder is empty afterwards.
	/// </summary>
	private void AddToken(ArrayList ary, StringBuilder sb, bool marked, bool waitForColor, DateTimeStringValue formatObj)
	{
		if (marked)
		{
			ary.Add(sb.ToString());
			sb.Length = 0;
		}
		else if (waitForColor)
		{
			this.AddLiteral(ary, sb);
		}
		else if (sb.Length > 0)
		{
			formatObj.SetPrefix(this.Unescape(sb));
		}
		ary.Add(formatObj);
	}

	private void AddLiteral(ArrayList ary, StringBuilder sb)
	{
		TemplateFormatter item = new TemplateFormatter(this.Context, sb.ToString());
		sb.Length = 0;
		ary.Add(item);
	}

	/// <summary>
	/// Removes backslashes while keeping the escaped character, and removes double quotes while
	/// keeping the quoted text; a\-"x" becomes a-x. An unclosed quote loses only its opening mark.
	/// The builder is cleared.
	/// </summary>
	private string Unescape(StringBuilder sb)
	{
		for (int i = 0; i < sb.Length; i++)
		{
			char c = sb[i];
			if (c != '"')
			{
				if (c == '\\')
				{
					sb.Remove(i, 1);
				}
			}
			else
			{
				sb.Remove(i, 1);
				while (i < sb.Length)
				{
					if (sb[i] == '"')
					{
						sb.Remove(i, 1);
						i--;
						break;
					}
					i++;
				}
			}
		}
		string result = sb.ToString();
		sb.Length = 0;
		return result;
	}

	/// <summary>
	/// Reports whether a bracketed elapsed unit was parsed.
	/// </summary>
	public override bool HasTrailingSeparator()
	{
		return this.hasElapsedPart;
	}

	public override bool IncludesDate()
	{
		return this.includesDate;
	}

	public override FormatKind ValueKindProperty()
	{
		return FormatKind.DateTime;
	}

	/// <summary>
	/// Locale ids -2048 and -3072 never evaluate; otherwise every format object must accept the
	/// condition.
	/// </summary>
	public override bool CanEvaluateWith(Condition his)
	{
		if (this.Context.GetLocaleId() == -2048 || this.Context.GetLocaleId() == -3072)
		{
			return false;
		}
		foreach (IValueFactory obj in this.formatObjects)
		{
			if (!obj.Accepts(his))
			{
				return false;
			}
		}
		return true;
	}

	private IValueFactory[] formatObjects;

	private bool hasElapsedPart;

	private bool includesDate;

	private int roundingMilliseconds;

	private DateTime roundingLimit;
}
