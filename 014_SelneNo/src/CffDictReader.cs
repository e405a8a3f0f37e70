/*
 * Decodes operands and operators from a byte source, starting at the inherited position cursor,
 * and encodes integers in the five-byte form. A caller peeks at the current byte with
 * PeekOperandKind, then calls ReadInteger, ReadReal or ReadOperatorName. Each read leaves position
 * on the last byte it consumed, so the caller must step past it before the next peek. When bytes
 * are missing, ReadInteger returns 0, ReadReal parses whatever nibbles it got, and an escape byte
 * with nothing after it gives the default operator name.
 */
using System.Globalization;
using System.Text;

internal sealed class CffDictReader : SequenceReader2
{
	/// <summary>
	/// Classifies the byte at position without moving it: 28, 29 and 32–254 give Operand, 30 gives
	/// Number, and 0–27, 31 and 255 give None.
	/// </summary>
	public MessageType PeekOperandKind()
	{
		byte b = source[position];
		if ((28 <= b && b <= 29) || (32 <= b && b <= 254))
		{
			return MessageType.Operand;
		}
		if (b == 30)
		{
			return MessageType.Number;
		}
		return MessageType.None;
	}

	/// <summary>
	/// Decodes the integer that starts at position and moves position onto each extra byte it
	/// reads. Example: the single byte 139 gives 0, 32 gives -107 and 246 gives 107.
	/// </summary>
	public int ReadInteger()
	{
		byte b = source[position];
		if (28 == b)
		{
			if (position + 2 < source.CurrentLength())
			{
				int high = source[++position];
				int low = source[++position];
				// The cast to short makes the two bytes signed, so 0xFF 0xFE gives -2 rather than
				// 65534.
				short value = (short)((high << 8) | low);
				return value;
			}
		}
		else if (29 == b)
		{
			if (position + 4 < source.CurrentLength())
			{
				int byte1 = source[++position];
				int byte2 = source[++position];
				int byte3 = source[++position];
				int byte4 = source[++position];
				// The four bytes are assembled big-endian, most significant first, which is the
				// form EncodeInteger writes.
				return (((((byte1 << 8) | byte2) << 8) | byte3) << 8) | byte4;
			}
		}
		else
		{
			// Every other byte lands here, including those PeekOperandKind reports as None. Up to
			// 246 the value is b minus 139, and 255 falls through to 0.
			if (b <= 246)
			{
				return b - 139;
			}
			if (b <= 250)
			{
				if (position + 1 < source.CurrentLength())
				{
					int next = source[++position];
					// Example: 247 followed by 0 gives 108, and 250 followed by 255 gives
					// 3*256+255+108 = 1131.
					return ((b - 247) * 256) + next + 108;
				}
			}
			else if (b <= 254)
			{
				if (position + 1 < source.CurrentLength())
				{
					int next = source[++position];
					// This mirrors the positive form: 251 followed by 0 gives -108, and 254
					// followed by 255 gives -1131.
					return -((b - 251) * 256) - next - 108;
				}
			}
		}
		// Reached when the extra bytes are not available; position is then still on the first
		// byte.
		return 0;
	}

