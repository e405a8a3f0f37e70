/*
 * Packs cell and range coordinates into a single long, parses A1 and R1C1 reference text into that
 * packing, resolves sheet, workbook and name references against the parser's locale tables, and
 * builds the nested operand nodes. In the packing the low 32 bits carry the row and the bits from
 * 32 up carry the column. Bit 47 marks the row as relative and bit 46 the column, bit 52 marks a
 * whole row and bit 53 a whole column, and the value with both 52 and 53 set is what both parsers
 * return for text they reject. The operand nodes do their work in two passes. ParseWithContext
 * only advances the writer by fixed byte counts. ParseLenient writes the token byte, the base
 * reference and the coordinates, and it repeats the same deferred rebinding of the base.
 */
using System;
using System.Text;

internal sealed partial class OperandEncoder
{
    /// <summary>
    /// Builds a whole-row value: bit 52 plus row a in the low 32 bits, and b adds bit 47, the
    /// row-relative mark. For a = 4 and b = true the result is bit 52 | bit 47 | 4.
    /// </summary>
    public static long EncodeBaseOperand(int a, bool b)
    {
        bool flag = b;
        if (flag)
        {
            return 4644337115725824L | (long)a;
        }
        return 4503599627370496L | (long)a;
    }

	/// <summary>
	/// Column counterpart of EncodeBaseOperand: bit 53 plus column a shifted into the upper half,
	/// and b adds bit 46, the column-relative mark. The cast to long happens before the shift, so
	/// columns above 65535 are kept.
	/// </summary>
	public static long EncodeOffsetOperand(int a, bool b)
	{
		bool flag = b;
		if (flag)
		{
			return 9077567998918656L | (long)a << 32;
		}
		return 9007199254740992L | (long)a << 32;
	}

	/// <summary>
	/// Builds a single-cell value with neither the whole-row nor the whole-column bit: row a low
	/// and column e from bit 32. b sets bit 47 for a relative row and g sets bit 46 for a relative
	/// column. For a = 1 and e = 2 with both flags false the result is 2 &lt;&lt; 32 | 1.
	/// </summary>
	public static long EncodeIndexedOperand(int a, bool b, int e, bool g)
	{
		long num = (long)a | (long)e << 32;
		if (b)
		{
			num |= 140737488355328L;
		}
		if (g)
		{
			num |= 70368744177664L;
		}
		return num;
	}

    /// <summary>
    /// The Create methods only choose the node class; they do no checking of the packed values.
    /// </summary>
    internal static Expression2 CreateImmediateOperand(long a)
    {
        return new OperandBase(a);
    }

	internal static Expression2 CreateBaseOffsetOperand(CalendarInfo a, long b)
	{
		return new BaseOffsetOperand(a, b);
	}

    internal static Expression2 CreatePairOperand(long a, long b)
	{
		return new PairOperand(a, b);
	}

	internal static Expression2 CreateIndexedPairOperand(CalendarInfo a, long b, long e)
	{
		return new IndexedPairOperand(a, b, e);
	}

	/// <summary>
	/// An area token with a sheet index goes through CreateMemoryOperand with a base built from
	/// that index (cast to short). Otherwise the first row and column, and for areas also the last,
	/// are packed as row | column &lt;&lt; 32 with no relative or whole-row bits.
	/// </summary>
	internal static Expression2 CreateOperandFromReader(AreaToken a)
	{
		if (a.HasSheetIndex())
		{
			return CreateMemoryOperand(CalendarInfo.Create((short)a.GetSheetIndex()), a);
		}
		if (a.IsArea())
		{
			return new PairOperand((long)a.GetFirstRow() | (long)((long)a.GetFirstColumn() << 32), (long)a.GetLastRow() | (long)((long)a.GetLastColumn() << 32));
		}
		return new OperandBase((long)a.GetFirstRow() | (long)((long)a.GetFirstColumn() << 32));
	}

	/// <summary>
	/// Uses the same packing as CreateOperandFromReader, but the node keeps base a: areas become
	/// IndexedPairOperand and single cells become BaseOffsetOperand.
	/// </summary>
	internal static Expression2 CreateMemoryOperand(CalendarInfo a, AreaToken b)
	{
		if (b.IsArea())
		{
			return new IndexedPairOperand(a, (long)b.GetFirstRow() | (long)((long)b.GetFirstColumn() << 32), (long)b.GetLastRow() | (long)((long)b.GetLastColumn() << 32));
		}
		return new BaseOffsetOperand(a, (long)b.GetFirstRow() | (long)((long)b.GetFirstColumn() << 32));
	}

	/// <summary>
	/// The resulting node holds the packed value with both bit 52 and bit 53 set, so it has no
	/// coordinates of its own, only the base.
	/// </summary>
	internal static Expression2 CreateBaseOperand(CalendarInfo a)
	{
		return new IndirectOperand(a);
	}

	internal static Expression2 CreateNameOperand(string a)
	{
		return new LiteralOperand(a);
	}

    /// <summary>
    /// LiteralOperand's int constructor stores a + 1, so index 0 is kept as 1; the same holds for
    /// CreateSegmentOffsetOperand and CreateLabelOperand(int) only as far as their own constructors
    /// do.
    /// </summary>
    internal static Expression2 CreateNumberOperand(int a)
	{
		return new LiteralOperand(a);
	}

	internal static Expression2 CreateNamedOffsetOperand(CalendarInfo a, string b)
	{
		return new NamedOffsetOperand(a, b);
	}

	internal static Expression2 CreateSegmentOffsetOperand(CalendarInfo a, int b)
	{
		return new NamedOffsetOperand(a, b);
	}

	internal static Expression2 CreateStringPairOperand(string a, string b)
	{
		return new PrefixedStringOperand(a, b);
	}

    internal static Expression2 CreateLabelOperand(string a)
	{
		return new LabelOperand(a);
	}

	internal static Expression2 CreateLabelOperand(int a)
	{
		return new LabelOperand(a);
	}

	/// <summary>
	/// Tries four things in order. A base whose link kind is not Internal keeps the raw text. A
	/// match from ResolveSymbolReference comes next. Then the defined-name list is searched, scoped
	/// to a sheet. A name that is still not found either sets a parser error or is kept as its
	/// text.
	/// </summary>
	internal static Expression2 ResolveSymbolOperand(CalendarInfo a, string b, FormulaParser e)
	{
		if (a != null && a.GetLinkKind(e) != LinkKind.Internal)
		{
			return new NamedOffsetOperand(a, b);
		}
		Expression2 expression = ResolveSymbolReference(b, e);
		if (expression != null)
		{
			return expression;
		}
		// The name is normalized only in invariant-culture mode, and the normalized text is also
		// what an unresolved operand keeps below.
		if (e.UsesInvariantCulture)
		{
			b = e.Provider.GetSettings().GetNameNormalizer().Normalize(b);
		}
		// num is the sheet scope for the name search, with -1 meaning none. It is the base's first
		// sheet, where 65534 is mapped to -1, or the current sheet's index when there is no base.
		int num = -1;
		if (a != null)
		{
			num = a.GetCellRef(e).FirstSheet;
			if (num == 65534)
			{
				num = -1;
			}
		}
		else if (e.CurrentSheet != null)
		{
			num = e.CurrentSheet.GetIndex();
		}
		int num2 = e.Locale.GetNames().IndexOf(b, num, true);
		// On a miss, a name that starts with the pooled prefix is retried without its first six
		// characters.
		if (num2 < 0 && b.StartsWith(StringPool.Lookup(-187802117)))
		{
			num2 = e.Locale.GetNames().IndexOf(b.Substring(6), num, true);
		}
		// A found name becomes an index operand, stored one-based by LiteralOperand. With a base,
		// the index is kept alongside it.
		if (num2 > -1)
		{
			if (a != null)
			{
				return new NamedOffsetOperand(a, num2);
			}
			return new LiteralOperand(num2);
		}
		else
		{
			// Unless ignoreEmpty is set, NameEntry.GetNameError may reject the text. The error is
			// then recorded on the parser and null is returned, so callers must handle a null
			// operand.
			if (!e.ignoreEmpty)
			{
				string text = NameEntry.GetNameError(b, e.Locale);
				if (text != null)
				{
					e.SetError(text);
					return null;
				}
			}
			// Otherwise the unknown name is kept as its text, together with the base if there is
			// one.
			if (a != null)
			{
				return new NamedOffsetOperand(a, b);
			}
			return new LiteralOperand(b);
		}
	}

