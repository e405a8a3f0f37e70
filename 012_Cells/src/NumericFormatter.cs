/*
 * Formats numbers as General-style text within a character width. Format uses the base result when
 * it has a kind, and otherwise sends DateTime, Double and Int32 values to FormatNumber.
 * FormatNumber formats the absolute value, renders the optional prefix and suffix formats, gets
 * the width from the context or the locale, and builds the digits with customFormatter or
 * FormatDigits. It then joins them as sign, prefix, digits, suffix. Any case that cannot be shown
 * fills the output with the single character from aymw(). The decimal separator is read at
 * construction and again on each Configure.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class NumericFormatter : CharScanner
{
	private static readonly double[] digitLimits;

	private IValueFactory prefixFormat;

	private IValueFactory suffixFormat;

	private char decimalSeparator;

	private bool prefixHasDate;

	private bool suffixHasDate;

	/// <summary>
	/// True when a prefix or suffix format was given. The DateTime casts below run only after
	/// DataType() reports DateTime.
	/// </summary>
	private bool hasAffixes;

	private grq customFormatter;

	internal NumericFormatter(FormatContext A_0, CharScanner A_1, CharScanner A_2)
		: base(A_0)
	{
		ReadDecimalSeparator(LocaleProvider.aqbd());
		prefixFormat = A_1;
		suffixFormat = A_2;
		hasAffixes = false;
		prefixHasDate = false;
		suffixHasDate = false;
		if (A_1 != null)
		{
			hasAffixes = true;
			if (A_1.DataType() == FormatKind.DateTime && ((DateTimeTokenWriter)(object)A_1).IncludesDate())
			{
				prefixHasDate = true;
			}
		}
		if (A_2 != null)
		{
			hasAffixes = true;
			if (A_2.DataType() == FormatKind.DateTime && ((DateTimeTokenWriter)(object)A_2).IncludesDate())
			{
				suffixHasDate = true;
			}
		}
		if (A_0.aqbh() > 0)
		{
			// When set, customFormatter replaces the whole width-based digit path in FormatNumber.
			customFormatter = new grq(A_0);
		}
	}

	internal IValueFactory GetPrefixFormat()
	{
		return prefixFormat;
	}

	internal IValueFactory GetSuffixFormat()
	{
		return suffixFormat;
	}

	public override MarkedText Format(RenderContext3 A_0, TypeCode A_1, object A_2)
	{
		MarkedText val = base.Format(A_0, A_1, A_2);
		if (val.GetKind() != FormatKind.None)
		{
			return val;
		}
		switch (A_1)
		{
		case TypeCode.DateTime:
			FormatNumber(A_0, base.bdfl((DateTime)A_2), val);
			break;
		case TypeCode.Double:
			FormatNumber(A_0, (double)A_2, val);
			break;
		case TypeCode.Int32:
		{
			int num = (int)A_2;
			// The int widens to double, so integers take the same path as doubles.
			FormatNumber(A_0, num, val);
			break;
		}
		case TypeCode.Boolean:
			base.bdfl(A_0, (bool)A_2, val);
			break;
		default:
			base.bdfl(A_2, A_1, val);
			break;
		}
		return val;
	}

	private void FormatNumber(RenderContext3 A_0, double A_1, MarkedText A_2)
	{
		bool isNegative;
		if (A_1 < 0.0)
		{
			isNegative = true;
			A_1 = 0.0 - A_1;
		}
		else
		{
			isNegative = false;
		}
		MarkedText val = null;
		MarkedText val2 = null;
		if (hasAffixes)
		{
			// A negative value cannot go with an affix that shows a date, so the output becomes
			// the fill character.
			if (isNegative && (prefixHasDate || suffixHasDate))
			{
				A_2.SetSingleChar(A_0.aymw());
				return;
			}
			if (prefixFormat != null)
			{
				val = prefixFormat.CreateTyped(A_0, TypeCode.Double, A_1);
				if (val.IsDirty())
				{
					A_2.SetSingleChar(A_0.aymw());
					return;
				}
			}
			if (suffixFormat != null)
			{
				val2 = suffixFormat.CreateTyped(A_0, TypeCode.Double, A_1);
				if (val2.IsDirty())
				{
					A_2.SetSingleChar(A_0.aymw());
					return;
				}
			}
		}
		char[] obj = null;
		if (customFormatter != null)
		{
			obj = StringHelpers.ToCharArray(customFormatter.bhlj(A_1, null));
		}
		else
		{
			int num2;
			if (A_0.aymu() == null)
			{
				num2 = LocaleProvider.aqbd().bryz();
			}
			else
			{
				StringBuilder obj2 = null;
				if (hasAffixes)
				{
					obj2 = new StringBuilder();
					if (val != null)
					{
						obj2.Append(val.ToDisplayString(0, false));
					}
					if (val2 != null)
					{
						obj2.Append(val2.ToDisplayString(0, false));
					}
				}
				// The affix text and the sign are passed to affa, which returns the width left for
				// the digits.
				num2 = A_0.aymu().affa((obj2 == null) ? null : obj2.ToString(), isNegative);
			}
			if (num2 < 1)
			{
				A_2.SetSingleChar(A_0.aymw());
				return;
			}
			string obj3 = null;
			if (NumericText.IsNormalDouble(A_1))
			{
				obj3 = StringPool.Lookup(-187721598);
			}
			else
			{
				obj3 = FormatDigits(A_0, A_1, num2);
				if (obj3 == null)
				{
					A_2.SetSingleChar(A_0.aymw());
					return;
				}
			}
			obj = obj3.ToCharArray();
		}
		if (hasAffixes)
		{
			// The sign comes first, before the prefix. Affixes whose text is empty add no
			// characters but still get the bdfl call at their offset.
			char[] array = new char[(isNegative ? 1 : 0) + ((val != null && !val.IsTextEmpty()) ? val.GetChars().Length : 0) + obj.Length + ((val2 != null && !val2.IsTextEmpty()) ? val2.GetChars().Length : 0)];
			int num3 = 0;
			if (isNegative)
			{
				array[0] = '-';
				num3 = 1;
			}
			if (val != null)
			{
				bdfl(A_2, val, num3);
				if (!val.IsTextEmpty())
				{
					char[] array2 = val.GetChars();
					Array.Copy(array2, 0, array, num3, array2.Length);
					num3 += array2.Length;
				}
			}
			Array.Copy(obj, 0, array, num3, obj.Length);
			num3 += obj.Length;
			if (val2 != null)
			{
				bdfl(A_2, val2, num3);
				if (!val2.IsTextEmpty())
				{
					char[] array3 = val2.GetChars();
					Array.Copy(array3, 0, array, num3, array3.Length);
					num3 += array3.Length;
				}
			}
			obj = array;
		}
		else if (isNegative)
		{
			char[] array4 = new char[obj.Length + 1];
			array4[0] = '-';
			Array.Copy(obj, 0, array4, 1, obj.Length);
			obj = array4;
		}
		A_2.SetChars(FormatKind.Number, obj);
	}

	/// <summary>
	/// A_2 is the character width, and the result is null when the value cannot fit. Values of at
	/// least 9999.5 and values below 1 may switch to E notation. Values from 1 up to 9999.5 stay
	/// fixed, and the number is scaled so the rounded integer holds the digits before the separator
	/// is inserted.
	/// </summary>
	private string FormatDigits(RenderContext3 A_0, double A_1, int A_2)
	{
		if (NumericText.IsNormalDouble(A_1))
		{
			return StringPool.Lookup(-187721598);
		}
		int num;
		StringBuilder val;
		if (A_1 >= 9999.5)
		{
			if (A_2 < 5)
			{
				return null;
			}
			val = new StringBuilder(A_2);
			// num is the exponent. The int cast floors it because A_1 is at least 1 here.
			num = (int)Math.Log10(A_1);
			if (A_1 >= digitLimits[A_2])
			{
				// Six characters are reserved for the separator and an exponent such as "E+11", or
				// seven when the exponent has three digits. The mantissa then gets A_2+1 digits.
				// For 123456789012 at width 11, A_2 becomes 5 and the value is divided by 10^6 to
				// 123456.789012. That rounds to 123457 and gives "1.23457E+11", which is 11
				// characters.
				A_2 -= ((num > 99) ? 7 : 6);
				if (A_2 > 0)
				{
					A_1 /= Math.Pow(10.0, num - A_2);
				}
				else
				{
					A_1 /= Math.Pow(10.0, num);
				}
				val.Append((long)(A_1 + 0.5));
				// When rounding adds a digit, for example 999999.6 rounding to 1000000, the
				// exponent goes up by one. The trailing zeros then trim away, which can leave
				// "1E+12".
				if (val.Length > ((A_2 > 0) ? A_2 + 1 : 1))
				{
					num++;
				}
				TrimTrailingZeros(val, 0);
				AppendExponent(val, num);
			}
			else
			{
				if (A_2 > num + 2)
				{
					// Scaling leaves A_2-1 digits, keeping one character for the separator. For
					// 12345.678 at width 8 the value is multiplied by 100 to 1234568, which
					// becomes "12345.68".
					A_1 *= Math.Pow(10.0, A_2 - (num + 2));
				}
				val.Append((long)(A_1 + 0.5));
				if (val.Length > ((A_2 >= num + 2) ? (A_2 - 1) : A_2))
				{
					num++;
				}
				TrimTrailingZeros(val, num);
				if (val.Length > num + 1)
				{
					val.Insert(num + 1, decimalSeparator);
				}
			}
			return val.ToString();
		}
		if (A_1 < 1.0)
		{
			// num is the decimal place of the first significant digit. For 0.0123, floor(log10) is
			// -2, so num is 2.
			num = -(int)Math.Floor(Math.Log10(A_1));
			if (num < A_2 - 1)
			{
				val = new StringBuilder(A_2);
				if (A_2 < 5 || num < 4 || A_2 == 6)
				{
					AppendLeadingZeros(val, num);
					int length = val.Length;
					// For 0.0123 at width 8, the prefix "0.0" is followed by 12300, and trimming
					// leaves "0.0123".
					val.Append((long)(A_1 * Math.Pow(10.0, A_2 - 2) + 0.5));
					if (val.Length - length > A_2 - 1 - num)
					{
						// Rounding overflowed into the units place. For 0.99999 at width 5 the
						// text "0.1000" loses its "0." and trims to "1".
						if (num <= 1)
						{
							val.Remove(0, 2);
							length = 0;
						}
						else
						{
							val.Remove(length - 1, 1);
							length -= 2;
						}
					}
					TrimTrailingZeros(val, length);
					return val.ToString();
				}
				if (num == 4)
				{
					string text = ((long)(A_1 * Math.Pow(10.0, A_2 - 2) + 0.5)).ToString();
					if (text.Length > A_2 - 5)
					{
						AppendLeadingZeros(val, 3);
						val.Append(text[0]);
						return val.ToString();
					}
				}
				if (A_2 > 6)
				{
					A_1 *= Math.Pow(10.0, A_2 + num - 6);
				}
				else
				{
					A_1 *= Math.Pow(10.0, num);
				}
				val.Append((long)(A_1 + 0.5));
				bool num2 = false;
				if (val.Length > A_2 - 5)
				{
					num--;
					num2 = true;
				}
				TrimTrailingZeros(val, 0);
				if (!num2 && val.Length < A_2 - num)
				{
					string text2 = val.ToString();
					val.Length = 0;
					AppendLeadingZeros(val, num);
					val.Append(text2);
				}
				else
				{
					AppendExponent(val, -num);
				}
				return val.ToString();
			}
			// Narrow widths cannot fit E notation. One of several pooled strings is chosen
			// instead, by comparing against 0.5, 0.05 or 0.005.
			if (A_2 < 5)
			{
				if (num == 1)
				{
					if (A_1 >= 0.5)
					{
						return StringPool.Lookup(-187720485);
					}
					return StringPool.Lookup(-187721598);
				}
				if (num >= A_2)
				{
					return StringPool.Lookup(-187721598);
				}
				if (num == 2)
				{
					if (A_1 >= 0.05)
					{
						return StringPool.Lookup(-187825262);
					}
					return StringPool.Lookup(-187721598);
				}
				if (A_1 >= 0.005)
				{
					return StringPool.Lookup(-187825564);
				}
				return StringPool.Lookup(-187721598);
			}
			val = new StringBuilder(A_2);
			A_2 -= ((num > 99) ? 7 : 6);
			if (A_2 > 0)
			{
				A_1 *= Math.Pow(10.0, A_2 + num);
			}
			else
			{
				A_1 *= Math.Pow(10.0, num);
			}
			val.Append((long)(A_1 + 0.5));
			if (val.Length > ((A_2 > 0) ? A_2 + 1 : 1))
			{
				num--;
			}
			TrimTrailingZeros(val, 0);
			AppendExponent(val, -num);
			return val.ToString();
		}
		if (A_1 >= digitLimits[A_2])
		{
			return null;
		}
		// num is the number of integer digits minus one, from 0 for values below 10 to 3 for
		// values of 1000 and above.
		num = ((A_1 >= 1000.0) ? 3 : ((A_1 >= 100.0) ? 2 : ((!(A_1 >= 10.0)) ? 0 : 1)));
		if (A_2 > num + 2)
		{
			A_1 *= Math.Pow(10.0, A_2 - num - 2);
		}
		StringBuilder val2 = new StringBuilder(A_2);
		val2.Append((long)(A_1 + 0.5));
		if (val2.Length > ((A_2 >= num + 2) ? (A_2 - 1) : A_2))
		{
			num++;
		}
		TrimTrailingZeros(val2, num);
		if (val2.Length > num + 1)
		{
			val2.Insert(num + 1, decimalSeparator);
		}
		return val2.ToString();
	}

	/// <summary>
	/// Removes trailing '0' characters but never at or before index A_1. This keeps integer digits,
	/// for example "123000" with A_1 of 5 is unchanged. It runs before the separator is inserted.
	/// </summary>
	private void TrimTrailingZeros(StringBuilder A_0, int A_1)
	{
		int num = A_0.Length - 1;
		while (num > A_1)
		{
			if (A_0[num] != '0')
			{
				break;
			}
			num--;
		}
		A_0.Length = num + 1;
	}

	/// <summary>
	/// Writes "0", the separator and A_1-1 more zeros, so A_1 of 3 gives "0.00" and the next digit
	/// falls in the third decimal place.
	/// </summary>
	private void AppendLeadingZeros(StringBuilder A_0, int A_1)
	{
		A_0.Append('0');
		A_0.Append(decimalSeparator);
		for (int i = 1; i < A_1; i++)
		{
			A_0.Append('0');
		}
	}

	/// <summary>
	/// The separator follows the first digit only when there are more digits. The exponent always
	/// has a sign and at least two digits, so 5 becomes "E+05" and -12 becomes "E-12".
	/// </summary>
	private void AppendExponent(StringBuilder A_0, int A_1)
	{
		if (A_0.Length > 1)
		{
			A_0.Insert(1, decimalSeparator);
		}
		A_0.Append('E');
		if (A_1 >= 0)
		{
			A_0.Append('+');
		}
		else
		{
			A_0.Append('-');
			A_1 = -A_1;
		}
		if (A_1 < 10)
		{
			A_0.Append('0');
		}
		A_0.Append(A_1);
	}

	[SpecialName]
	public override FormatKind DataType()
	{
		return FormatKind.General;
	}

	[SpecialName]
	public override ValueType Options()
	{
		return default(ValueType);
	}

	private void ReadDecimalSeparator(Condition A_0)
	{
		decimalSeparator = A_0.brys().bejh();
	}

	/// <summary>
	/// Always returns true after rereading the separator from the given Condition.
	/// </summary>
	public override bool Configure(Condition A_0)
	{
		ReadDecimalSeparator(A_0);
		return true;
	}
}
