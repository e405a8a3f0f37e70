/*
 * Converts literal text into typed values (string, double, long, int, bool, or a nullable enum)
 * and unquotes strings that use doubled quotes and backslash hex escapes. It also defines
 * factories that each return a fresh entity, and a counter field that reads a number from a token,
 * keeps it, and passes it to a render context when visited.
 */
using System;
internal sealed class LiteralParser
{
	public static object ParseLiteral(string a, Type b)
	{
		object result = default(object);
		if (b == typeof(string))
		{
			try
			{
				// Exactly one quote is stripped from each end when the text is wrapped in quotes;
				// otherwise Trim removes every leading and trailing quote. For example, "'ab'"
				// becomes "ab" before unquoting.
				string text = Unquote(a.Length >= 2 && a[0] == '\'' && a[a.Length - 1] == '\'' ? a.Substring(1, a.Length - 2) : a.Trim('\''));
				result = text;
			}
			catch
			{
				// If unquoting throws, the raw input is returned with its quotes still in place.
				string text2 = a;
				result = text2;
			}
			return result;
		}
		if (b == typeof(double))
		{
			// Invariant culture with Float and AllowThousands accepts "1,234.5e1". Parse failures
			// are not caught here, so they reach the caller.
			return double.Parse(a, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, (IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
		}
		if (b == typeof(long))
		{
			return long.Parse(a, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, (IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
		}
		if (b == typeof(int))
		{
			return int.Parse(a, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, (IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
		}
		if (b == typeof(bool) || b == typeof(bool?))
		{
			// Spaces and periods are trimmed and the text is uppercased before it is compared with
			// the two resource strings. Any other text yields false.
			a = a.Trim(' ', '.').ToUpper();
			return a == ResourceStrings2.GetString(-923324919) || a == ResourceStrings2.GetString(-923465451);
		}
		// GetUnderlyingType returns null for a non-nullable type, so only a Nullable enum reaches
		// this branch. A plain enum falls through to null.
		Type underlyingType = System.Nullable.GetUnderlyingType(b);
		if (underlyingType != null && underlyingType.IsEnum)
		{
			// ".X." becomes "X". IsDefined is checked first, so an unknown name returns null
			// instead of throwing.
			string ivalue = a.Trim('.');
			if (Enum.IsDefined(underlyingType, ivalue))
			{
				return Enum.Parse(underlyingType, ivalue);
			}
		}
		return null;
	}

	public static string Unquote(string a)
	{
		System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(ResourceStrings2.GetString(-923465446));
		System.Text.Encoding encoding2 = System.Text.Encoding.GetEncoding(ResourceStrings2.GetString(-923464981));
		string text = string.Empty;
		char[] array = a.ToCharArray();
		// The index starts at -1 and is pre-incremented, and escape branches advance it further to
		// consume the extra characters.
		int num = -1;
		while (num < array.Length - 1)
		{
			num++;
			// A quote appends a resource string and also skips the character after it.
			if (array[num] == '\'')
			{
				text += ResourceStrings2.GetString(-923333390);
				num++;
				continue;
			}
			if (array[num] == '\\')
			{
				num++;
				if (array[num] == '\\')
				{
					text += ResourceStrings2.GetString(-923277056);
					continue;
				}
				// Any other character after a backslash, or after "\X", is consumed and nothing is
				// appended.
				if (array[num] == 'X')
				{
					num++;
					if (array[num] == '\\')
					{
						// In "\X\41", the two hex digits after the second backslash become one
						// byte, decoded with encoding2.
						byte[] bytes = HexToBytes(new string(new char[2]
						{
							array[++num],
							array[++num]
						}));
						text += encoding2.GetString(bytes);
						continue;
					}
					if (array[num] == '2')
					{
						num++;
						do
						{
							// In "\X2\00410042\X0\", the groups "0041" and "0042" are read. The
							// loop stops when the next character is a backslash, and adding 4
							// moves the index onto the final backslash of "\X0\".
							byte[] bytes2 = HexToBytes(new string(new char[4]
							{
								array[++num],
								array[++num],
								array[++num],
								array[++num]
							}));
							text += encoding.GetString(bytes2);
						}
						while (array[num + 1] != '\\');
						num += 4;
					}
				}
				continue;
			}
			text += array[num];
		}
		return text;
	}

	private static byte[] HexToBytes(string a)
	{
		// Each pair of hex digits becomes one byte, so "0041" becomes {0x00, 0x41}.
		int length = a.Length;
		byte[] array = new byte[length / 2];
		for (int i = 0; i < length; i += 2)
		{
			array[i / 2] = Convert.ToByte(a.Substring(i, 2), 16);
		}
		return array;
	}
}
internal sealed class TextStyleFontModel2X3Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTextStyleFontModel2X3();
	}
}
internal sealed class PropertyEnumeratedValue4X3Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertyEnumeratedValue4X3();
	}
}
internal sealed class LaborResourceType4Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLaborResourceType4();
	}
}
internal sealed class FurnitureType4Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFurnitureType4();
	}
}
internal sealed class LagTime4Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLagTime4();
	}
}
internal sealed class LightSourceAmbient4Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLightSourceAmbient4();
	}
}
internal sealed class CounterField : NumericFormatBase
{
	/// <summary>
	/// Accept ignores any value of -1 or below, so nothing is pushed until a value is set or
	/// parsed.
	/// </summary>
	private int counter = -10;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797375);
	}

	public int GetValue()
	{
		return counter;
	}

	public void SetValue(int a)
	{
		counter = a;
	}

	public override int IndexOf(string a)
	{
		// A three-character token resets the counter to 0. Otherwise the first two characters and
		// the last one are dropped and the middle is parsed, so "ab12c" gives 12. The method
		// always returns 0.
		if (a.Length == 3)
		{
			counter = 0;
		}
		else
		{
			string value = a.Substring(2, a.Length - 1 - 2);
			counter = int.Parse(value);
		}
		return 0;
	}

	public override void Accept(IDocumentState a)
	{
		if (counter <= -1)
		{
			return;
		}
		IRenderOptions options = a.GetContext();
		options.SetCounter(counter);
	}

	public override string ToString()
	{
		string prefix = NumericFormatBase.TextSeparator;
		string text = ResourceStrings2.GetString(-922797353);
		string value = ResourceStrings2.GetString(-923331296);
		// The counter replaces the placeholder in the template, and the result is prefixed with
		// the shared separator.
		return prefix + text.Replace(value, counter.ToString());
	}
}