	/// <summary>
	/// In either slot context a miss sets a parser error before returning null.
	/// ResolveSymbolOperand treats every null the same way and goes on to the name search.
	/// </summary>
	internal static Expression2 ResolveSymbolReference(string a, FormulaParser b)
	{
		if (b.ContextKind == Context2.SheetName)
		{
			int num = ((EntryBase)b.ContextObject).IndexOfName(a);
			if (num < 0)
			{
				b.SetError(StringPool.Lookup(-187791601));
				return null;
			}
			return new SlotOperand(num);
		}
		else if (b.ContextKind == Context2.ScenarioName)
		{
			// This context looks the name up or adds it, so only a negative result from
			// FindOrAddName counts as a miss.
			int num2 = ((CellFormula)b.ContextObject).FindOrAddName(a);
			if (num2 < 0)
			{
				b.SetError(StringPool.Lookup(-187808684));
				return null;
			}
			return new SlotOperand(num2);
		}
		else
		{
			// Tables are keyed by upper-cased name. A table whose position is -1 is skipped and
			// null is returned.
			Table table = (Table)b.Locale.Tables[a.ToUpper()];
			if (table != null && table.GetPosition() != -1)
			{
				return TableReferences.Create(table);
			}
			return null;
		}
	}

	/// <summary>
	/// Picks the base by kind code: 250, 251 and 248 are the codes cast to OperandBase, PairOperand
	/// and LiteralOperand, and any other kind gives null.
	/// </summary>
	internal static CalendarInfo ExtractBase(Expression2 a)
	{
		if (a.ValueKind() == 250)
		{
			return ((OperandBase)a).GetBaseOperand();
		}
		if (a.ValueKind() == 251)
		{
			return ((PairOperand)a).GetBaseOperand();
		}
		if (a.ValueKind() == 248)
		{
			return ((LiteralOperand)a).GetBaseReference();
		}
		return null;
	}

	/// <summary>
	/// Only kinds 250 and 251 have coordinates that can become an area token; any other kind gives
	/// null.
	/// </summary>
	internal static AreaToken ExtractReader(Expression2 a, FormulaParser b)
	{
		if (a.ValueKind() == 250)
		{
			return ((OperandBase)a).ToAreaToken(b);
		}
		if (a.ValueKind() == 251)
		{
			return ((PairOperand)a).ToAreaToken(b);
		}
		return null;
	}

	/// <summary>
	/// Both arguments must be OperandBase instances, and BaseOffsetOperand qualifies. They are
	/// paired only when bits 52 and 53 agree: a cell with a cell, a whole row with a whole row, or
	/// a whole column with a whole column. Any other mix gives null. The first argument becomes
	/// Low.
	/// </summary>
	internal static Expression2 CombinePairs(Expression2 a, Expression2 b)
	{
		long num = ((OperandBase)a).encoded;
		long num2 = ((OperandBase)b).encoded;
		if ((num & 13510798882111488L) == (num2 & 13510798882111488L))
		{
			return new PairOperand(num, num2);
		}
		return null;
	}

