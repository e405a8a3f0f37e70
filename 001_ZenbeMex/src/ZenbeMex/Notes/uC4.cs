/*
 * Reads footnote and endnote settings from a property set into new FootnoteOptions and
 * EndnoteOptions on the owner. For each kind, d applies a combined three-value numbering entry,
 * then separate restart rule, start number and number style entries, then the position, so a later
 * single entry overrides what the combined one set. Each Apply step looks up one key, returns
 * without change when it is absent or has the wrong number of values, and hands values to a
 * TryParse helper that writes to the options only on a recognized value.
 */
using System;

using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Shared;

namespace ZenbeMex.Notes
{
	internal static class uC4
	{
		internal static void d(fX owner, zU9 properties)
		{
			FootnoteOptions footnotes = new FootnoteOptions(owner);
			uC4.ApplyNumbering(footnotes, properties, YFP.O(-746482240));
			uC4.ApplyRestartRule(footnotes, properties, YFP.O(-746482267));
			uC4.ApplyStartNumber(footnotes, properties, YFP.O(-746482302));
			uC4.ApplyNumberStyle(footnotes, properties, YFP.O(-746482323));
			uC4.ApplyFootnotePosition(footnotes, properties);
			EndnoteOptions endnotes = new EndnoteOptions(owner);
			uC4.ApplyNumbering(endnotes, properties, YFP.O(-746482360));
			uC4.ApplyRestartRule(endnotes, properties, YFP.O(-746482388));
			uC4.ApplyStartNumber(endnotes, properties, YFP.O(-746482424));
			uC4.ApplyNumberStyle(endnotes, properties, YFP.O(-746480918));
			uC4.ApplyEndnotePosition(endnotes, properties);
		}

		private static void ApplyNumbering(CUF options, zU9 properties, string key)
		{
			pU9 property = properties[key];
			if (property == null)
			{
				return;
			}
			// Only a three-value entry counts; any other count leaves the options untouched.
			if (property.B().t() != 3)
			{
				return;
			}
			// Values are parsed into a scratch object first, so nothing reaches options unless the
			// whole entry is valid.
			FootnoteOptions footnoteOptions = new FootnoteOptions(new FCb());
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			// Values may come in any order; each is tried as restart rule, then start number, then
			// style, and the first parser that accepts it claims it.
			for (int i = 0; i < property.B().t(); i++)
			{
				VU9 value = property.B()[i];
				if (uC4.TryParseRestartRule(footnoteOptions, value))
				{
					flag = true;
				}
				else if (uC4.TryParseStartNumber(footnoteOptions, value))
				{
					flag2 = true;
				}
				else if (uC4.TryParseNumberStyle(footnoteOptions, value))
				{
					flag3 = true;
				}
			}
			// All-or-nothing: two restart rules and a start number, for example, set flag and
			// flag2 but not flag3, so no field is copied.
			if (flag && flag2 && flag3)
			{
				options.RestartRule = footnoteOptions.RestartRule;
				options.StartNumber = footnoteOptions.StartNumber;
				options.NumberStyle = footnoteOptions.NumberStyle;
			}
		}

		private static void ApplyRestartRule(CUF options, zU9 properties, string key)
		{
			pU9 property = properties[key];
			if (property == null)
			{
				return;
			}
			// A single-value entry is required; zero or several values are ignored.
			if (property.B().t() != 1)
			{
				return;
			}
			// The result is discarded: an unrecognized value just leaves RestartRule as it was.
			uC4.TryParseRestartRule(options, property.B().I());
		}

		private static bool TryParseRestartRule(CUF options, VU9 value)
		{
			if (value.b4() != EC3.String)
			{
				return false;
			}
			// Lowercasing makes the keyword match case-insensitive.
			string text = ((QUX)value).c().ToLowerInvariant();
			if (text == YFP.O(-745969139))
			{
				options.RestartRule = FootnoteNumberingRule.Continuous;
				return true;
			}
			if (text == YFP.O(-746480972))
			{
				options.RestartRule = FootnoteNumberingRule.RestartPage;
				return true;
			}
			if (text == YFP.O(-746480988))
			{
				options.RestartRule = FootnoteNumberingRule.RestartSection;
				return true;
			}
			return false;
		}

		private static void ApplyStartNumber(CUF options, zU9 properties, string key)
		{
			pU9 property = properties[key];
			if (property == null)
			{
				return;
			}
			if (property.B().t() != 1)
			{
				return;
			}
			uC4.TryParseStartNumber(options, property.B().I());
		}

