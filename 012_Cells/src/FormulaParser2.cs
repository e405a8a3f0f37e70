/*
 * Turns short dash-separated class code strings into CellFormatTable objects and caches them in a
 * static Hashtable. A one-character string becomes a PtgUnary. Longer strings split into two
 * counts, an operand class letter, two strings of class letters and an optional sixth number, from
 * which the object is chosen. Class letters A, R and V map to CellFlags values, and AddClassBit
 * and ReadClass pack and unpack one class in two bits.
 */
using System;
using System.Collections;

internal abstract class FormulaParser2
{
	private static readonly Hashtable cache = new Hashtable();

	public static CellFormatTable Parse(string text)
	{
		// The first read is unlocked. The second read under the lock stops two threads from both
		// building the same key and calling Add, which would throw.
		if (cache[text] is CellFormatTable cached)
		{
			return cached;
		}
		lock (cache)
		{
			if (cache[text] is CellFormatTable existing)
			{
				return existing;
			}
			CellFormatTable created;
			if (text.Length == 1)
			{
				created = new PtgUnary(ParseClass(text[0]));
			}
			else
			{
				// E.g. "1-2-V-RR-V" gives counts 1 and 2, class V, and lists RR and V, so Create
				// builds a PtgAreaPair.
				string[] parts = text.Split(new char[1]
				{
					'-'
				});
				if (parts[2].Length != 1)
				{
					throw new FormulaException(ErrorKind.Formula, "Error encoding tIntersections ptg string. Bad" + text);
				}
				// A sixth field selects SymbolLayout; both counts are narrowed to byte.
				if (parts.Length > 5)
				{
					created = new SymbolLayout(ParseClass(parts[2][0]), ParseClasses(parts[3]), ParseClasses(parts[4]), (byte)int.Parse(parts[0]), (byte)int.Parse(parts[1]), int.Parse(parts[5]));
				}
				else
				{
					if (parts[3].Length == 1 && parts[4].Length == 1)
					{
						if (parts[0] == parts[1])
						{
							// These two returns skip cache.Add, so each such call builds a new
							// object.
							return new PtgAreaSame(ParseClass(parts[2][0]), ParseClass(parts[3][0]), ParseClass(parts[4][0]), (byte)int.Parse(parts[0]));
						}
						return new PtgAreaPair(ParseClass(parts[2][0]), ParseClass(parts[3][0]), ParseClass(parts[4][0]), (byte)int.Parse(parts[0]), (byte)int.Parse(parts[1]));
					}
					created = Create(int.Parse(parts[0]), int.Parse(parts[1]), ParseClass(parts[2][0]), ParseClasses(parts[3]), ParseClasses(parts[4]));
				}
			}
			cache.Add(text, created);
			return created;
		}
	}

	private static CellFlags ParseClass(char code)
	{
		switch (code)
		{
		case 'A':
			return CellFlags.Ptg_array_value_class;
		case 'R':
			return CellFlags.Ptg_ref_class;
		case 'V':
			return CellFlags.Ptg_value_class;
		default:
			throw new FormulaException(ErrorKind.Formula, "Invalid operand class type found when encoding shared formula");
		}
	}

	private static CellFlags[] ParseClasses(string codes)
	{
		char[] chars = codes.ToCharArray();
		CellFlags[] classes = new CellFlags[chars.Length];
		for (int i = 0; i < classes.Length; i++)
		{
			classes[i] = ParseClass(chars[i]);
		}
		return classes;
	}

	public static CellFormatTable Create(int first, int second, CellFlags operandClass, CellFlags[] firstClasses, CellFlags[] secondClasses)
	{
		if (first == 0 && second == 0)
		{
			return new PtgUnary(operandClass);
		}
		if (firstClasses.Length == 1 && secondClasses.Length == 1)
		{
			if (first == second)
			{
				return new PtgAreaSame(operandClass, firstClasses[0], secondClasses[0], (byte)first);
			}
			return new PtgAreaPair(operandClass, firstClasses[0], secondClasses[0], (byte)first, (byte)second);
		}
		// With more than seven classes, a trailing run of the last class is cut to one entry, e.g.
		// V,R,V followed by six A's becomes V,R,V,A. If the list still has more than seven
		// entries, both lists are wrapped in PtgSpan inside ByteRangeWrapper instead.
		if (firstClasses.Length > 7)
		{
			CellFlags last = firstClasses[firstClasses.Length - 1];
			int count = firstClasses.Length - 2;
			if (firstClasses[count] == last)
			{
				// The loop stops at index 0, so a list of one class repeated keeps two entries.
				for (count--; count > 0 && firstClasses[count] == last; count--)
				{
				}
			}
			count += 2;
			if (count > 7)
			{
				return new ByteRangeWrapper(new PtgSpan(operandClass, firstClasses, secondClasses), (byte)first, (byte)second);
			}
			CellFlags[] trimmed = new CellFlags[count];
			Array.Copy(firstClasses, 0, trimmed, 0, count);
			firstClasses = trimmed;
		}
		if (secondClasses.Length > 7)
		{
			CellFlags last2 = secondClasses[secondClasses.Length - 1];
			int count2 = secondClasses.Length - 2;
			if (secondClasses[count2] == last2)
			{
				for (count2--; count2 > 0 && secondClasses[count2] == last2; count2--)
				{
				}
			}
			count2 += 2;
			if (count2 > 7)
			{
				return new ByteRangeWrapper(new PtgSpan(operandClass, firstClasses, secondClasses), (byte)first, (byte)second);
			}
			CellFlags[] trimmed2 = new CellFlags[count2];
			Array.Copy(secondClasses, 0, trimmed2, 0, count2);
			secondClasses = trimmed2;
		}
		if (first == second)
		{
			return new PtgAreaSame(operandClass, firstClasses, secondClasses, (byte)first);
		}
		return new PtgAreaPair(operandClass, firstClasses, secondClasses, (byte)first, (byte)second);
	}

	/// <summary>
	/// Uses two bits per class at shift: ref is 1, array is 2 and value is 0; e.g. ref at shift 2
	/// sets bits |= 4.
	/// </summary>
	internal static int AddClassBit(CellFlags operandClass, int shift, int bits)
	{
		if (operandClass != CellFlags.Ptg_ref_class)
		{
			if (operandClass == CellFlags.Ptg_array_value_class)
			{
				bits |= 2 << shift;
			}
		}
		else
		{
			bits |= 1 << shift;
		}
		return bits;
	}

	/// <summary>
	/// Reverses AddClassBit; the bit pattern 3 also reads as ref.
	/// </summary>
	internal static CellFlags ReadClass(int bits, int shift)
	{
		int value = (bits & (3 << shift)) >> shift;
		if (value != 0)
		{
			if (value == 2)
			{
				return CellFlags.Ptg_array_value_class;
			}
			return CellFlags.Ptg_ref_class;
		}
		return CellFlags.Ptg_value_class;
	}
}