	/// <summary>
	/// Builds a decimal string from the nibbles after the byte at position, high nibble first, and
	/// parses it with the invariant culture. Example: bytes E2 A2 5F give '-', '2', '.', '2', '5'
	/// and then the end nibble, so the result is -2.25.
	/// </summary>
	public double ReadReal()
	{
		if (position + 1 >= source.CurrentLength())
		{
			return 0.0;
		}
		byte current = source[++position];
		StringBuilder stringBuilder = new StringBuilder();
		bool highNibble = true;
		bool done = false;
		while (!done)
		{
			byte nibble = (highNibble ? ((byte)(current >> 4)) : ((byte)(current & 0xF)));
			switch (nibble)
			{
			case 10:
				stringBuilder.Append(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
				break;
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				stringBuilder.Append(nibble);
				break;
			case 12:
				stringBuilder.Append("E-");
				break;
			case 11:
				stringBuilder.Append('E');
				break;
			case 14:
				stringBuilder.Append('-');
				break;
			case 15:
				done = true;
				break;
			}
			if (!done)
			{
				highNibble = !highNibble;
				// A new byte is fetched only after a low nibble. If the data runs out here, the
				// number ends without an end nibble.
				if (highNibble)
				{
					if (position + 1 >= source.CurrentLength())
					{
						break;
					}
					current = source[++position];
				}
				continue;
			}
			break;
		}
		// A number made only of the end nibble, or only of nibbles that append nothing, yields 0.0
		// instead of a parse error.
		if (stringBuilder.Length == 0)
		{
			return 0.0;
		}
		// A malformed sequence, such as two decimal points, makes double.Parse throw a
		// FormatException.
		return double.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Maps the operator byte at position to a name, and bytes above 31 throw. Byte 12 is an
	/// escape: position moves to the next byte, which selects the name. If no byte follows, the
	/// default name is returned.
	/// </summary>
	public string ReadOperatorName()
	{
		byte b = source[position];
		if (b > 31)
		{
			throw new ProcessingException("b0 should be 0 -- 31 inclusive");
		}
		switch (b)
		{
		default:
			return "TypeCharStrings_DefaultCommand";
		case 0:
			return "TypeCharStrings_Reserved0";
		case 1:
			return "TypeCharStrings_HStem";
		case 2:
			return "TypeCharStrings_Reserved2";
		case 3:
			return "TypeCharStrings_VStem";
		case 4:
			return "TypeCharStrings_VMoveTo";
		case 5:
			return "TypeCharStrings_RLineTo";
		case 13:
			return "TypeCharStrings_RMoveTo";
		case 14:
			return "TypeCharStrings_Endchar";
		case 15:
			return "TypeCharStrings_Reserved15";
		case 16:
			return "TypeCharStrings_Blend";
		case 17:
			return "TypeCharStrings_Hintmask";
		case 18:
			return "TypeCharStrings_HStemHm";
		case 12:
			if (position + 1 < source.CurrentLength())
			{
				position++;
				int secondByte = source[position];
				switch (secondByte)
				{
				case 0:
					return "TypeCharStrings_Reserved0";
				case 1:
					return "TypeCharStrings_Reserved1";
				case 2:
					return "TypeCharStrings_Reserved2";
				case 3:
					return "TypeCharStrings_And";
				case 4:
					return "TypeCharStrings_Or";
				case 5:
					return "TypeCharStrings_Not";
				case 6:
					return "TypeCharStrings_Reserved6";
				case 7:
					return "TypeCharStrings_Reserved7";
				case 8:
					return "TypeCharStrings_Reserved8";
				case 20:
					return "TypeCharStrings_Reserved20";
				case 21:
					return "TypeCharStrings_Reserved21";
				case 22:
					return "TypeCharStrings_Reserved22";
				case 23:
					return "TypeCharStrings_Reserved23";
				case 30:
					return "TypeCharStrings_VStemHm";
				case 31:
					return "TypeCharStrings_Reserved31";
				case 32:
					return "TypeCharStrings_HStemHm";
				case 33:
					return "TypeCharStrings_Reserved33";
				case 34:
					return "TypeCharStrings_Reserved34";
				case 35:
					return "TypeCharStrings_Reserved35";
				case 36:
					return "TypeCharStrings_Reserved36";
				case 37:
					return "TypeCharStrings_Reserved37";
				case 38:
					return "TypeCharStrings_Reserved38";
				default:
					return "TypeCharStrings_DefaultCommand";
				}
			}
			return "TypeCharStrings_DefaultCommand";
		}
	}

	/// <summary>
	/// Always writes the five-byte form, prefix 29 and then the value big-endian, whatever its
	/// size. Example: 1000 gives 29, 0, 0, 3, 232, which ReadInteger decodes back to 1000.
	/// </summary>
	public static byte[] EncodeInteger(int number)
	{
		return new byte[5]
		{
			29,
			(byte)(number >> 24),
			(byte)(number >> 16),
			(byte)(number >> 8),
			(byte)number
		};
	}
}