		private static bool TryParseStartNumber(CUF options, VU9 value)
		{
			if (value.b4() != EC3.Int32)
			{
				return false;
			}
			KU1 number = (KU1)value;
			// Only numbers for which YJ.M is false are stored, and the value is then cast to int.
			if (!YJ.M(number.VU9iFB4()))
			{
				options.StartNumber = (int)number.VU9iFB4();
				return true;
			}
			return false;
		}

		private static void ApplyNumberStyle(CUF options, zU9 properties, string key)
		{
			pU9 property = properties[key];
			if (property == null)
			{
				return;
			}
			if (property.B().t() != 1)
			{
				return;
			}
			uC4.TryParseNumberStyle(options, property.B().I());
		}

		private static bool TryParseNumberStyle(CUF options, VU9 value)
		{
			if (value.b4() != EC3.String)
			{
				return false;
			}
			string text = ((QUX)value).c().ToLowerInvariant();
			if (text == null)
			{
				return false;
			}
			int length = text.Length;
			// Switching on length, then first letter, narrows the candidates before a full
			// comparison; several keywords map to the same style, with two spellings each for
			// lowercase letter, uppercase letter, lowercase Roman, uppercase Roman and Arabic.
			if (length == 6)
			{
				if (text == YFP.O(-745995539))
				{
					options.NumberStyle = NumberStyle.Arabic;
					return true;
				}
			}
			else if (length == 7)
			{
				char c = text[0];
				if (c == 'c')
				{
					if (text == YFP.O(-745673071))
					{
						options.NumberStyle = NumberStyle.ChicagoManual;
						return true;
					}
				}
				else if (c == 'd')
				{
					if (text == YFP.O(-745881816))
					{
						options.NumberStyle = NumberStyle.Arabic;
						return true;
					}
				}
			}
			else if (length == 11)
			{
				char c = text[0];
				if (c == 'a')
				{
					if (text == YFP.O(-746481001))
					{
						options.NumberStyle = NumberStyle.LowercaseLetter;
						return true;
					}
					if (text == YFP.O(-746481023))
					{
						options.NumberStyle = NumberStyle.UppercaseLetter;
						return true;
					}
				}
				else if (c == 'l')
				{
					if (text == YFP.O(-746486298))
					{
						options.NumberStyle = NumberStyle.LowercaseLetter;
						return true;
					}
					if (text == YFP.O(-746486334))
					{
						options.NumberStyle = NumberStyle.LowercaseRoman;
						return true;
					}
				}
				else if (c == 'r')
				{
					if (text == YFP.O(-746481037))
					{
						options.NumberStyle = NumberStyle.LowercaseRoman;
						return true;
					}
					if (text == YFP.O(-746481043))
					{
						options.NumberStyle = NumberStyle.UppercaseRoman;
						return true;
					}
				}
				else if (c == 'u')
				{
					if (text == YFP.O(-746486320))
					{
						options.NumberStyle = NumberStyle.UppercaseLetter;
						return true;
					}
					if (text == YFP.O(-746486340))
					{
						options.NumberStyle = NumberStyle.UppercaseRoman;
						return true;
					}
				}
			}
			// Any other length, initial or spelling is rejected and NumberStyle is kept.
			return false;
		}

		private static void ApplyFootnotePosition(FootnoteOptions options, zU9 properties)
		{
			// The position comes from a string lookup rather than the value-count checks above; a
			// result matching neither keyword leaves Position unchanged.
			string text = properties.g(YFP.O(-746481057));
			if (!(text == YFP.O(-746481101)))
			{
				if (!(text == YFP.O(-746481106)))
				{
					return;
				}
				options.Position = FootnotePosition.BottomOfPage;
			}
			else
			{
				options.Position = FootnotePosition.BeneathText;
			}
		}

		private static void ApplyEndnotePosition(EndnoteOptions options, zU9 properties)
		{
			// Same scheme for endnotes, with its own key and two keywords.
			string text = properties.g(YFP.O(-746481125));
			if (!(text == YFP.O(-746480642)))
			{
				if (!(text == YFP.O(-746480684)))
				{
					return;
				}
				options.Position = EndnotePosition.EndOfSection;
			}
			else
			{
				options.Position = EndnotePosition.EndOfDocument;
			}
		}
	}
}