	/// <summary>
	/// Joins two operands of the same kind into one pair. Kinds 36, 68 and 100 join directly. Kinds
	/// 58, 90 and 122 are cast to BaseOffsetOperand and join only when both bases have the same
	/// index. Different kinds, or any other kind, give null.
	/// </summary>
	internal static Expression2 MergeOperands(Expression2 a, Expression2 b)
	{
		if (a.ValueKind() == b.ValueKind())
		{
			byte b2 = a.ValueKind();
			if (b2 <= 68)
			{
				switch (b2)
				{
				case 36:
				case 68:
					return OperandEncoder.CombinePairs(a, b);
				case 58:
				{
					BaseOffsetOperand first = (BaseOffsetOperand)a;
					BaseOffsetOperand second = (BaseOffsetOperand)b;
					if (first.GetBaseOperand().GetIndex() == second.GetBaseOperand().GetIndex())
					{
						return OperandEncoder.CombinePairs(a, b);
					}
					break;
				}
				}
			}
			else
			{
				switch (b2)
				{
				case 90:
				case 122:
				{
					BaseOffsetOperand first = (BaseOffsetOperand)a;
					BaseOffsetOperand second = (BaseOffsetOperand)b;
					if (first.GetBaseOperand().GetIndex() == second.GetBaseOperand().GetIndex())
					{
						return OperandEncoder.CombinePairs(a, b);
					}
					break;
				}
				case 100:
					return OperandEncoder.CombinePairs(a, b);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Attaches base a to an operand that has none and keeps its coordinates or name. Kind 250
	/// becomes BaseOffsetOperand and 251 becomes IndexedPairOperand. Kind 248 becomes
	/// NamedOffsetOperand through the copy constructor, which keeps the value and the flags.
	/// Anything else gives null.
	/// </summary>
	internal static Expression2 RebaseOperand(CalendarInfo a, Expression2 b)
	{
		byte b2 = b.ValueKind();
		if (b2 != 250)
		{
			if (b2 != 251)
			{
				if (b2 != 248)
				{
					return null;
				}
				return new NamedOffsetOperand(a, (LiteralOperand)b);
			}
			else
			{
				PairOperand pair = (PairOperand)b;
				return new IndexedPairOperand(a, pair.Low, pair.High);
			}
		}
		else
		{
			OperandBase operand = (OperandBase)b;
			return new BaseOffsetOperand(a, operand.encoded);
		}
	}

	/// <summary>
	/// Parses A1 text a[b..e) into the packed form. r is the highest allowed one-based column
	/// number, g the highest row, and b &lt; e is required. Every failure returns bit 52 | bit 53.
	/// Example "B3": the letters give column 2 and the digits give row 3, so the result is 2 | 1
	/// &lt;&lt; 32 | bit 46 | bit 47. Both marks are set because neither part had a '$'.
	/// </summary>
	public static long ParseCellReference(char[] a, int b, int e, int g, int r)
	{
		// flag stays true while the column is relative; a leading '$' clears it, and a '$' with
		// nothing after it fails.
		bool flag;
		if (a[b] == '$')
		{
			flag = false;
			b++;
			if (b >= e)
			{
				return 13510798882111488L;
			}
		}
		else
		{
			flag = true;
		}
		int num = 0;
		// OR with 32 folds ASCII upper case to lower case. Letters accumulate in bijective base
		// 26: A=1, Z=26, AA=27.
		char c = (char)(a[ b] | 32);
		while (c >= 'a' && c <= 'z')
		{
			num = num * 26 + (int)c - 97 + 1;
			// The limit is checked after every letter, so a long run of letters fails before num
			// can overflow.
			if (num > r)
			{
				return 13510798882111488L;
			}
			b++;
			// Text made only of letters is a whole column: the zero-based column in the upper
			// half, bit 53, and bit 46 when relative. "C" gives 2 << 32 | bit 53 | bit 46.
			if (b >= e)
			{
				long num2 = (long)(num - 1);
				num2 <<= 32;
				num2 |= 9007199254740992L;
				if (flag)
				{
					num2 |= 70368744177664L;
				}
				return num2;
			}
			c = (char)(a[ b] | 32);
		}
		bool flag2;
		// With no letters num falls to -1, which is the row-only case. The '$' already consumed
		// then belongs to the row, so its state moves to flag2 and the column mark is dropped.
		if (--num < 0)
		{
			flag2 = flag;
			flag = false;
		}
		else if (a[ b] == '$')
		{
			flag2 = false;
			b++;
			if (b >= e)
			{
				return 13510798882111488L;
			}
		}
		else
		{
			flag2 = true;
		}
		int num3 = 0;
		c = a[ b];
		while (c >= '0' && c <= '9')
		{
			num3 = num3 * 10 + (int)c - 48;
			if (num3 > g)
			{
				return 13510798882111488L;
			}
			b++;
			if (b >= e)
			{
				// Row 0 is rejected because the text is one-based; the stored row is zero-based.
				if (num3 < 1)
				{
					return 13510798882111488L;
				}
				long num2 = (long)(num3 - 1);
				// Row-only text such as "5" gets bit 52 and no column.
				if (num < 0)
				{
					num2 |= 4503599627370496L;
				}
				else
				{
					num2 |= (long)num << 32;
					if (flag)
					{
						num2 |= 70368744177664L;
					}
				}
				if (flag2)
				{
					num2 |= 140737488355328L;
				}
				return num2;
			}
			else
			{
				c = a[ b];
			}
		}
		// Reached when the digits are followed by another character, or when no digit follows the
		// column letters.
		return 13510798882111488L;
	}

	/// <summary>
	/// Parses R1C1 text b[e..g) into the packed form, using a.BaseRow and a.BaseColumn for relative
	/// parts. With a.trimValues the row letter is 'z' and the column letter 's'; otherwise they are
	/// 'r' and 'c', in either case. "R" alone is the current row as a relative whole row, and "C"
	/// alone is the current column.
	/// </summary>
	public static long ParseR1C1Reference(ConfigurationBase a, char[] b, int e, int g)
	{
		// flag is true when the text starts with the column letter, which makes it a column-only
		// reference; flag2 records a '-' inside brackets.
		bool flag = false;
		bool flag2 = false;
		char c = (char)(b[ e] | 32);
		if (a.trimValues)
		{
			if (c == 's')
			{
				flag = true;
			}
			else if (c != 'z')
			{
				return 13510798882111488L;
			}
		}
		else if (c == 'c')
		{
			flag = true;
		}
		else if (c != 'r')
		{
			return 13510798882111488L;
		}
		e++;
		if (e == g)
		{
			if (!flag)
			{
				return OperandEncoder.EncodeBaseOperand(a.BaseRow, true);
			}
			return OperandEncoder.EncodeOffsetOperand((int)a.BaseColumn, true);
		}
		else
		{
			bool flag3 = false;
			c = b[ e];
			// A '[' makes the number a relative offset (flag3). A bracket or sign with nothing
			// after it fails.
			if (c == '[')
			{
				flag3 = true;
				e++;
				if (e == g)
				{
					return 13510798882111488L;
				}
				c = b[ e];
				if (c == '-')
				{
					e++;
					if (e == g)
					{
						return 13510798882111488L;
					}
					c = b[ e];
					flag2 = true;
				}
				else if (c == '+')
				{
					e++;
					if (e == g)
					{
						return 13510798882111488L;
					}
					c = b[ e];
				}
			}
			int num2;
			int num;
			if (c >= '0' && c <= '9')
			{
				num = (int)c - 48;
				// Limits for the number are 255 columns or 65535 rows when QuotedOutput is set
				// outside the Extended dialect, and 16383 or 1048575 otherwise. Absolute numbers
				// are one-based, so they may be one larger.
				if (a.QuotedOutput && a.Dialect != ParseMode2.Extended)
				{
					num2 = (flag ? 255 : 65535);
				}
				else
				{
					num2 = (flag ? 16383 : 1048575);
				}
				if (!flag3)
				{
					num2++;
				}
				// The loop runs while num stays within the limit. Leaving it without setting
				// rowParsed means the number was too large.
				bool rowParsed = false;
				do
				{
					e++;
					// The text ending right after the digits is valid only without an open
					// bracket. The one-based number becomes zero-based and is returned as an
					// absolute whole row or whole column.
					if (e == g)
					{
						if (flag3)
						{
							return 13510798882111488L;
						}
						if (--num < 0)
						{
							return 13510798882111488L;
						}
						if (!flag)
						{
							return OperandEncoder.EncodeBaseOperand(num, false);
						}
						return OperandEncoder.EncodeOffsetOperand(num, false);
					}
					else
					{
						c = b[ e];
						// A non-digit ends the number. Inside brackets it must be ']', which is
						// consumed.
						if (c < '0' || c > '9')
						{
							if (flag3)
							{
								if (c != ']')
								{
									return 13510798882111488L;
								}
								e++;
							}
							// A column-only reference must end here. A relative offset is added to
							// or subtracted from BaseColumn and wrapped by MaxFieldLength + 1.
							// With BaseColumn 2, MaxFieldLength 16383 and "C[-5]", -3 becomes
							// 16381. An absolute column 0 fails.
							if (flag)
							{
								if (e != g)
								{
									return 13510798882111488L;
								}
								if (flag3)
								{
									if (flag2)
									{
										num = (int)a.BaseColumn - num;
									}
									else
									{
										num = (int)a.BaseColumn + num;
									}
									if (num < 0)
									{
										num++;
										num += a.MaxFieldLength;
									}
									else if (num > a.MaxFieldLength)
									{
										num--;
										num -= a.MaxFieldLength;
									}
								}
								else
								{
									if (num == 0)
									{
										return 13510798882111488L;
									}
									num--;
								}
								return OperandEncoder.EncodeOffsetOperand(num, flag3);
							}
							else
							{
								// Rows use BaseRow and wrap by MaxColumns + 1 in the same way, and
								// an absolute row 0 fails. The character that ended the number is
								// not consumed unless it was ']', so it is read next as the column
								// letter.
								if (flag3)
								{
									if (flag2)
									{
										num = (int)a.BaseRow - num;
									}
									else
									{
										num = (int)a.BaseRow + num;
									}
									if (num < 0)
									{
										num++;
										num += a.MaxColumns;
									}
									else if (num > a.MaxColumns)
									{
										num--;
										num -= a.MaxColumns;
									}
								}
								else if (--num < 0)
								{
									return 13510798882111488L;
								}
							}
							rowParsed = true;
							break;
						}
						num *= 10;
						num += (int)(c - '0');
					}
				}
				while (num <= num2);
				if (!rowParsed)
				{
					return 13510798882111488L;
				}
			}
			else
			{
				if (flag)
				{
					return 13510798882111488L;
				}
				flag3 = true;
				num = (int)a.BaseRow;
			}
			// A row part only, such as "R2" or "R[1]", is returned as a whole row.
			if (e == g)
			{
				return OperandEncoder.EncodeBaseOperand(num, flag3);
			}
			c = (char)(b[ e] | 32);
			if (a.trimValues)
			{
				if (c != 's')
				{
					return 13510798882111488L;
				}
			}
			else if (c != 'c')
			{
				return 13510798882111488L;
			}
			e++;
			if (e == g)
			{
				// A column letter with nothing after it means the current column, relative.
				return OperandEncoder.EncodeIndexedOperand(num, flag3, (int)a.BaseColumn, true);
			}
			// The column part repeats the bracket and sign handling, and flag4 marks it as
			// bracketed. Empty brackets, as in "C[]", take BaseColumn without the relative mark
			// and must end the text.
			bool firstRelative = flag3;
			bool flag4 = false;
			flag2 = false;
			c = b[ e];
			if (c == '[')
			{
				flag4 = true;
				e++;
				if (e == g)
				{
					return 13510798882111488L;
				}
				c = b[ e];
				if (c == '-')
				{
					e++;
					if (e == g)
					{
						return 13510798882111488L;
					}
					c = b[ e];
					flag2 = true;
				}
				else if (c == '+')
				{
					e++;
					if (e == g)
					{
						return 13510798882111488L;
					}
					c = b[ e];
				}
				if (c == ']')
				{
					if (e + 1 != g)
					{
						return 13510798882111488L;
					}
					return OperandEncoder.EncodeIndexedOperand(num, firstRelative, (int)a.BaseColumn, false);
				}
			}
			if (c >= '0' && c <= '9')
			{
				// The column limit is 255 or 16383 under the same rule as the row, and one larger
				// when absolute.
				int firstValue = num;
				num = (int)(c - '0');
				int num3;
				if (a.QuotedOutput && a.Dialect != ParseMode2.Extended)
				{
					num3 = 255;
				}
				else
				{
					num3 = 16383;
				}
				if (!flag4)
				{
					num3++;
				}
				do
				{
					e++;
					// Example "R2C3": the row gave 1, this branch turns 3 into 2, and the result
					// is 1 | 2 << 32 with no relative marks.
					if (e == g)
					{
						if (flag4)
						{
							return 13510798882111488L;
						}
						if (--num < 0)
						{
							return 13510798882111488L;
						}
						return OperandEncoder.EncodeIndexedOperand(firstValue, firstRelative, num, false);
					}
					else
					{
						c = b[ e];
						// A non-digit is valid only as the closing ']' of a bracketed offset, and
						// it must be the last character. The offset is then applied to BaseColumn
						// and wrapped as for a column-only reference. "R[-1]C[1]" with BaseRow 5
						// and BaseColumn 3 gives row 4 and column 4, both relative.
						if (c < '0' || c > '9')
						{
							if (!flag4 || c != ']' || e + 1 != g)
							{
								return 13510798882111488L;
							}
							if (flag2)
							{
								num = (int)a.BaseColumn - num;
							}
							else
							{
								num = (int)a.BaseColumn + num;
							}
							if (num < 0)
							{
								num++;
								num += a.MaxFieldLength;
							}
							else if (num > a.MaxFieldLength)
							{
								num--;
								num -= a.MaxFieldLength;
							}
							return OperandEncoder.EncodeIndexedOperand(firstValue, firstRelative, num, true);
						}
						num *= 10;
						num += (int)(c - '0');
					}
				}
				while (num <= num3);
				// The column number went past its limit.
				return 13510798882111488L;
			}
			// The column letter is followed by neither a digit nor a usable bracket.
			return 13510798882111488L;
		}
	}

	/// <summary>
	/// Resolves reference text b to a base. e is the position of the character that splits b into a
	/// first and a last sheet name, or it is negative for a single name; g is passed on to the link
	/// and sheet-range lookups. The forms are tried in order: a numbered external link "[n]...", a
	/// bracketed workbook name, a self-link sheet range, and finally all of b as a workbook name.
	/// </summary>
	public static CalendarInfo ResolveReference(FormulaParser a, string b, int e, bool g)
	{
		// The digits between the leading '[' and the first ']' must form a link number. The number
		// may not exceed the link count and may equal it only for the MB kind. Under MB it is
		// one-based and is reduced by one. With three links, "[2]S" selects index 2, or 1 under
		// MB.
		if (a.AllowMultiline && b[0] == '[')
		{
			int count = a.Locale.GetExternalLinks().Count;
			if (count > 0)
			{
				int num = b.IndexOf(']');
				if (num > 1 && e < 0 || num < e)
				{
					int num2 = 0;
					for (int i = 1; i < num; i++)
					{
						char c = b[ i];
						if (c < '0' || c > '9')
						{
							num2 = -1;
							break;
						}
						num2 = num2 * 10 + ((int)c - 48);
						if (num2 > count)
						{
							num2 = -1;
							break;
						}
						if (num2 == count && a.Kind != DocumentFormat2.MB)
						{
							num2 = -1;
							break;
						}
					}
					if (num2 > -1)
					{
						if (num2 > 0 && a.Kind == DocumentFormat2.MB)
						{
							num2--;
						}
						if (e < 0)
						{
							return OperandEncoder.ResolveIndexedReference(a, b, num2, b.Substring(num + 1), null, g);
						}
						return OperandEncoder.ResolveIndexedReference(a, b, num2, b.Substring(num + 1, e - num - 1), b.Substring(e + 1), g);
					}
				}
			}
		}
		// The '[' must sit at least two characters before the ']'. For "pre[Book]S1?S2" with e at
		// the separator, the brackets are removed to give the workbook "preBook", and the sheets
		// are "S1" and "S2".
		if (e > -1)
		{
			int num3 = b.LastIndexOf(']', e - 1);
			if (num3 > 1)
			{
				int num4 = b.LastIndexOf('[', num3 - 2);
				if (num4 > -1)
				{
					string text;
					if (num4 != 0)
					{
						text = b.Substring(0, num4) + b.Substring(num4 + 1, num3 - num4 - 1);
					}
					else
					{
						text = b.Substring(1, num3 - 1);
					}
					return OperandEncoder.ResolveNamedReference(a, b, text, b.Substring(num3 + 1, e - num3 - 1), b.Substring(e + 1), g);
				}
			}
			// Without a bracketed workbook, the two halves are tried first as sheets of the self
			// link.
			CalendarInfo reference = OperandEncoder.ResolveIndexedReference(a, b, a.Locale.GetSelfLinkIndex(), b.Substring(0, e), b.Substring(e + 1), g);
			if (reference != null)
			{
				return reference;
			}
			// If that fails, all of b becomes the workbook name. The part after the separator
			// becomes the sheet, cut at its last '.' when that '.' is past the first character,
			// and cut to at most 31 characters. "x?y.z" gives the sheet "y".
			string text2 = b.Substring(e + 1);
			int num5 = text2.LastIndexOf('.');
			if (num5 > 0)
			{
				text2 = text2.Substring(0, Math.Min(num5, 31));
			}
			else if (text2.Length > 31)
			{
				text2 = text2.Substring(0, 31);
			}
			return OperandEncoder.ResolveNamedReference(a, b, b, text2, null, g);
		}
		else
		{
			// For a single name, a bracketed workbook part is stripped the same way and the text
			// after ']' is the sheet. Without one, b is taken as a workbook name with no sheet.
			int num6 = b.LastIndexOf(']');
			if (num6 > 1)
			{
				int num7 = b.LastIndexOf('[', num6 - 2);
				if (num7 > -1)
				{
					string text3 = null;
					if (num7 != 0)
					{
						text3 = b.Substring(0, num7) + b.Substring(num7 + 1, num6 - num7 - 1);
					}
					else
					{
						text3 = b.Substring(1, num6 - 1);
					}
					return OperandEncoder.ResolveNamedReference(a, b, text3, b.Substring(num6 + 1), null, g);
				}
			}
			return OperandEncoder.ResolveNamedReference(a, b, b, null, null, g);
		}
	}

	/// <summary>
	/// A link index of -2 gets a base built from the raw texts instead of a table entry. No first
	/// sheet name gives a book-level reference. For the self link, a two-sheet name is first looked
	/// up in the parser's cache under both names joined by the pooled separator.
	/// </summary>
	public static CalendarInfo ResolveNamedReference(FormulaParser a, string b, string e, string g, string r, bool t)
	{
		int num = a.GetLinkIndex(e, t, g);
		if (num == -2)
		{
			return CalendarInfo.Create(b, e, g, r);
		}
		if (num == a.Locale.GetSelfLinkIndex())
		{
			if (string.IsNullOrEmpty(g))
			{
				return CalendarInfo.Create((short)a.Locale.GetRefTable().GetBookReference(num, true));
			}
			if (!string.IsNullOrEmpty(r))
			{
				CalendarInfo reference = a.GetCachedReference(g + StringPool.Lookup(-187745934) + r);
				if (reference != null)
				{
					return reference;
				}
			}
			return OperandEncoder.ResolveIndexedReference(a, b, num, g, r, t);
		}
		else
		{
			if (string.IsNullOrEmpty(g))
			{
				return CalendarInfo.Create((short)a.Locale.GetRefTable().GetBookReference(num, true));
			}
			return OperandEncoder.ResolveIndexedReference(a, b, num, g, r, t);
		}
	}

	/// <summary>
	/// Maps link index e and sheet names g (first) and r (last) to a base, and an empty g means the
	/// whole book. A single sheet, where r is empty or equals g ignoring case, is looked up in the
	/// parser cache for the self link and in the link's sheet names otherwise. t lets missing
	/// external sheets be appended and entries be created. Without t, a missing sheet or a negative
	/// GetSheetRangeReference result gives a base built from the texts.
	/// </summary>
	public static CalendarInfo ResolveIndexedReference(FormulaParser a, string b, int e, string g, string r, bool t)
	{
		if (string.IsNullOrEmpty(g))
		{
			return CalendarInfo.Create((short)a.Locale.GetRefTable().GetBookReference(e, true));
		}
		NameDefinition link = a.Locale.GetExternalLinks()[ e];
		if (string.IsNullOrEmpty(r) || StringHelpers.EqualsIgnoreCase(g, r))
		{
			if (link.IsSelfReference())
			{
				// Outside deferred mode the cached value is returned as it is, and it may be null.
				if (!a.IsDeferred)
				{
					return a.GetCachedReference(g);
				}
				CalendarInfo reference = a.GetCachedReference(g);
				if (reference != null)
				{
					return reference;
				}
				return CalendarInfo.Create(b, a.Locale.GetSelfLinkIndex(), g, r);
			}
			else
			{
				if (link.GetSheetNames() != null && link.GetSheetNames().Length != 0)
				{
					for (int i = 0; i < link.GetSheetNames().Length; i++)
					{
						if (StringHelpers.EqualsIgnoreCase(link.GetSheetNames()[ i], g))
						{
							if (t)
							{
								return CalendarInfo.Create((short)a.Locale.GetRefTable().GetSheetRangeReference(e, i, i, true));
							}
							int num = a.Locale.GetRefTable().GetSheetRangeReference(e, i, i, false);
							if (num < 0)
							{
								return CalendarInfo.Create(b, e, g, r);
							}
							return CalendarInfo.Create((short)num);
						}
					}
				}
				if (t)
				{
					link.AddSheetName(g);
					int num2 = link.GetSheetNames().Length - 1;
					return CalendarInfo.Create((short)a.Locale.GetRefTable().GetSheetRangeReference(e, num2, num2));
				}
				return CalendarInfo.Create(b, e, g, r);
			}
		}
		else
		{
			// For a self-link range, each end must be a cached, valid base whose table entry
			// belongs to the self link, or to a link marked as self reference, and spans one
			// sheet. Otherwise the result is null, or a text-built base in deferred mode. The
			// range then runs from the first end's sheet to the last end's.
			if (link.IsSelfReference())
			{
				CalendarInfo reference2 = a.GetCachedReference(g);
				if (reference2 == null || reference2.IsInvalid())
				{
					if (!a.IsDeferred)
					{
						return null;
					}
					return CalendarInfo.Create(b, a.Locale.GetSelfLinkIndex(), g, r);
				}
				else
				{
					RefTable refTable = a.Locale.GetRefTable();
					// The low 16 bits of a base index select its entry in the reference table.
					CellRef cellRef = refTable[ (int)reference2.GetIndex() & 65535];
					if ((int)cellRef.LinkIndex != a.Locale.GetSelfLinkIndex() && !a.Locale.GetExternalLinks()[ (int)cellRef.LinkIndex].IsSelfReference())
					{
						return null;
					}
					int firstSheet = (int)cellRef.FirstSheet;
					if (cellRef.LastSheet != firstSheet)
					{
						return null;
					}
					reference2 = a.GetCachedReference(r);
					if (reference2 == null || reference2.IsInvalid())
					{
						if (!a.IsDeferred)
						{
							return null;
						}
						return CalendarInfo.Create(b, a.Locale.GetSelfLinkIndex(), g, r);
					}
					else
					{
						cellRef = refTable[ (int)reference2.GetIndex() & 65535];
						if ((int)cellRef.LinkIndex != a.Locale.GetSelfLinkIndex() && !a.Locale.GetExternalLinks()[ (int)cellRef.LinkIndex].IsSelfReference())
						{
							return null;
						}
						int firstSheet2 = (int)cellRef.FirstSheet;
						if (cellRef.LastSheet != firstSheet2)
						{
							return null;
						}
						if (t)
						{
							// t creates the sheet-range entry. Without t, a negative result means
							// there is no entry, and a base built from the link and sheet indexes
							// is returned.
							return CalendarInfo.Create((short)refTable.GetSheetRangeReference(e, firstSheet, firstSheet2, true));
						}
						int num3 = a.Locale.GetRefTable().GetSheetRangeReference(e, firstSheet, firstSheet2, false);
						if (num3 < 0)
						{
							return CalendarInfo.Create(b, e, firstSheet, firstSheet2);
						}
						return CalendarInfo.Create((short)num3);
					}
				}
			}
			else
			{
				// For an external range, one pass over the sheet names finds both ends in either
				// order. num4 holds g's index, and num5 holds r's index when r is seen first. The
				// range is always requested as g's index and then r's, even when r comes earlier.
				int num4 = -1;
				int num5 = -1;
				if (link.GetSheetNames() != null && link.GetSheetNames().Length != 0)
				{
					for (int j = 0; j < link.GetSheetNames().Length; j++)
					{
						if (num4 < 0)
						{
							if (StringHelpers.EqualsIgnoreCase(link.GetSheetNames()[ j], g))
							{
								if (num5 > -1)
								{
									if (t)
									{
										return CalendarInfo.Create((short)a.Locale.GetRefTable().GetSheetRangeReference(e, j, num5, true));
									}
									int num6 = a.Locale.GetRefTable().GetSheetRangeReference(e, j, num5, false);
									if (num6 < 0)
									{
										return CalendarInfo.Create(b, e, j, num5);
									}
									return CalendarInfo.Create((short)num6);
								}
								else
								{
									num4 = j;
								}
							}
							else if (num5 < 0 && StringHelpers.EqualsIgnoreCase(link.GetSheetNames()[ j], r))
							{
								num5 = j;
							}
						}
						else if (StringHelpers.EqualsIgnoreCase(link.GetSheetNames()[ j], r))
						{
							if (t)
							{
								return CalendarInfo.Create((short)a.Locale.GetRefTable().GetSheetRangeReference(e, num4, j, true));
							}
							int num7 = a.Locale.GetRefTable().GetSheetRangeReference(e, num4, j, false);
							if (num7 < 0)
							{
								return CalendarInfo.Create(b, e, num4, j);
							}
							return CalendarInfo.Create((short)num7);
						}
					}
				}
				// Reaching here means at least one end is missing. Without t nothing is added;
				// with t each missing name is appended and its new last index is used.
				if (!t)
				{
					return CalendarInfo.Create(b, e, g, r);
				}
				if (num4 < 0)
				{
					link.AddSheetName(g);
					num4 = link.GetSheetNames().Length - 1;
				}
				if (num5 < 0)
				{
					link.AddSheetName(r);
					num5 = link.GetSheetNames().Length - 1;
				}
				return CalendarInfo.Create((short)a.Locale.GetRefTable().GetSheetRangeReference(e, num4, num5));
			}
		}
	}

	/// <summary>
	/// Writes the row half of packed value a. When the parser writes relative offsets and bit 47 is
	/// set, it writes the row minus BaseRow, wrapping a negative difference by MaxColumns + 1;
	/// otherwise it writes the stored row. With BaseRow 10 and row 7, -3 becomes MaxColumns - 2.
	/// QuotedOutput writes 16 bits, and 32 bits are written otherwise.
	/// </summary>
	public static void WriteOperandLow(long a, FormulaParser b, ByteWriter2 e)
	{
		if (b.UseRelative && (a & 140737488355328L) != 0L)
		{
			int num = (int)(a & 4294967295L) - b.BaseRow;
			if (num < 0)
			{
				num++;
				num += b.MaxColumns;
			}
			if (b.QuotedOutput)
			{
				ByteWriter2 writer = e;
				writer.Position += ValueConverter.WriteInt16(e.Buffer, e.Position, (short)num);
				return;
			}
			ByteWriter2 writer2 = e;
			writer2.Position += ValueConverter.WriteInt32(e.Buffer, e.Position, num);
			return;
		}
		else
		{
			if (b.QuotedOutput)
			{
				ByteWriter2 writer3 = e;
				writer3.Position += ValueConverter.WriteInt16(e.Buffer, e.Position, (short)a);
				return;
			}
			ByteWriter2 writer4 = e;
			writer4.Position += ValueConverter.WriteInt32(e.Buffer, e.Position, (int)(a & 4294967295L));
			return;
		}
	}

	/// <summary>
	/// Writes the column half, where bits 32 to 45 hold the column (mask 16383). In relative mode
	/// with bit 46 set, the column minus BaseColumn is written, wrapped by MaxFieldLength + 1.
	/// QuotedOutput writes one byte of the offset and one byte holding bits 46 and 47 of a in its
	/// top two bits. Otherwise a 16-bit value is written, with those two bits as bits 14 and 15.
	/// </summary>
	public static void WriteOperandHigh(long a, FormulaParser b, ByteWriter2 e)
	{
		if (b.UseRelative && (a & 70368744177664L) != 0L)
		{
			int num = (int)(a >> 32 & 16383L) - b.BaseColumn;
			if (num < 0)
			{
				num++;
				num += b.MaxFieldLength;
			}
			if (b.QuotedOutput)
			{
				e.Buffer[ e.Position++]=(byte) num;
				byte[] array = e.Buffer;
				ByteWriter2 writer = e;
				int num2 = writer.Position;
				writer.Position = num2 + 1;
				array[ num2] = (byte)(a >> 40 & 192L);
				return;
			}
			ByteWriter2 writer2 = e;
			writer2.Position += ValueConverter.WriteInt16(e.Buffer, e.Position, (short)((long)num | (a >> 32 & 49152L)));
			return;
		}
		else
		{
			// In absolute mode the Dtr and Ftr contexts get the bare column. The others get bits
			// 32 to 47, so both marks travel as bits 14 and 15.
			if (b.ContextKind == Context2.Dtr || b.ContextKind == Context2.Ftr)
			{
				ByteWriter2 writer3 = e;
				writer3.Position += ValueConverter.WriteInt16(e.Buffer, e.Position, (short)(a >> 32 & 16383L));
				return;
			}
			ByteWriter2 writer4 = e;
			writer4.Position += ValueConverter.WriteInt16(e.Buffer, e.Position, (short)(a >> 32));
			return;
		}
	}

	/// <summary>
	/// Normalizes base a. Outside the Reference context, a base whose table entry has first sheet
	/// 65534 and whose link type is 0 is bound to a sheet named after the link's file name. That
	/// name is the text before the first '.', replaced by a pooled string when it is 32 characters
	/// or longer. The sheet is found ignoring case or appended, and a one-sheet range reference is
	/// returned. Every other base is returned normalized.
	/// </summary>
	internal static CalendarInfo ResolveDeferredName(CalendarInfo a, char[] b, FormulaParser e)
	{
		a = a.Normalize(e);
		if (e.ContextKind == Context2.Reference)
		{
			return a;
		}
		CellRef cellRef = e.Locale.GetRefTable()[ (int)a.GetIndex() & 65535];
		if (cellRef == null || cellRef.FirstSheet != 65534)
		{
			return a;
		}
		NameDefinition link = e.Locale.GetExternalLinks()[ (int)cellRef.LinkIndex];
		if (link.GetLinkType() != 0)
		{
			return a;
		}
		string text = PathUtil.GetFileName(link.GetPath());
		int num = text.IndexOf('.');
		if (num != -1)
		{
			text = text.Substring(0, num);
		}
		if (text.Length >= 32)
		{
			text = StringPool.Lookup(-187747210);
		}
		if (link.GetSheetNames() != null && link.GetSheetNames().Length != 0)
		{
			for (int i = 0; i < link.GetSheetNames().Length; i++)
			{
				if (StringHelpers.EqualsIgnoreCase(link.GetSheetNames()[ i], text))
				{
					return CalendarInfo.Create((short)e.Locale.GetRefTable().GetSheetRangeReference((int)cellRef.LinkIndex, i, i, true));
				}
			}
		}
		link.AddSheetName(text);
		int num2 = link.GetSheetNames().Length - 1;
		return CalendarInfo.Create((short)e.Locale.GetRefTable().GetSheetRangeReference((int)cellRef.LinkIndex, num2, num2));
	}

    private partial class LiteralOperand : ExpressionNode4
    {
        /// <summary>
        /// value holds either a name string or, from the int constructor, a number one above the
        /// argument: LiteralOperand(0) stores 1.
        /// </summary>
        public LiteralOperand(string a)
        {
            this.value = a;
        }

        public LiteralOperand(int a)
        {
            this.value = a + 1;
        }

        /// <summary>
        /// Used by RebaseOperand through NamedOffsetOperand; it shares the value object and copies
        /// the flags.
        /// </summary>
        public LiteralOperand(OperandEncoder.LiteralOperand a)
        {
            this.value = a.value;
            this.flags = a.flags;
        }

        internal int flags;

        /// <summary>
        /// value is typed as object so it can hold either the string or the boxed index.
        /// </summary>
        protected object value;
    }

    private sealed class BaseOffsetOperand : OperandEncoder.OperandBase
    {
        /// <summary>
        /// Holds a cell, whole row or whole column, packed in encoded, that belongs to a sheet or
        /// book base.
        /// </summary>
        public BaseOffsetOperand(CalendarInfo a, long b) : base(b)
        {
            this.baseOperand = a;
        }

        public override bool IsRegisterBase()
		{
			return true;
		}

        public override CalendarInfo GetBaseOperand()
		{
			return this.baseOperand;
		}

		/// <summary>
		/// Sizing pass that writes no bytes. The position moves 11 or 15 bytes when bit 52 or 53 is
		/// set and 7 or 9 otherwise, the smaller size under QuotedOutput. In deferred mode the base
		/// is rebound and its Reserve is called first.
		/// </summary>
		public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (this.flags != 0)
			{
				BitOps2.MeasureFlags(this.flags, e);
			}
			if (b.IsDeferred)
			{
				this.baseOperand = this.baseOperand.Rebind(b);
				this.baseOperand.Reserve(b, e);
			}
			if ((this.encoded & 13510798882111488L) != 0L)
			{
				ByteWriter2 writer = e;
				writer.Position += (b.QuotedOutput ? 11 : 15);
				return this;
			}
			ByteWriter2 writer2 = e;
			writer2.Position += (b.QuotedOutput ? 7 : 9);
			return this;
		}

		/// <summary>
		/// Writing pass. Whole-column and whole-row values use token 27 and a cell uses 26,
		/// combined with OperandClass &amp; 96 or, when OperandClass is 255, with GetCurrentState.
		/// In deferred mode the rebound base is written before the token, then byte 91 or 90 is
		/// stored and three bytes skipped. Otherwise the base goes through ResolveDeferredName and
		/// is written after the token byte. The coordinates follow.
		/// </summary>
		public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (this.flags != 0)
			{
				BitOps2.WriteFlags(this.flags, e, 0);
			}
			if (b.IsDeferred)
			{
				this.baseOperand = this.baseOperand.Rebind(b);
				this.baseOperand.Write(b, e);
			}
			else
			{
				this.baseOperand = OperandEncoder.ResolveDeferredName(this.baseOperand, a, b);
			}
			// Bit 53 is tested first, so a value with both bits set takes the whole-column path.
			if ((this.encoded & 9007199254740992L) != 0L)
			{
				if (b.IsDeferred)
				{
					e.Buffer[ e.Position]= 91;
					e.Position += 3;
				}
				else
				{
					if (b.OperandClass != 255)
					{
						e.Buffer[ e.Position]=(byte) (b.OperandClass & 96 | 27);
					}
					else
					{
						e.Buffer[ e.Position]=(byte) (27 | b.GetCurrentState());
					}
					ByteWriter2 writer = e;
					writer.Position++;
					this.baseOperand = this.baseOperand.Write(b, e);
				}
				this.WriteWholeColumn(b, e);
			}
			else if ((this.encoded & 4503599627370496L) != 0L)
			{
				if (b.IsDeferred)
				{
					e.Buffer[ e.Position]= 91;
					e.Position += 3;
				}
				else
				{
					if (b.OperandClass != 255)
					{
						e.Buffer[ e.Position]=(byte) (b.OperandClass & 96 | 27);
					}
					else
					{
						e.Buffer[ e.Position]=(byte) (27 | b.GetCurrentState());
					}
					ByteWriter2 writer2 = e;
					writer2.Position++;
					this.baseOperand = this.baseOperand.Write(b, e);
				}
				this.WriteWholeRow(b, e);
			}
			else
			{
				if (b.IsDeferred)
				{
					e.Buffer[ e.Position]= 90;
					e.Position += 3;
				}
				else
				{
					if (b.OperandClass != 255)
					{
						e.Buffer[ e.Position]=(byte) (b.OperandClass & 96 | 26);
					}
					else
					{
						e.Buffer[ e.Position]=(byte) (26 | b.GetCurrentState());
					}
					ByteWriter2 writer3 = e;
					writer3.Position++;
					this.baseOperand = this.baseOperand.Write(b, e);
				}
				OperandEncoder.WriteOperandLow(this.encoded, b, e);
				OperandEncoder.WriteOperandHigh(this.encoded, b, e);
			}
			return this;
		}

		/// <summary>
		/// Builds the area token from the coordinates, then attaches the reference-table entry
		/// chosen by the low 16 bits of the normalized base's index.
		/// </summary>
		public override AreaToken Resolve(FormulaParser a)
		{
			AreaToken areaToken = this.ToAreaToken(a);
			this.baseOperand = this.baseOperand.Normalize(a);
			return areaToken.WithReference(a.Locale.GetRefTable()[ (int)this.baseOperand.GetIndex() & 65535]);
		}

		/// <summary>
		/// The text form is the base's text, '!', and then the cell as written by AppendCell.
		/// </summary>
		public override void AppendToWithContext(char[] a, FormulaParser b, StringBuilder e)
		{
			if (this.flags != 0)
			{
				BitOps2.AppendFlags(this.flags, e);
			}
			this.baseOperand.AppendTo(b, e);
			e.Append('!');
			OperandEncoder.OperandBase.AppendCell(this.encoded, e);
		}

		/// <summary>
		/// The debug form wraps the base's own string conversion in pooled strings before appending
		/// the cell.
		/// </summary>
		public override void AppendTo(StringBuilder a)
		{
			if (this.flags != 0)
			{
				BitOps2.AppendFlags(this.flags, a);
			}
			a.Append(StringPool.Lookup(-187791496));
			a.Append(this.baseOperand);
			a.Append(StringPool.Lookup(-187802551));
			OperandEncoder.OperandBase.AppendCell(this.encoded, a);
		}

        private CalendarInfo baseOperand;
    }

    private sealed class NamedOffsetOperand : OperandEncoder.LiteralOperand
    {
        /// <summary>
        /// Holds a name, kept as text or as a one-based index through LiteralOperand, qualified by
        /// a base.
        /// </summary>
        public NamedOffsetOperand(CalendarInfo a, string b) : base(b)
        {
            this.baseOperand = a;
        }

        public NamedOffsetOperand(CalendarInfo a, int b) : base(b)
        {
            this.baseOperand = a;
        }

        public NamedOffsetOperand(CalendarInfo a, OperandEncoder.LiteralOperand b) : base(b)
        {
            this.baseOperand = a;
        }

        private CalendarInfo baseOperand;
    }

    private partial class OperandBase : ExpressionNode4
    {
        /// <summary>
        /// encoded uses the layout produced by EncodeBaseOperand, EncodeOffsetOperand and
        /// EncodeIndexedOperand; flags is passed to BitOps2 by subclasses when nonzero.
        /// </summary>
        internal OperandBase(long a)
        {
            this.encoded = a;
        }

        internal int flags;

        internal long encoded;
    }

    private sealed class IndirectOperand : OperandEncoder.OperandBase
    {
        /// <summary>
        /// Starts with both bit 52 and bit 53 set, the value ParseCellReference returns on failure,
        /// so the node has no coordinates. Resolve reports an error and ParseSimple yields the
        /// invalid-reference value.
        /// </summary>
        internal IndirectOperand(CalendarInfo a) : base(13510798882111488L)
        {
            this.baseOperand = a;
        }

        public override bool IsRegisterBase()
		{
			return true;
		}

        /// <summary>
        /// Unlike BaseOffsetOperand, the fixed 7 or 9 bytes are skipped before the deferred base is
        /// rebound and reserved.
        /// </summary>
        public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (this.flags != 0)
			{
				BitOps2.MeasureFlags(this.flags, e);
			}
			ByteWriter2 writer = e;
			writer.Position += (b.QuotedOutput ? 7 : 9);
			if (b.IsDeferred)
			{
				this.baseOperand = this.baseOperand.Rebind(b);
				this.baseOperand.Reserve(b, e);
			}
			return this;
		}

		/// <summary>
		/// Deferred mode stores byte 92 before the rebound base is written. Otherwise token 28
		/// takes OperandClass &amp; 96 or, when OperandClass is 255, DefaultOperandClass rather
		/// than GetCurrentState. A further 4 or 6 bytes are then skipped without being written.
		/// </summary>
		public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (this.flags != 0)
			{
				BitOps2.WriteFlags(this.flags, e, 0);
			}
			if (b.IsDeferred)
			{
				e.Buffer[ e.Position]= 92;
				ByteWriter2 writer = e;
				writer.Position++;
				this.baseOperand = this.baseOperand.Rebind(b);
				this.baseOperand.Write(b, e);
			}
			else
			{
				if (b.OperandClass != 255)
				{
					e.Buffer[ e.Position]=(byte) (b.OperandClass & 96 | 28);
				}
				else
				{
					e.Buffer[ e.Position]=(byte) (28 | b.DefaultOperandClass);
				}
				ByteWriter2 writer2 = e;
				writer2.Position++;
				this.baseOperand = this.baseOperand.Write(b, e);
			}
			ByteWriter2 writer3 = e;
			writer3.Position += (b.QuotedOutput ? 4 : 6);
			return this;
		}

		public override AreaToken Resolve(FormulaParser a)
		{
			a.ReportError(StringPool.Lookup(-187791531));
			return null;
		}

		public override Cell2 ParseSimple(char[] a, FormulaParser b)
		{
			return ErrorValue.InvalidReference;
		}

		public override void AppendToWithContext(char[] a, FormulaParser b, StringBuilder e)
		{
			if (this.flags != 0)
			{
				BitOps2.AppendFlags(this.flags, e);
			}
			this.baseOperand.AppendTo(b, e);
			e.Append(StringPool.Lookup(-187807438));
		}

		public override void AppendTo(StringBuilder a)
		{
			if (this.flags != 0)
			{
				BitOps2.AppendFlags(this.flags, a);
			}
			a.Append(StringPool.Lookup(-187791571));
			a.Append(this.baseOperand);
			a.Append(StringPool.Lookup(-187791559));
		}

        private CalendarInfo baseOperand;
    }

