/*
 * Rewrites a run list according to a case mode. Upper and lower case are delegated to the run list
 * itself. Title case, first-capital and full-width conversion walk the runs character by character
 * through an EscapeToken and rebuild the list with avam().
 */
using System;
namespace ZenbeMex
{
	internal static class WidthConverter
	{
		internal static RunList ApplyMode(RunList runs, CaseMode mode)
		{
			switch (mode)
			{
			case CaseMode.Upper: return runs.bqxg();
			case CaseMode.Lower: return runs.bqxi();
			case CaseMode.Title: return WidthConverter.ToTitleCase(runs);
			case CaseMode.FirstCapital: return WidthConverter.CapitalizeFirst(runs);
			case CaseMode.FullWidth: return WidthConverter.ToFullWidth(runs);
			case CaseMode.None: return runs;
			default: throw new InvalidOperationException(StringTable.cgza(1247179617));
			}
		}

		private static RunList ToTitleCase(RunList runs)
		{
			if (runs == null)
			{
				throw new ArgumentNullException(StringTable.cgza(1247226394));
			}
			// A word character at the start or right after a non-word character gets the dbxw
			// form, and the following word characters get the dbxy form; in "ab cd", a and c get
			// dbxw while b and d get dbxy.
			bool flag = false;
			EscapeToken tokens = new EscapeToken(runs);
			for (int i = 0; i < tokens.aawc(); i++)
			{
				ElementToken token = tokens.avaj(i);
				if (TextUtilities.IsNonWordChar(token.crfl()))
				{
					flag = false;
				}
				else
				{
					if (!flag)
					{
						tokens.avak(i, token.dbxw());
						flag = true;
					}
					else
					{
						tokens.avak(i, token.dbxy());
					}
				}
			}
			return tokens.avam();
		}

		private static RunList CapitalizeFirst(RunList runs)
		{
			if (runs == null)
			{
				throw new ArgumentNullException(StringTable.cgza(1247226391));
			}
			EscapeToken tokens = new EscapeToken(runs);
			for (int i = 0; i < tokens.aawc(); i++)
			{
				ElementToken token = tokens.avaj(i);
				// Only the first word character is changed; everything after it is kept as it is.
				if (!TextUtilities.IsNonWordChar(token.crfl()))
				{
					tokens.avak(i, token.dbxw());
					break;
				}
			}
			return tokens.avam();
		}

		private static RunList ToFullWidth(RunList runs)
		{
			if (kro.ckql(runs))
			{
				return RunList.bqwy;
			}
			EscapeToken tokens = new EscapeToken();
			using (System.Collections.Generic.IEnumerator<IScanner> enumerator = runs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IScanner current = enumerator.Current;
					char c = current.ReadChar();
					// Printable ASCII from ! to ~ maps into the Unicode full-width block by OR-ing
					// 0xFF00 with c - 0x20, so A (0x41) becomes U+FF21. A space becomes U+3000,
					// and all other characters are copied unchanged.
					if (c > ' ' && c < '\u007f')
					{
						tokens.avak((char)(65280 | (c - ' ')), (ElementToken)current);
					}
					else
					{
						if (c == ' ')
						{
							tokens.avak('\u3000', (ElementToken)current);
						}
						else
						{
							tokens.avak((ElementToken)current);
						}
					}
				}
			}
			return tokens.avam();
		}
	}
}
