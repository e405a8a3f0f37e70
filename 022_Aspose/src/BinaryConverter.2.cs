/*
 * Decodes and encodes the operand and operator bytes of font dictionary data, reading from the
 * byte source aiyf at position aiyg. ReadTokenKind classifies the current byte, and the caller
 * then uses ReadInteger, ReadReal or ReadOperatorName. Each reader leaves aiyg on the last byte it
 * consumed, so moving to the next token is up to the caller.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class BinaryConverter : ByteReaderBase
{
	public BinaryConverter(ByteBuffer buffer) : base(buffer)
	{
	}

	public ReadMode ReadTokenKind()
	{
		byte b = this.aiyf[this.aiyg];
		// Bytes 28, 29 and 32–254 start integers, 30 starts a real, and 0–27, 31 and 255 are
		// operators.
		if ((b >= 28 && b <= 29) || (b >= 32 && b <= 254))
		{
			return ReadMode.Integer;
		}
		if (b == 30)
		{
			return ReadMode.Real;
		}
		return ReadMode.Operator;
	}

	public int ReadInteger()
	{
		// When the extra bytes a form needs are not all present, 0 is returned and aiyg does not
		// move.
		byte b = this.aiyf[this.aiyg];
		if (b == 28)
		{
			if (this.aiyg + 2 < this.aiyf.apuw())
			{
				byte b2 = this.aiyf[++this.aiyg];
				byte b3 = this.aiyf[++this.aiyg];
				// Two-byte big-endian signed value: 0xFF 0xFE gives -2.
				return (short)((b2 << 8) | b3);
			}
		}
		else if (b == 29)
		{
			if (this.aiyg + 4 < this.aiyf.apuw())
			{
				byte b4 = this.aiyf[++this.aiyg];
				byte b5 = this.aiyf[++this.aiyg];
				byte b6 = this.aiyf[++this.aiyg];
				byte b7 = this.aiyf[++this.aiyg];
				return (b4 << 24) | (b5 << 16) | (b6 << 8) | b7;
			}
		}
		else
		{
			if (b <= 246)
			{
				// Single-byte form: 32 gives -107, 139 gives 0 and 246 gives 107.
				return b - 139;
			}
			if (b <= 250)
			{
				if (this.aiyg + 1 < this.aiyf.apuw())
				{
					byte b8 = this.aiyf[++this.aiyg];
					// 247 followed by 0 gives 108; 250 followed by 255 gives 1131.
					return (b - 247) * 256 + b8 + 108;
				}
			}
			else if (b <= 254 && this.aiyg + 1 < this.aiyf.apuw())
			{
				byte b9 = this.aiyf[++this.aiyg];
				// 251 followed by 0 gives -108; 254 followed by 255 gives -1131.
				return -((b - 251) * 256) - b9 - 108;
			}
		}
		return 0;
	}

	public double ReadReal()
	{
		// Skips the 30 prefix, then reads two nibbles per byte, high nibble first, and builds text
		// for double.Parse: bytes 0x1A 0x5F give "1.5".
		byte b = this.aiyf[++this.aiyg];
		StringBuilder builder = new StringBuilder();
		bool highNibble = true;
		bool done = false;
		while (!done)
		{
			byte nibble;
			if (highNibble)
			{
				nibble = (byte)(b >> 4);
			}
			else
			{
				nibble = (byte)(b & 0xF);
			}
			if (nibble <= 9)
			{
				builder.Append(nibble);
			}
			else
			{
				// Nibble 13 adds nothing to the text, and nibble 15 ends it.
				switch (nibble)
				{
				case 10:
					// The invariant separator matches the invariant parse at the end.
					builder.Append(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
					break;
				case 11:
					builder.Append('E');
					break;
				case 12:
					builder.Append("E-");
					break;
				case 14:
					builder.Append('-');
					break;
				case 15:
					done = true;
					break;
				}
			}
			if (done)
			{
				break;
			}
			highNibble = !highNibble;
			if (highNibble)
			{
				b = this.aiyf[++this.aiyg];
			}
		}
		return double.Parse(builder.ToString(), CultureInfo.InvariantCulture);
	}

	public string ReadOperatorName()
	{
		byte b = this.aiyf[this.aiyg];
		if (b > 31)
		{
			throw new FontDataException("unknown operator");
		}
		switch (b)
		{
		case 0:
			return "copyright";
		case 1:
			return "Notice";
		case 2:
			return "FullName";
		case 3:
			return "FamilyName";
		case 4:
			return "Weight";
		case 5:
			return "FontBBox";
		case 13:
			return "StemSnapH";
		case 14:
			return "StemSnapV";
		case 15:
			return "Blend";
		case 16:
			return "Reserved";
		case 17:
			return "CharStrings";
		case 18:
			return "Version";
		// 12 is an escape: the following byte selects the name and aiyg moves onto it; without a
		// following byte the result is "reserved".
		case 12:
			if (this.aiyg + 1 < this.aiyf.apuw())
			{
				this.aiyg++;
				int escapeCode = this.aiyf[this.aiyg];
				switch (escapeCode)
				{
				case 0:
					return "Copyright";
				case 1:
					return "Characters";
				case 2:
					return "Underline";
				case 3:
					return "Weight";
				case 4:
					return "FillType";
				case 5:
					return "Version";
				case 6:
					return "PaintType";
				case 7:
					return "FontMatrix";
				case 8:
					return "ObliqueVector";
				case 20:
					return "PaintType";
				case 21:
					return "FontMatrix";
				case 22:
					return "Stroke";
				case 23:
					return "StrokeWidth";
				case 30:
					return "Roll";
				case 31:
					return "Hflex1";
				case 32:
					return "Hflex";
				case 33:
					return "Flex1";
				case 34:
					return "Flex";
				case 35:
					return "Wcs";
				case 36:
					return "Blend";
				case 37:
					return "TechnologyR";
				case 38:
					return "TechnologyPA";
				default:
					return "reserved";
				}
			}
			return "reserved";
		default:
			return "reserved";
		}
	}

	public static byte[] EncodeInteger(int value)
	{
		// Always the five-byte form with prefix 29, which ReadInteger reads back: 1000 gives 29,
		// 0, 0, 3, 232.
		return new byte[5]
		{
			29,
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}
}