    private partial class PairOperand : ExpressionNode4
    {
        /// <summary>
        /// Low and High are two packed values, the first and last corner of an area.
        /// </summary>
        internal PairOperand(long a, long b)
        {
            this.Low = a;
            this.High = b;
        }

        public readonly long Low;

        public readonly long High;

        internal int flags;
    }

    private sealed class PrefixedStringOperand : OperandEncoder.LiteralOperand
    {
        /// <summary>
        /// value comes from b through LiteralOperand, and a is kept separately as prefix.
        /// </summary>
        public PrefixedStringOperand(string a, string b) : base(b)
        {
            this.prefix = a;
        }

        private string prefix;
    }

    private sealed class IndexedPairOperand : OperandEncoder.PairOperand
    {
        /// <summary>
        /// Holds an area from Low to High on a base.
        /// </summary>
        public IndexedPairOperand(CalendarInfo a, long b, long e) : base(b, e)
        {
            this.baseOperand = a;
        }

        public override bool HasBaseOperand()
		{
			return true;
		}

		public override CalendarInfo GetBaseOperand()
		{
			return this.baseOperand;
		}

		/// <summary>
		/// Sizing pass: 11 or 15 bytes, after the rebound base is reserved in deferred mode.
		/// </summary>
		public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (this.flags != 0)
			{
				BitOps2.MeasureFlags(this.flags, e);
			}
			if (b.IsDeferred)
			{
				this.baseOperand = this.baseOperand.Rebind(b);
				this.baseOperand.Reserve(b, e);
			}
			int num = e.Position + (b.QuotedOutput ? 11 : 15);
			e.Position = num;
			return this;
		}

