/*
 * Turns a number-format string of up to four ';'-separated sections into an IValueFactory that
 * formats cell values. ParseFormat walks the characters once, copying a normalized pattern into a
 * builder while the fields record the section's kind (number, date-time, fraction, scientific,
 * text) and whether it stays "blank", meaning the simpler formatters can handle it. At each ';'
 * and at the end of the string, CreateFormatter chooses a concrete formatter from that state, and
 * Reset clears the state for the next section, so CreateFormatter must run before Reset. Each
 * section formatter is first looked up in the owner's format cache by its source text. When more
 * than one section exists, the bracket conditions are completed with implicit ones and everything
 * is wrapped in a ConditionalNode.
 */
using System;
using System.Text;
using System.Globalization;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// This class parses format such as currency, number, percentage, date.
	/// </summary>
	internal sealed class NumberFormatParser
	{
		/// <summary>
		/// Owner that supplies the language id, culture, separator settings, format cache and
		/// shared general formatter.
		/// </summary>
		private Condition m_worksheet;
		/// <summary>
		/// Read once in the constructor; used as the locale fallback for 'g' and 'e' era handling
		/// when the context reports locale type 0.
		/// </summary>
		private short m_languageId;
		/// <summary>
		/// Kind of the section being parsed; stays None until a classifying character is met, and
		/// the first such character usually decides it.
		/// </summary>
		private FormatKind m_type = FormatKind.None;
		/// <summary>
		/// While true, CreateFormatter picks the simpler formatters (SubFormatter, Calendar,
		/// SingleDateFormatter); any feature they cannot render ('%', fill, skip, fractional
		/// seconds, long day or era names, a second '.') sets it false, which selects PatternFormat
		/// or DateTimeFormatValue instead.
		/// </summary>
		private bool m_blank = true;
		/// <summary>
		/// Builder position recorded for the section's decimal point, or -1 when none has been
		/// seen.
		/// </summary>
		private int m_decimalPointIndex = -1;
		/// <summary>
		/// Formatter for builder text that came before a General token in the same section.
		/// </summary>
		private CharScanner m_positiveTaskJuu = null;
		/// <summary>
		/// Formatter for builder text that came after a General token; built inside
		/// CreateFormatter.
		/// </summary>
		private CharScanner m_negativeTaskJuu = null;
		/// <summary>
		/// Set when a General token is matched; routes CreateFormatter to the General branch.
		/// </summary>
		private bool m_hasGeneralFormat = false;
		/// <summary>
		/// Set in a fraction section once a placeholder or literal digit follows '/', which selects
		/// FractionFormat.
		/// </summary>
		private bool m_hasFractionFormat = false;
		/// <summary>
		/// Mantissa pattern with its integer '#' and '?' turned into '0', passed as the last
		/// argument of ScientificFormatter.
		/// </summary>
		private PatternNumberFormatter m_numberTaskJuu = null;
		/// <summary>
		/// Mantissa formatter of a scientific section; null when the mantissa has no digits, which
		/// selects ScientificTextFormat.
		/// </summary>
		private PatternNumberFormatter m_scientificMantissaTaskJuu = null;

		internal NumberFormatParser(Condition worksheet)
		{
			m_worksheet = worksheet;
			m_languageId = worksheet.GetLanguageId();
		}

		/// <summary>
		/// Clears the per-section state after each ';' so that the next section is classified from
		/// scratch.
		/// </summary>
		internal void Reset()
		{
			m_type = FormatKind.None;
			m_positiveTaskJuu = null;
			m_negativeTaskJuu = null;
			m_blank = true;
			m_hasGeneralFormat = false;
			m_hasFractionFormat = false;
			m_decimalPointIndex = -1;
			m_scientificMantissaTaskJuu = null;
		}

		/// <summary>
		/// Returns one section formatter, or a ConditionalNode when there are several sections.
		/// When cache is true, new formatters are added to the owner's cache, so that cache must
		/// exist.
		/// </summary>
		internal IValueFactory ParseFormat(string strTask, bool cache)
		{
			// Context of the current section; replaced with a new one after each ';'.
			FormatContext lastdayDC = CreateContext();
			// One-character formats skip parsing: "0" or "#" gives a SubFormatter, "@" a
			// TemplateFormatter, and a date letter a SingleDateFormatter. OR-ing with 32
			// lowercases an ASCII letter, so 'D' (0x44) becomes 'd' (0x64).
			if (strTask.Length == 1)
			{
				switch (((int)strTask[0]))
				{
					case '0':
					case '#':
						return new SubFormatter(lastdayDC, strTask);
					case '@':
						return new TemplateFormatter(lastdayDC, strTask);
					case 'd':
					case 'D':
					case 'h':
					case 'H':
					case 'm':
					case 'M':
					case 's':
					case 'S':
					case 'Y':
					case 'y':
					case 'b':
					case 'B':
						return new SingleDateFormatter(lastdayDC, null, null, (char)(strTask[0] | 32));
				}
			}
			// Separators come from the culture when the owner's parser reports a match, otherwise
			// from that parser itself; they are only used to detect quoted or escaped separators.
			char decimalSeparator;
			char groupSeparator;
			if (m_worksheet.GetFormatParser().DecimalMatches())
			{
				decimalSeparator = DateTimeFormatParser.GetDecimalSeparator(m_worksheet.GetCulture());
			}
			else
			{
				decimalSeparator = m_worksheet.GetFormatParser().DecimalSeparator();
			}
			if (m_worksheet.GetFormatParser().GroupMatches())
			{
				groupSeparator = DateTimeFormatParser.GetGroupSeparator(m_worksheet.GetCulture());
			}
			else
			{
				groupSeparator = m_worksheet.GetFormatParser().GroupSeparator();
			}
			char[] chTask = strTask.ToCharArray();
			IValueFactory TaskItem = null;

			// Slots for up to four sections and their bracket conditions, indexed by parsePhase; a
			// null condition means the section had none.
			IValueFactory[] TaskItemTask = new IValueFactory[4];
			ArgumentInfo[] tokenTask = new ArgumentInfo[4];
			int parsePhase = 0;
			StringBuilder builder = new StringBuilder(chTask.Length);
			int startIndex = 0;
			// A leading "b1" or "b2" (with at least one more character) marks a date-time format
			// and is skipped; "b2" also turns on the alternate calendar. Example: "b2yyyy" starts
			// scanning at index 2.
			if (chTask.Length > 2 && (chTask[0] | 32) == 'b')
			{
				m_type = FormatKind.DateTime;
				if (chTask[1] == '2')
				{
					lastdayDC.SetAlternateCalendar(true);
					startIndex = 2;
				}
				else if (chTask[1] == '1')
				{
					startIndex = 2;
				}
			}
			// Start of the current section's source text, used for the context's format and as the
			// cache key.
			int prevIndex = startIndex;
			// Cases that advance startIndex themselves end with continue; cases that end with
			// break rely on the shared increment at the bottom of the loop.
			while (startIndex < chTask.Length)
			{
				char c = chTask[startIndex];
				switch (c) 
				{
					case '0':
					case '#':
						switch(m_type)
						{
							// The first placeholder of an unclassified section makes it a number
							// and scans the whole run of '0', '#', '.' and ',' to decide whether
							// it stays blank.
							case FormatKind.None:
								m_type = FormatKind.Number;
								if (m_blank)
								{
									// precede stays true until a '0' appears before the point,
									// foolow until a '0' appears after it, and has0 tracks whether
									// a '0' (before the point) or a '#' (after it) has been seen,
									// so that a later '#' or '0' clears blank. Example "0#": the
									// '#' after a '0' clears blank.
									bool isFirstChar = (startIndex == 0);
									bool precede = true;
									bool foolow = true;
									bool has0 = false;
									if (chTask[startIndex] == '0')
									{
										builder.Append('0');
										if (m_decimalPointIndex > -1)
										{
											foolow = false;
										}
										else
										{
											precede = false;
											has0 = true;
										}
									}
									else
									{
										builder.Append('#');
										if (m_decimalPointIndex > -1)
										{
											has0 = true;
										}
									}
									startIndex++;
									while (startIndex < chTask.Length)
									{
										char ch = chTask[startIndex];
										// '-' and '/' end the run so the main loop handles them,
										// for example to turn '/' into a fraction.
										if (ch == '-' || ch == '/')
										{
											break;
										}
											if (ch == '#')
											{
												if (m_decimalPointIndex > -1)
												{
													has0 = true;
												}
												else if (has0)
												{
													m_blank = false;
												}
												builder.Append('#');
											}
											else if(ch == '0')
											{
												if (m_decimalPointIndex > -1)
												{
													foolow = false;
													if (has0)
													{
														m_blank = false;
													}
												}
												else
												{
													has0 = true;
													precede = false;
												}
												builder.Append('0');
											}
											else if (ch == '.')
											{
												// A second '.' in the run clears blank; the first
												// records the point and restarts has0 for the
												// decimal part.
												if (m_decimalPointIndex > -1)
												{
													m_blank = false;
												}
												else
												{
													m_decimalPointIndex = builder.Length;
													has0 = false;
												}
												builder.Append('.');
											}
											else if (ch == ',')
											{
												builder.Append(',');
											}
											else
											{
												break;
											}
										startIndex++;
									}
									// The run stays blank only with a '0' before the point and, if
									// a point exists, a '0' after it, unless the run began the
									// string and used it up. Example "#,##0.00": the '0' before
									// the point clears precede and the '0's after it clear foolow,
									// so blank stays true.
									if (m_blank && (precede || m_decimalPointIndex > -1 && foolow) && !(isFirstChar && startIndex >= chTask.Length))
									{
										m_blank = false;
									}
								}
								else
								{
									// Once blank is false, the remaining characters of the run
									// fall to the main loop one at a time.
									builder.Append(chTask[startIndex]);
									startIndex++;					
								}
								// continue, because startIndex already points past the scanned
								// run.
								continue;
							// A further placeholder in a number section clears blank, and one
							// after '/' in a fraction marks its denominator; in other kinds the
							// placeholder is just copied.
							case FormatKind.Number:
								m_blank = false;
								break;
							case FormatKind.Fraction:
								m_hasFractionFormat = true;
								break;
						}
						builder.Append(chTask[startIndex]);
						break;
					// Outside date-time sections the first '.' records the decimal point and a
					// later one clears blank; in date-time sections it is a plain literal.
					case '.':
						builder.Append('.');
						if (m_type != FormatKind.DateTime)
						{
							if (m_decimalPointIndex < 0)
							{
								m_decimalPointIndex = builder.Length;
							}
							else
							{
								m_blank = false;
							}
						}
						break;
					case '%':
						builder.Append('%');
						m_blank = false;
						break;
					case 'H':
					case 'h':
					case 'y':
					case 'Y':
						if (m_type == FormatKind.None)
						{
							m_type = FormatKind.DateTime;
						}
						builder.Append(chTask[startIndex]);
						break;
					// Day runs: "d" and "dd" are copied, "ddd" and runs of four or more are
					// replaced with pooled tokens and clear blank; runs longer than four are
					// swallowed.
					case 'D':
					case 'd':
						startIndex++;
						if (m_type == FormatKind.None)
						{
							m_type = FormatKind.DateTime;
						}
						if (startIndex >= chTask.Length)
						{
							builder.Append(chTask[startIndex - 1]);
						}
						else
						{
							// for short day format
							if ((chTask[startIndex] | 32) == 'd')
							{
								startIndex++;
								if (startIndex < chTask.Length && (chTask[startIndex] | 32) == 'd')
								{
									m_type = FormatKind.DateTime;
									m_blank = false;
									startIndex++;
									if (startIndex < chTask.Length && (chTask[startIndex] | 32) == 'd')
									{
										builder.Append(StringPool.Lookup(-187819425));
										startIndex++;						
										while(startIndex < chTask.Length && (chTask[startIndex] | 32) == 'd')
										{
											startIndex++;
										}
									}
									else
									{
										builder.Append(StringPool.Lookup(-187819488));
									}
								}
								else
								{
									builder.Append(chTask, startIndex - 2, 2);
								}
							}
							else
							{
								builder.Append(chTask[startIndex - 1]);
							}
						}
						continue;
					// Month or minute letters are copied; while blank, a run of exactly five
					// clears blank. Example "mmmmm" counts to 5.
					case 'M':
					case 'm':
						if (m_type == FormatKind.None)
						{
							m_type = FormatKind.DateTime;
						}
						builder.Append(chTask[startIndex]);
						startIndex++;
						if (m_blank)
						{
							int mCountTask = 1;
							while (startIndex < chTask.Length && (((int)chTask[startIndex]) | 32) == 109)
							{
								builder.Append(chTask[startIndex]);
								startIndex++;
								mCountTask++;
							}
							if (mCountTask == 5)
							{
								m_blank = false;
							}
						}
						continue;
					// Seconds letters and spaces are copied; a following '.' and its run of '0's
					// is copied as fractional seconds, and any '0' there clears blank. Example
					// "ss.00".
					case 's':
					case 'S':
						if (m_type == FormatKind.None)
						{
							m_type = FormatKind.DateTime;
						}
						builder.Append(chTask[startIndex]);
						startIndex++;
						while (startIndex < chTask.Length)
						{
							char sc = chTask[startIndex];
							if (sc == 's' || sc == 'S' || sc == ' ')
							{
								builder.Append(sc);
								startIndex++;
							}
							else
							{
								if (sc == '.')
								{
									builder.Append(sc);
									startIndex++;
									while (startIndex < chTask.Length && chTask[startIndex] == '0')
									{
										m_blank = false;
										startIndex++;
										builder.Append('0');
									}
								}
								break;
							}
						}
						continue;
					case 'b':
					case 'B':
						if (m_type == FormatKind.None)
						{
							m_type = FormatKind.DateTime;
						}
						m_blank = false;
						builder.Append(chTask[startIndex]);
						break;
					// An escaped character is copied with its backslash; escaping the decimal
					// separator, or the group separator when the owner's parser reports a group
					// match, clears blank.
					case '\\':
						builder.Append('\\');
						startIndex++;
						if (startIndex < chTask.Length)
						{
							if (m_blank)
							{
								if (chTask[startIndex] == decimalSeparator || m_worksheet.GetFormatParser().GroupMatches() && chTask[startIndex] == groupSeparator)
								{
									m_blank = false;
								}
							}
							builder.Append(chTask[startIndex]);
							startIndex++;
						}
						continue;
					// An empty "" pair is dropped; otherwise the quoted text is copied with both
					// quotes, and an unterminated quote copies to the end. Separators inside the
					// quotes clear blank.
					case '"':
						startIndex++;
						if (startIndex >= chTask.Length || chTask[startIndex] == '"')
						{
							startIndex++;
							continue;
						}
						builder.Append('"');
						while (startIndex < chTask.Length)
						{
							builder.Append(chTask[startIndex]);
							if (chTask[startIndex] == '"')
							{
								startIndex++;
								break;
							}
							else if (m_blank && (chTask[startIndex] == decimalSeparator || m_worksheet.GetFormatParser().GroupMatches() && chTask[startIndex] == groupSeparator))
							{
								m_blank = false;
							}
							startIndex++;						
						}
						continue;
					// Brackets hold a comparison condition, an elapsed-time unit, or anything
					// else, which the context parses; a lone trailing '[' is dropped.
					case '[':
						startIndex++;
						if (startIndex >= chTask.Length)
						{						
							continue;
						}
						ArgumentKind judemeTask = ArgumentKind.Default;
						char bracketChar = chTask[startIndex];
						switch (bracketChar)
						{
							case '>':
								startIndex++;
								if (startIndex < chTask.Length)
								{
									if (chTask[startIndex] == '=')
									{
										judemeTask = ArgumentKind.GreaterThanOrEqual;
										startIndex++;
									}
									else
									{
										judemeTask = ArgumentKind.GreaterThan;
									}
								}
								break;
							case '<':
								startIndex++;
								if (startIndex < chTask.Length)
								{
									switch (chTask[startIndex])
									{
										case '=':
											judemeTask = ArgumentKind.LessThanOrEqual;
											startIndex++;
											break;
										case '>':
											judemeTask = ArgumentKind.NotEqual;
											startIndex++;
											break;
										default:
											judemeTask = ArgumentKind.LessThan;
											break;
									}
								}
								break;
							case '=':
								judemeTask = ArgumentKind.Equal;
								startIndex++;
								break;
							case 'h':
							case 'H':
							case 'm':
							case 'M':
							case 's':
							case 'S':
								char me = chTask[startIndex];
								if (me == 'm' || me == 'M')
								{
									// When the context matches here, eight characters are skipped
									// and nothing is copied.
									if (lastdayDC.MatchMagenta(chTask, startIndex, chTask.Length))
									{
										startIndex += 8;
										continue;
									}
								}
								// Elapsed time: '[' is copied with the first letter and any later
								// letters equal to it (ignoring case), other characters up to ']'
								// are dropped, and ']' is appended. Example "[hh]" stays "[hh]".
								m_type = FormatKind.DateTime;
								m_blank = false;
								builder.Append('[');
								builder.Append(me);
								me = (char)(me | 32);
								startIndex++;
								while (startIndex < chTask.Length)
								{
									char c2 = chTask[startIndex];
									startIndex++;
									if (c2 == ']')
									{
										break;
									}
									if ((((int)c2) | 32) == me)
									{
										builder.Append(c2);
									}
								}
								builder.Append(']');
								continue;
							default:
								// ParseBracket consumes the bracket and returns the next index;
								// locale types -3072 and -2048 force date-time.
								startIndex = lastdayDC.ParseBracket(chTask, startIndex, chTask.Length, builder, false);
								short dT = lastdayDC.GetLocaleType();
								if (dT == -3072 || dT == -2048)
								{
									m_type = FormatKind.DateTime;
								}
								// A "b2" directly after the bracket and not followed by a digit
								// turns on the alternate calendar and is skipped; the test needs
								// three characters left.
								if (startIndex < chTask.Length - 2 && chTask[startIndex + 1] == '2' && (chTask[startIndex] | 32) == 'b' && (chTask[startIndex + 2] < '0' || chTask[startIndex + 2] > '9'))
								{
									lastdayDC.SetAlternateCalendar(true);
									startIndex += 2;
								}
								continue;
						}
						// The text up to ']' is parsed as the condition value; a parse failure
						// leaves 0, and so does a missing ']'. Example "[>=100]" stores
						// GreaterThanOrEqual with 100. A second condition in one section
						// overwrites the first.
						int cdF = startIndex;
						double token = 0;
						while (startIndex < chTask.Length)
						{
							if (chTask[startIndex] == ']')
							{
								try
								{
									string p0 = new string(chTask, cdF, startIndex - cdF);
									token = StringConverter.ParseDouble(p0.Trim());
								}
								catch
								{
								}
								startIndex++;
								break;
							}
							startIndex++;
						}
						tokenTask[parsePhase] = new ArgumentInfo(judemeTask, token);
						continue;
					// End of a section: reuse the cached formatter for its source text or build
					// one, then clear the builder, context and state before the next section.
					case ';':
						lastdayDC.SetFormat(new string(chTask, prevIndex, startIndex - prevIndex));
						TaskItem = null;
						if (m_worksheet.GetFormatCache() != null)
						{
							object TaskItemTask2 = m_worksheet.GetFormatCache()[lastdayDC.GetFormat()];
							if (TaskItemTask2 != null)
							{
								TaskItem = (IValueFactory)TaskItemTask2;
							}
						}
						if(TaskItem == null)
						{
							TaskItem = this.CreateFormatter(builder.ToString(), lastdayDC);
							if(cache)
							{
								m_worksheet.GetFormatCache().Add(lastdayDC.GetFormat(), TaskItem);
							}
						}
						builder.Length = 0;
						lastdayDC = CreateContext();
						this.Reset();
						TaskItemTask[parsePhase] = TaskItem;
						parsePhase++;
						// After the fourth section the rest of the string is ignored and the
						// final-section block below is skipped.
						if(parsePhase >= TaskItemTask.Length)
						{
							startIndex = chTask.Length;
							continue;
						}
						startIndex++;
						prevIndex = startIndex;
						continue;
					case '@':
						m_type = FormatKind.Text;
						builder.Append('@');
						break;
					// MatchLocaleSuffix gives the length of a General token at this point. The
					// first one turns any earlier builder text into the positive formatter before
					// the flag is set, so that call does not enter the General branch, and it
					// resets the kind to None.
					case 'G':
					case 'g':
						int genLen = FormatHelper.MatchLocaleSuffix(chTask, startIndex, chTask.Length, m_worksheet.GetLanguageId());
						if (genLen > 0)
						{
							if (!m_hasGeneralFormat)
							{
								if(builder.Length > 0)
								{
									m_positiveTaskJuu = this.CreateFormatter(builder.ToString(), lastdayDC);
									builder.Length = 0;
								}
								m_type = FormatKind.None;
								m_hasGeneralFormat = true;
							}
							startIndex += genLen;
							continue;
						}
						// Otherwise 'g' is an era code: for locale types 17 and 1041 up to three
						// g's are kept and blank is cleared, and for others the g's are dropped.
						m_type = FormatKind.DateTime;
						short typecou = lastdayDC.GetLocaleType();
						if (typecou == 0)
						{
							typecou = m_languageId;
						}
						startIndex++;
						if (typecou == 17 || typecou == 1041)
						{
							m_blank = false;
							builder.Append('g');
							int gCount = 1;
							while (startIndex < chTask.Length)
							{
								if ((((int)chTask[startIndex]) | 32) == 103)
								{
									startIndex++;
									if (gCount < 3)
									{
										gCount++;
										builder.Append('g');
									}
								}
								else
								{
									break;									
								}
							}
						}
						else
						{
							while (startIndex < chTask.Length)
							{
								if ((((int)chTask[startIndex]) | 32) == 103)
								{
									startIndex++;
								}
								else
								{
									break;									
								}
							}
						}
						continue;
					// "aaa" is copied and clears blank, four or more a's become "aa" plus a pooled
					// token, and "am/pm" or "a/p" are copied and clear blank. Characters that do
					// not complete a pattern are left for the main loop.
					case 'A':
					case 'a':
						builder.Append(chTask[startIndex]);
						startIndex++;
						if (startIndex < chTask.Length)
						{
							switch (chTask[startIndex])
							{
								case 'a':
								case 'A':
									builder.Append(chTask[startIndex]);
									startIndex++;
									if (startIndex < chTask.Length && (((int)chTask[startIndex]) | 32) == 97)
									{
										m_type = FormatKind.DateTime;
										m_blank = false;
										startIndex++;
										if (startIndex < chTask.Length && (((int)chTask[startIndex]) | 32) == 97)	// 'a'
										{
											builder.Append(StringPool.Lookup(-187819478));
											startIndex++;
											while (startIndex < chTask.Length)
											{
												if ((((int)chTask[startIndex]) | 32) == 97)	// 'a'
												{
													startIndex++;
												}
												else
												{
													break;
												}
											}
										}
										else
										{
											builder.Append('a');
										}
									}
									break;
								case 'M':
								case 'm':
									if (startIndex + 3 >= chTask.Length)
									{
										break;
									}
									if (chTask[startIndex+1] != '/' || (chTask[startIndex+2] | 32) != 'p' || (chTask[startIndex+3] | 32) != 'm')
									{
										break;	
									}
									m_type = FormatKind.DateTime;
									m_blank = false;
									builder.Append(chTask, startIndex, 4);
									startIndex += 4;
									break;
								case '/':
									builder.Append('/');
									startIndex++;
									if (startIndex >= chTask.Length)
									{
										break;
									}
									if ((chTask[startIndex] | 32) != 'p')
									{
										break;	
									}
									m_type = FormatKind.DateTime;
									m_blank = false;
									builder.Append(chTask[startIndex]);
									startIndex++;
									break;
							}
						}
						else
						{
							builder.Append(chTask[startIndex-1]);
						}
						continue;
					case 'E':
					case 'e':
						// In a number section 'E' begins a scientific part. A mantissa with digits
						// becomes its own formatter and the builder is cleared, so it then holds
						// only 'E', a sign and the exponent, which CreateFormatter reads as
						// strTask[1] and Substring(2).
						if (this.m_type == FormatKind.Number)
						{
							m_type = FormatKind.Scientific;
							string mantissa = builder.ToString();
							this.m_scientificMantissaTaskJuu = this.CreateNumberFormatter(mantissa, lastdayDC);
							if (this.m_scientificMantissaTaskJuu.GetScaler().GetDigitCount() < 1)
							{
								m_scientificMantissaTaskJuu = null;
							}
							else
							{
								// Built while m_decimalPointIndex still describes the mantissa;
								// the index is reset right after.
								m_numberTaskJuu = this.CreateZeroFilledFormatter(mantissa, lastdayDC);
								builder.Length = 0;
							}
							m_blank = true;
							m_decimalPointIndex = -1;
							builder.Append('E');
							startIndex++;
							if (startIndex == chTask.Length)
							{
								builder.Append(StringPool.Lookup(-187819459));
								continue;
							}
							// '+' is kept and any other case gets '-', consuming an explicit '-'.
							// Example: "E+00" stays "E+00", "E00" becomes "E-00". An exponent
							// without digits gets a default one.
							if (chTask[startIndex] == '+')
							{
								builder.Append('+');
								startIndex++;
								if (startIndex == chTask.Length)
								{
									builder.Append('0');
									continue;
								}
							}
							else
							{
								builder.Append('-');
								if (chTask[startIndex] == '-')
								{
									startIndex++;
									if (startIndex == chTask.Length)
									{
										builder.Append('0');
										continue;
									}
								}
							}
							bool quoteOmega = false;
							bool pointFoolow = false;
							bool precede = true;
							bool startZero = true;
							int zeroIndex = -1;
							// Exponent loop: ';' stops it with startIndex on the ';' for the main
							// loop. zeroIndex tracks the last '#' or '?', and text after a '.' is
							// wrapped in quotes with the culture decimal separator.
							for (; startIndex < chTask.Length; startIndex++) 
							{
								char tmp = chTask[startIndex];
								switch (tmp) 
								{
									case ';':
										break;
									case '#':
									case '?':
										if (pointFoolow)
										{
											continue;
										}
										if (precede)
										{
											if (zeroIndex > -1 && builder[zeroIndex] == '?')
											{
												precede = false;
												m_blank = false;
											}
										}
										else
										{
											m_blank = false;
										}
										zeroIndex = builder.Length;
										builder.Append(chTask[startIndex]);
										continue;
									case '0':
										if (pointFoolow)
										{
											if (!quoteOmega)
											{
												quoteOmega = true;
												builder.Append('"');
											}
											builder.Append('0');
										}
										else
										{
											startZero = false;
											if (zeroIndex > -1)
											{
												if (precede)
												{
													if (builder[zeroIndex] == '?')
													{
														precede = false;
														m_blank = false;
													}
												}
												else
												{
													m_blank = false;
												}
												zeroIndex = -1;
											}
											else if(!precede)
											{
												m_blank = false;
											}
											builder.Append('0');
										}
										continue;
									case '\\':
										startIndex++;
										if (startIndex == chTask.Length)
										{
											break;
										}
										if (!pointFoolow)
										{
											precede = false;
										}
										char comma = chTask[startIndex];
										if (quoteOmega)
										{
											if (comma != '"')
											{	
												builder.Append(comma);
												continue;
											}
											builder.Append('"');
											quoteOmega = false;
										}
										builder.Append('\\');
										builder.Append(comma);
										continue;
									case '"':
										startIndex++;
										if (startIndex == chTask.Length)
										{
											break;
										}
										if (!pointFoolow)
										{
											precede = false;
											builder.Append('"');
										}
										else if (!quoteOmega)
										{
											builder.Append('"');
											quoteOmega = true;
										}
										while (startIndex < chTask.Length)
										{
											if (chTask[startIndex] == '"') break;
											builder.Append(chTask[startIndex]);
											startIndex++;
										}
										if (!pointFoolow)
										{
											builder.Append('"');
										}
										continue;
									case '.':
										if (!quoteOmega)
										{
											quoteOmega = true;
											builder.Append('"');
										}
										builder.Append(decimalSeparator);
										pointFoolow = true;
										continue;
									default:
										if (!pointFoolow)
										{
											precede = false;
										}
										builder.Append(chTask[startIndex]);
										continue;
								}
								break;
							}
							// The last optional exponent digit becomes '0', or with no
							// placeholders and no '0' a '0' is inserted after "E" and the sign, so
							// the exponent has at least one required digit. Example "E+##" becomes
							// "E+#0".
							if (zeroIndex > -1)
							{
								builder[zeroIndex] = '0';
							}
							else if (startZero)
							{
								builder.Insert(2, '0');
							}
							if (quoteOmega)
							{
								builder.Append('"');
							}
							continue;
						}
						else if (m_decimalPointIndex > -1)
						{
							m_type = FormatKind.Scientific;
							builder.Append('E');
						}
						else
						{
							// Otherwise 'e' is an era code and the section becomes date-time: for
							// locale types 17 and 1041 a run becomes a pooled token and a single
							// 'e' stays; after a 'y' a run collapses to 'e'; else a run, plus one
							// following 'y', becomes one of two pooled tokens.
							short nextType = lastdayDC.GetLocaleType();
							if (nextType == 0)
							{
								nextType = m_languageId;
							}
							startIndex++;
							if (nextType == 17 || nextType == 1041)
							{
								m_blank = false;
								if (startIndex < chTask.Length && (chTask[startIndex] | 32) == 101)
								{
									builder.Append(StringPool.Lookup(-187819516));
									startIndex++;
									while(startIndex < chTask.Length && (chTask[startIndex] | 32) == 101)
									{
										startIndex++;
									}
								}
								else
								{
									builder.Append('e');
								}
							}
							else if (m_type == FormatKind.DateTime && startIndex > 1 && (chTask[startIndex-2] | 32) == 121)
							{
								m_blank = false;
								builder.Append('e');
								while(startIndex < chTask.Length && (chTask[startIndex] | 32) == 101)
								{
									startIndex++;
								}
							}
							else
							{
								bool onlyEra = true;
								while (startIndex < chTask.Length)
								{
									if ((chTask[startIndex] | 32) == 101)	// 'e'
									{
										startIndex++;
									}
									else 
									{
										if ((chTask[startIndex] | 32) == 121)	// 'y'
										{
											onlyEra = false;
											startIndex++;
											break;
										}
										break;
									}
								}
								if (onlyEra)
								{
									builder.Append(StringPool.Lookup(-187825212));
								}
								else
								{
									m_blank = false;
									builder.Append(StringPool.Lookup(-187819505));
								}
							}
							m_type = FormatKind.DateTime;
							continue;
						}
						break;
					// '?' starts or continues a number section and clears blank; in a fraction it
					// marks the denominator.
					case '?':
						switch (m_type)
						{
							case FormatKind.Fraction:
								m_hasFractionFormat = true;
								break;
							case FormatKind.Number:
								m_blank = false;
								break;
							case FormatKind.None:
								m_type = FormatKind.Number;
								m_blank = false;
								break;
						}
						builder.Append('?');
						break;
					// '/' turns a number section into a fraction; between the two-character AM and
					// PM markers it marks a date-time section and clears blank.
					case '/':
						builder.Append('/');
						if (m_type == FormatKind.Number)
						{
							m_type = FormatKind.Fraction;
						}
						else if (startIndex > 1 && startIndex + 2 < chTask.Length && chTask[startIndex -2] == LocaleConstants.AmChars[0] 
							&& chTask[startIndex -1] == LocaleConstants.AmChars[1] && chTask[startIndex + 1] == LocaleConstants.PmChars[0] && chTask[startIndex + 2] == LocaleConstants.PmChars[1])
						{
							this.m_type = FormatKind.DateTime;
							this.m_blank = false;
						}
						break;
					// Fill ('*') and skip ('_') keep their following character and clear blank; a
					// trailing lone '*' or '_' is dropped.
					case '*':
						startIndex++;
						if (startIndex >= chTask.Length)
						{						
							continue;
						}
						m_blank = false;
						builder.Append('*');
						builder.Append(chTask[startIndex]);
						startIndex++;
						continue;
					case '_':
						startIndex++;
						if (startIndex >= chTask.Length)
						{						
							continue;
						}
						m_blank = false;
						builder.Append('_');
						builder.Append(chTask[startIndex]);
						startIndex++;
						continue;
					default:
						builder.Append(chTask[startIndex]);
						// A literal digit after '/' marks a fixed denominator, as in "# ?/8".
						if (!m_hasFractionFormat && m_type == FormatKind.Fraction && chTask[startIndex] >= '0' && chTask[startIndex] <= '9')
						{
							m_hasFractionFormat = true;
						}
						break;
				}
	   
				startIndex++;
			}

			// The last section is keyed by the whole string when no ';' was seen, otherwise by the
			// text after the last ';'.
			if (parsePhase < TaskItemTask.Length)
			{
				lastdayDC.SetFormat(parsePhase == 0 ? strTask : new string(chTask, prevIndex, startIndex - prevIndex));
				TaskItem = null;
				if (m_worksheet.GetFormatCache() != null)
				{
					object TaskItemTask2 = m_worksheet.GetFormatCache()[lastdayDC.GetFormat()];
					if (TaskItemTask2 != null)
					{
						TaskItem = (IValueFactory)TaskItemTask2;
					}
				} 
				if(TaskItem == null)
				{
					TaskItem = this.CreateFormatter(builder.ToString(), lastdayDC);
					if(cache)
					{
						m_worksheet.GetFormatCache().Add(lastdayDC.GetFormat(), TaskItem);
					}
				}
				TaskItemTask[parsePhase] = TaskItem;
				parsePhase++;
			}

			// With several sections, those without a bracket condition are counted. All
			// conditional: arrays are trimmed and there is no fallback. One without: it becomes
			// the fallback passed to ConditionalNode.
			if (parsePhase > 1)
			{
				int missingIndex = -1;
				int missingCount = 0;
				for (int i = 0; i < parsePhase; i++)
				{
					if (tokenTask[i] == null)
					{
						missingIndex = i;
						missingCount++;
					}
				}
				TaskItem = null;
				if (missingCount == 0)
				{
					if (parsePhase < TaskItemTask.Length)
					{
						IValueFactory[] usedItems = new IValueFactory[parsePhase];
						ArgumentInfo[] usedTokens = new ArgumentInfo[parsePhase];
						Array.Copy(TaskItemTask, 0, usedItems, 0, parsePhase);
						Array.Copy(tokenTask, 0, usedTokens, 0, parsePhase);
						TaskItemTask = usedItems;
						tokenTask = usedTokens;
					}
				}
				else if (missingCount == 1)
				{
					TaskItem = TaskItemTask[missingIndex];
					IValueFactory[] usedItems = new IValueFactory[parsePhase - 1];
					ArgumentInfo[] usedTokens = new ArgumentInfo[parsePhase - 1];
					if (missingIndex > 0)
					{
						Array.Copy(TaskItemTask, 0, usedItems, 0, missingIndex);
						Array.Copy(tokenTask, 0, usedTokens, 0, missingIndex);
					}
					if (missingIndex < parsePhase - 1)
					{
						Array.Copy(TaskItemTask, missingIndex + 1, usedItems, missingIndex, parsePhase - missingIndex - 1);
						Array.Copy(tokenTask, missingIndex + 1, usedTokens, missingIndex, parsePhase - missingIndex - 1);
					}
					TaskItemTask = usedItems;
					tokenTask = usedTokens;
				}
				else
				{
					// Two or more unconditioned sections get implicit conditions by section count.
					switch(parsePhase)
					{
						case 2:
							// A second section that is a non-simple text template becomes the
							// fallback and the first is kept alone; otherwise the two get ">= 0"
							// and "< 0".
							if (TaskItemTask[1].GetDefault() == FormatKind.Text && !((TemplateFormatter) TaskItemTask[1]).IsSimpleTemplate())
							{
								TaskItem = TaskItemTask[1];
								TaskItemTask = new IValueFactory[] {TaskItemTask[0]};
								tokenTask = new ArgumentInfo[] {new ArgumentInfo(ArgumentKind.Default, 1)};
							}
							else
							{
								TaskItemTask = new IValueFactory[] {TaskItemTask[0], TaskItemTask[1]};
								tokenTask = new ArgumentInfo[] { new ArgumentInfo(ArgumentKind.GreaterThanOrEqual, 0),  new ArgumentInfo(ArgumentKind.LessThan, 0)};
							}
							break;
						case 3:
							// With three sections and a non-simple text third, the third becomes
							// the fallback, and a condition on the first or second is kept with
							// implicit ones added around it.
							if (TaskItemTask[2].GetDefault() == FormatKind.Text && !((TemplateFormatter) TaskItemTask[2]).IsSimpleTemplate())
							{
								TaskItem = TaskItemTask[2];
								TaskItemTask = new IValueFactory[] {TaskItemTask[0], TaskItemTask[1]};
								if (missingCount < parsePhase)
								{
									ArgumentInfo[] newTokenTask = new ArgumentInfo[2];
									if (tokenTask[0] != null)
									{
										newTokenTask[0] = tokenTask[0];
										newTokenTask[1] = new ArgumentInfo(ArgumentKind.Default, NumericText.IsNormalDouble(tokenTask[0].GetValue()) ? 0 : 2);
									}
									else
									{
										newTokenTask[0] = new ArgumentInfo(ArgumentKind.GreaterThanOrEqual, 0);
										if (tokenTask[1] != null)
										{
											newTokenTask[1] = tokenTask[1];										
										}
										else
										{
											newTokenTask[1] = new ArgumentInfo(ArgumentKind.Default, 0);
										}
									}
									tokenTask = newTokenTask;
								}
								else
								{
									tokenTask = new ArgumentInfo[] {new ArgumentInfo(ArgumentKind.GreaterThanOrEqual, 0), new ArgumentInfo(ArgumentKind.Default, 0)};
								}
							}
							else
							{
								// Three ordinary sections get "> 0", "< 0" and a Default
								// condition, keeping any given condition in the first or second
								// slot; the Default value is 0 or 2 depending on IsNormalDouble of
								// that condition's value.
								if (TaskItemTask.Length > 3)
								{
									TaskItemTask = new IValueFactory[] {TaskItemTask[0], TaskItemTask[1], TaskItemTask[2]};
								}
								if (missingCount < parsePhase && tokenTask[2] == null) 
								{ 
									ArgumentInfo[] newTokenTask = new ArgumentInfo[3];
									if (tokenTask[0] != null)
									{
										newTokenTask[0] = tokenTask[0];
										newTokenTask[1] = new ArgumentInfo(ArgumentKind.LessThan, 0);
										newTokenTask[2] = new ArgumentInfo(ArgumentKind.Default, NumericText.IsNormalDouble(tokenTask[0].GetValue()) ? 0 : 2);
									}
									else
									{
										newTokenTask[0] = new ArgumentInfo(ArgumentKind.GreaterThan, 0);
										newTokenTask[1] = tokenTask[1];
										newTokenTask[2] = new ArgumentInfo(ArgumentKind.Default, NumericText.IsNormalDouble(tokenTask[1].GetValue()) ? 0 : 2);
									}
									tokenTask = newTokenTask;
								}
								else
								{
									tokenTask = new ArgumentInfo[] {new ArgumentInfo(ArgumentKind.GreaterThan, 0), new ArgumentInfo(ArgumentKind.LessThan, 0), new ArgumentInfo(ArgumentKind.Default, 0)};
								}
							}
							break;
						// The fourth section becomes the fallback; the first three get "> 0", "<
						// 0" and Default, with given conditions kept in their slots.
						case 4:
							TaskItem = TaskItemTask[3];
							TaskItemTask = new IValueFactory[] {TaskItemTask[0], TaskItemTask[1], TaskItemTask[2]};
							if (tokenTask[0] != null)
							{
								ArgumentInfo[] newTokenTask = new ArgumentInfo[3];
								newTokenTask[0] = tokenTask[0];
								if (tokenTask[1] != null)
								{
									newTokenTask[1] = tokenTask[1];
									newTokenTask[2] = new ArgumentInfo(ArgumentKind.Default, NumericText.IsNormalDouble(tokenTask[0].GetValue()) && NumericText.IsNormalDouble(tokenTask[1].GetValue()) ? 0 : 2);
								}
								else
								{
									newTokenTask[1] = new ArgumentInfo(ArgumentKind.LessThan, 0);
									newTokenTask[2] = new ArgumentInfo(ArgumentKind.Default, NumericText.IsNormalDouble(tokenTask[0].GetValue()) ? 0 : 2);
								}
								tokenTask = newTokenTask;
							}
							else if (tokenTask[1] != null)
							{
								tokenTask = new ArgumentInfo[] {new ArgumentInfo(ArgumentKind.GreaterThan, 0), tokenTask[1], new ArgumentInfo(ArgumentKind.Default, NumericText.IsNormalDouble(tokenTask[1].GetValue()) ? 0 : 2)};
							}
							else
							{
								tokenTask = new ArgumentInfo[] {new ArgumentInfo(ArgumentKind.GreaterThan, 0), new ArgumentInfo(ArgumentKind.LessThan, 0), new ArgumentInfo(ArgumentKind.Default, 0)};
							}
							break;
					}
				}
				// The conditional formatter gets a fresh context for the whole string and is
				// cached under the whole string.
				lastdayDC = CreateContext();
				lastdayDC.SetFormat(strTask);
				TaskItem = new ConditionalNode(lastdayDC, TaskItemTask, tokenTask, TaskItem);
				if(cache)
				{
					m_worksheet.GetFormatCache().Add(strTask, TaskItem);
				}
			}
			return TaskItem;
		}

		private FormatContext CreateContext()
		{
			FormatContext function = new FormatContext();
			function.SetOwner(m_worksheet);
			return function;
		}

		/// <summary>
		/// Builds the formatter for one section from the builder text and the current fields.
		/// Locale types -3072 and -2048 give a Calendar, wrapped when the context has modifiers.
		/// </summary>
		private CharScanner CreateFormatter(string strTask, FormatContext function)
		{
			short std = function.GetLocaleType();
			if(std == -3072 || std == -2048)
			{
				Calendar result0 = new Calendar(function, strTask, 0);
				if(function.GetModifierCount() > 0)
				{
					return result0.Wrap();
				}
				return result0;
			}
 
			// After a General token, non-empty trailing text becomes the negative formatter; the
			// flag is cleared first so the recursive call uses the normal branches. With no text
			// on either side and a default context, the owner's shared general formatter is
			// returned.
			if (m_hasGeneralFormat)
			{
				if (strTask.Length > 0)
				{
					m_hasGeneralFormat = false;
					m_negativeTaskJuu = this.CreateFormatter(strTask, function);
				}
				else if (m_positiveTaskJuu == null && function.IsDefault())
				{
					return m_worksheet.GetGeneralFormatter();
				}
				return new NumericFormatter(function, m_positiveTaskJuu, m_negativeTaskJuu);
			}

			// A decimal point alone makes an unclassified section numeric. Example ".".
			if(m_decimalPointIndex > -1 && m_type == FormatKind.None)
			{
				m_type = FormatKind.Number;
			}

			switch(m_type)
			{
				case FormatKind.Number:
					return this.CreateNumberFormatter(strTask, function);
				case FormatKind.DateTime:
					// Blank date-time: one letter gives a SingleDateFormatter, otherwise 'h' is
					// uppercased before a Calendar is built, and that is wrapped when the context
					// has modifiers.
					if(m_blank)
					{
						if(strTask.Length == 1)
						{
							return new SingleDateFormatter(function, null, null, strTask);
						}
						char[] value = strTask.ToCharArray();
						if (CharScanner.ReplaceChar(value, 0, value.Length, 'h', 'H'))
						{
							strTask = new string(value);
						}
						Calendar result = new Calendar(function, strTask, 0);
						if(function.HasModifiers())
						{
							return result.Wrap();
						}
						return result;
					}
					return new DateTimeFormatValue(function, strTask);
				case FormatKind.Fraction:
					if (m_hasFractionFormat)
					{
						return new FractionFormat(function, strTask);
					}
					if(m_blank)
					{
						return new SubFormatter(function, strTask);
					}
					return new PatternFormat(function, strTask);
				// strTask is the exponent part here ("E+00" or "E-00"), so index 1 is the sign and
				// Substring(2) is the exponent pattern.
				case FormatKind.Scientific:
				{
					if(m_scientificMantissaTaskJuu == null)
					{
						return new ScientificTextFormat(function, strTask);
					}
					string strExponentTask = strTask.Substring(2);
					return new ScientificFormatter(function, strTask[1] == '+', 
						m_scientificMantissaTaskJuu, this.CreateNumberFormatter(strExponentTask, function), m_numberTaskJuu);
				}
				default:
					// Unclassified or text sections give a TemplateFormatter, except empty text
					// with modifiers, which gives an empty NumericFormatter.
					if(function.GetModifierCount() > 0 && strTask.Length < 1)
					{
						return new NumericFormatter(function, null, null);
					}
					return new TemplateFormatter(function, strTask);
			}
		}

		/// <summary>
		/// Copies the mantissa with each '#' and '?' before the decimal point turned into '0',
		/// skipping escaped characters and quoted or bracketed text. Example "##0.0" becomes
		/// "000.0". Returns null when no such placeholder lies before the point.
		/// </summary>
		private PatternNumberFormatter CreateZeroFilledFormatter(string mantissa, FormatContext function)
		{
			int index = mantissa.IndexOf('#');
			if (index < 0 || index > this.m_decimalPointIndex && this.m_decimalPointIndex > -1)
			{
				index = mantissa.IndexOf('?');
				if (index < 0 || index > this.m_decimalPointIndex && this.m_decimalPointIndex > -1)
				{
					return null;
				}
			}
			char[] chs = mantissa.ToCharArray();
			int end = this.m_decimalPointIndex < 0 ? chs.Length : this.m_decimalPointIndex;
			bool has0 = false;
			bool quote = false;
			char endSym = '"';
			for (int i = 0; i < end; i++) 
			{
				if (quote) 
				{
					if (chs[i] == endSym) 
					{
						quote = false;
					}
				}
				else 
				{
					switch (chs[i]) 
					{
						case '#':
						case '?':
							has0 = true;
							chs[i] = '0';
							break;
						case '\\':
							i++;
							break;
						case '[':
							quote = true;
							endSym = ']';
							break;
						case '"':
							quote = true;
							endSym = '"';
							break;
					}
				}
			}
			if (has0)
			{
				return this.CreateNumberFormatter(new string(chs), function);
			}
			return null;
		}

		/// <summary>
		/// Not blank, or a point at the first or last position, gives PatternFormat; no point, or a
		/// point between '0' or '#' placeholders, gives SubFormatter. Example "0.00" with the point
		/// at 1 gives SubFormatter.
		/// </summary>
		private PatternNumberFormatter CreateNumberFormatter(string strTask, FormatContext function)
		{
			if (!this.m_blank || this.m_decimalPointIndex == 0 || this.m_decimalPointIndex == strTask.Length - 1)
			{
				return new PatternFormat(function, strTask);
			}
			if (this.m_decimalPointIndex < 0 || this.IsDigitPlaceholder(strTask[m_decimalPointIndex - 1]) && this.IsDigitPlaceholder(strTask[m_decimalPointIndex + 1]))
			{
				return new SubFormatter(function, strTask);
			}
			return new PatternFormat(function, strTask);
		}

		/// <summary>
		/// '?' does not count as a placeholder here, so "?.0" gives a PatternFormat.
		/// </summary>
		private bool IsDigitPlaceholder(char ch)
		{
			return ch == '0' || ch == '#';
		}
	}
}