		/// <summary>
		/// In deferred mode, byte 91 is stored and one more byte skipped before the rebound base is
		/// written. Otherwise token 27 with class bits is written, then the base, and the position
		/// steps back one byte. The byte at the position where WriteArea starts is saved and
		/// restored afterwards, so WriteArea's first byte is replaced by what was there before.
		/// </summary>
		public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (this.flags != 0)
			{
				BitOps2.WriteFlags(this.flags, e, 0);
			}
			if (b.IsDeferred)
			{
				byte[] array = e.Buffer;
				ByteWriter2 writer = e;
				int num = writer.Position;
				writer.Position = num + 1;
				array[ num] = 91;
				e.Position++;
				this.baseOperand = this.baseOperand.Rebind(b);
				this.baseOperand.Write(b, e);
			}
			else
			{
				this.baseOperand = OperandEncoder.ResolveDeferredName(this.baseOperand, a, b);
				if (b.OperandClass != 255)
				{
					e.Buffer[ e.Position]=(byte) (b.OperandClass & 96 | 27);
				}
				else
				{
					e.Buffer[ e.Position]=(byte) (27 | b.GetCurrentState());
				}
				ByteWriter2 writer2 = e;
				writer2.Position++;
				this.baseOperand = this.baseOperand.Write(b, e);
				e.Position--;
			}
			int position = e.Position;
			byte b2 = e.Buffer[ position];
			this.WriteArea(b, e);
			e.Buffer[ position]= b2;
			return this;
		}

		/// <summary>
		/// Like BaseOffsetOperand.Resolve, it normalizes the base and attaches the table entry
		/// chosen by the low 16 bits of its index.
		/// </summary>
		public override AreaToken Resolve(FormulaParser a)
		{
			AreaToken areaToken = this.ToAreaToken(a);
			this.baseOperand = this.baseOperand.Normalize(a);
			return areaToken.WithReference(a.Locale.GetRefTable()[ (int)this.baseOperand.GetIndex() & 65535]);
		}

		/// <summary>
		/// The text form is base!first:last, with each corner written by AppendCell.
		/// </summary>
		public override void AppendToWithContext(char[] a, FormulaParser b, StringBuilder e)
		{
			if (this.flags != 0)
			{
				BitOps2.AppendFlags(this.flags, e);
			}
			this.baseOperand.AppendTo(b, e);
			e.Append('!');
			OperandEncoder.OperandBase.AppendCell(this.Low, e);
			e.Append(':');
			OperandEncoder.OperandBase.AppendCell(this.High, e);
		}

		public override void AppendTo(StringBuilder a)
		{
			if (this.flags != 0)
			{
				BitOps2.AppendFlags(this.flags, a);
			}
			a.Append(StringPool.Lookup(-187791496));
			a.Append(this.baseOperand);
			a.Append(StringPool.Lookup(-187802551));
			OperandEncoder.OperandBase.AppendCell(this.Low, a);
			a.Append(':');
			OperandEncoder.OperandBase.AppendCell(this.High, a);
		}

        private CalendarInfo baseOperand;
    }

    private sealed class SlotOperand : ExpressionNode4
    {
        /// <summary>
        /// index is the slot returned by the sheet-name or scenario-name lookup in
        /// ResolveSymbolReference.
        /// </summary>
        public SlotOperand(int a)
        {
            this.index = a;
        }

        private int flags;

        private int index;
    }
}
