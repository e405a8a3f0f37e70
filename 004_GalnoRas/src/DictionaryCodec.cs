/*
 * Reads and writes CFF DICT data, a byte stream in which operands come before the operator they
 * belong to. Decode walks the bytes token by token, passing operator codes to the reader's
 * StoreEntry and decoded numbers to AddOperand, then wraps the reader's entries in a SlotStore.
 * Encode goes the other way: it orders the store's operators by OperatorOrder rank and writes each
 * one's operands before its operator. One-byte operator codes are kept as they are, and escape
 * byte 12 plus a second byte maps to 1200 plus that byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

[CodecMarker]
internal sealed class DictionaryCodec
{
	/// <summary>
	/// Gives each operator its rank in the output order; operators with no rank go after all ranked
	/// ones.
	/// </summary>
	private static readonly IntDictionary OperatorOrder;
	/// <summary>
	/// Operators whose integer operands are always written in the five-byte form, so their encoded
	/// length doesn't depend on the value.
	/// </summary>
	private static readonly int[] FixedWidthOperators;

	public static SlotStore Decode(byte[] data)
	{
		CffDictReader reader = new CffDictReader(data);
		while (!reader.IsAtEnd())
		{
			ReadToken(reader);
		}
		return new SlotStore(reader.Entries());
	}

	public static void Encode(BigEndianWriter writer, SlotStore slots)
	{
		foreach (int op in GetSortedOperators(slots))
		{
			WriteEntry(writer, op, slots.GetSlots()[op]);
		}
	}

	/// <summary>
	/// Bubble sort: passes repeat until one makes no swap. Equal ranks are never swapped, so such
	/// operators keep their enumeration order; ranks 5 then 2 become 2, 5.
	/// </summary>
	private static int[] GetSortedOperators(SlotStore slots)
	{
		int[] operators = new int[slots.GetSlots().Count];
		int i;
		int count = 0;
		bool swapped;
		int temp;
		foreach (KeyValuePair<int, object[]> pair in slots.GetSlots())
		{
			operators[count++] = pair.Key;
		}
		do
		{
			swapped = false;
			for (i = 0; i < operators.Length - 1; i++)
			{
				if (!IsInOrder(operators[i], operators[i + 1]))
				{
					temp = operators[i];
					operators[i] = operators[i + 1];
					operators[i + 1] = temp;
					swapped = true;
				}
			}
		}
		while (swapped);
		return operators;
	}

	/// <summary>
	/// True when the pair may stay as it is: two unranked operators, a ranked one before an
	/// unranked one, or ranks in non-decreasing order.
	/// </summary>
	private static bool IsInOrder(int first, int second)
	{
		int firstOrder = OperatorOrder[first];
		int secondOrder = OperatorOrder[second];
		if (IntDictionary.IsMissingValue(firstOrder))
		{
			if (IntDictionary.IsMissingValue(secondOrder))
			{
				return true;
			}
		}
		if (IntDictionary.IsMissingValue(firstOrder))
		{
			return false;
		}
		if (IntDictionary.IsMissingValue(secondOrder))
		{
			return true;
		}
		return firstOrder <= secondOrder;
	}

	/// <summary>
	/// Bytes 0–21 are operators, 32–246 one-byte integers, 247–254 two-byte integers, 28 and 29
	/// short and long integers, and 30 a real. Bytes 22–27, 31 and 255 match no branch and are
	/// consumed without effect.
	/// </summary>
	private static void ReadToken(CffDictReader reader)
	{
		byte b = reader.ReadByte();
		if (b >= 0)
		{
			if (b <= 21)
			{
				ReadOperator(b, reader);
				return;
			}
		}
		if (b >= 32 && b <= 246)
		{
			ReadSmallInteger(b, reader);
			return;
		}
		if (b >= 247 && b <= 250)
		{
			ReadPositiveInteger(b, reader);
			return;
		}
		if (b >= 251 && b <= 254)
		{
			ReadNegativeInteger(b, reader);
			return;
		}
		if (b == 28)
		{
			ReadShortInteger(reader);
			return;
		}
		if (b == 29)
		{
			ReadLongInteger(reader);
			return;
		}
		if (b == 30)
		{
			ReadReal(reader);
		}
	}

	private static void WriteEntry(BigEndianWriter writer, int op, object[] operands)
	{
		if (!IsValidOperator(op))
		{
			throw new InvalidOperationException("Invalid operator.");
		}
		// Fixed-width operators accept only ints, each written as 29 plus four bytes; any other
		// operand type throws.
		bool fixedWidth = UsesFixedWidthOperands(op);
		foreach (object operand in operands)
		{
			if (!fixedWidth)
			{
				WriteOperand(writer, operand);
			} else if (operand is int)
			{
				WriteLongInteger(writer, (int)operand);
			}
			else
			{
				throw new InvalidOperationException("Unsupported operand type.");
			}
		}
		WriteOperator(writer, op);
	}

	private static bool IsValidOperator(int op)
	{
		// Byte 12 on its own is the escape, so valid codes are 0–21 except 12, plus 1200–1455 for
		// the escape followed by any second byte.
		if (op >= 0 && op <= 21 && op != 12)
		{
			return true;
		}
		if (op >= 1200 && op <= 1455)
		{
			return true;
		}
		return false;
	}

	private static bool UsesFixedWidthOperands(int op)
	{
		foreach (int item in FixedWidthOperators)
		{
			if (op == item)
			{
				return true;
			}
		}
		return false;
	}

	private static void ReadOperator(byte b0, CffDictReader reader)
	{
		if (b0 != 12)
		{
			reader.StoreEntry((int)b0);
			return;
		}
		// Bytes 12, 7 store operator 1207.
		reader.StoreEntry(1200 + reader.ReadByte());
	}

	private static void WriteOperator(BigEndianWriter writer, int op)
	{
		if (op < 1200)
		{
			writer.Write((byte)op);
			return;
		}
		writer.Write((byte)12);
		writer.Write((byte)(op - 1200));
	}

	private static void WriteOperand(BigEndianWriter writer, object operand)
	{
		if (operand is int)
		{
			WriteInteger(writer, (int)operand);
			return;
		}
		if (operand is double)
		{
			WriteReal(writer, (double)operand);
			return;
		}
		throw new InvalidOperationException("Unsupported operand type.");
	}

	/// <summary>
	/// Picks the shortest form: -107..107 take one byte, ±108..±1131 two, the rest of the int16
	/// range three (28 plus two), and anything else five (29 plus four).
	/// </summary>
	private static void WriteInteger(BigEndianWriter writer, int value)
	{
		if (value >= -107 && value <= 107)
		{
			WriteSmallInteger(writer, value);
			return;
		}
		if (value >= 108 && value <= 1131)
		{
			WritePositiveInteger(writer, value);
			return;
		}
		if (value >= -1131 && value <= -108)
		{
			WriteNegativeInteger(writer, value);
			return;
		}
		if (value >= -32768 && value <= 32767)
		{
			WriteShortInteger(writer, value);
			return;
		}
		WriteLongInteger(writer, value);
	}

	private static void ReadSmallInteger(byte b0, CffDictReader reader)
	{
		reader.AddOperand(DecodeSmallInteger((int)b0));
	}

	private static void WriteSmallInteger(BigEndianWriter writer, int value)
	{
		// 0 becomes 139, -107 becomes 32 and 107 becomes 246; DecodeSmallInteger subtracts 139 to
		// get the value back.
		short b0 = (short)(value + 139);
		writer.Write((byte)b0);
	}

	private static int DecodeSmallInteger(int b0)
	{
		return b0 - 139;
	}

	private static void ReadPositiveInteger(byte b0, CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		reader.AddOperand(DecodePositiveInteger((int)b0, (int)b1));
	}

	private static void WritePositiveInteger(BigEndianWriter writer, int value)
	{
		// For 500, 392/256 = 1 gives b0 248 and 392%256 gives b1 136. DecodePositiveInteger then
		// returns (248-247)*256+136+108 = 500.
		short b0 = (short)((value - 108) / 256 + 247);
		short b1 = (short)((value - 108) % 256);
		writer.Write((byte)b0);
		writer.Write((byte)b1);
	}

	private static int DecodePositiveInteger(int b0, int b1)
	{
		return (b0 - 247) * 256 + b1 + 108;
	}

	private static void ReadNegativeInteger(byte b0, CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		reader.AddOperand(DecodeNegativeInteger((int)b0, (int)b1));
	}

	private static void WriteNegativeInteger(BigEndianWriter writer, int value)
	{
		// Mirrors the positive form on the magnitude: -500 gives b0 252 and b1 136, and
		// DecodeNegativeInteger returns -256-136-108 = -500.
		short b0 = (short)((-value - 108) / 256 + 251);
		short b1 = (short)((-value - 108) % 256);
		writer.Write((byte)b0);
		writer.Write((byte)b1);
	}

	private static int DecodeNegativeInteger(int b0, int b1)
	{
		return -(b0 - 251) * 256 - b1 - 108;
	}

	private static void ReadShortInteger(CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		byte b2 = reader.ReadByte();
		// The cast to short sign-extends, so bytes 0xFF, 0x38 read as -200.
		reader.AddOperand((short)(b1 << 8 | b2));
	}

	private static void WriteShortInteger(BigEndianWriter writer, int value)
	{
		writer.Write((byte)28);
		writer.WriteInt16((short)value);
	}

	private static void ReadLongInteger(CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		byte b2 = reader.ReadByte();
		byte b3 = reader.ReadByte();
		byte b4 = reader.ReadByte();
		// The bytes are read big-endian, and the top byte's high bit becomes the int's sign bit.
		reader.AddOperand(b1 << 24 | b2 << 16 | b3 << 8 | b4);
	}

	private static void WriteLongInteger(BigEndianWriter writer, int value)
	{
		writer.Write((byte)29);
		writer.Write(value);
	}

	private static void ReadReal(CffDictReader reader)
	{
		List<int> nibbles = ReadNibbles(reader);
		reader.AddOperand(DecodeReal(nibbles));
	}

	/// <summary>
	/// Reads until a nibble of 15 appears in either half of a byte, with no length limit. The
	/// terminator isn't kept, and a low nibble after a high 15 is ignored.
	/// </summary>
	private static List<int> ReadNibbles(CffDictReader reader)
	{
		List<int> nibbles = new List<int>();
		while (true)
		{
			byte b = reader.ReadByte();
			int high = (b & 0xF0) >> 4;
			int low = b & 0xF;
			if (high == 15)
			{
				break;
			}
			nibbles.Add(high);
			if (low == 15)
			{
				break;
			}
			nibbles.Add(low);
		}
		return nibbles;
	}

	/// <summary>
	/// Each nibble maps to one piece of text: digits as themselves, 10 to '.', 11 to 'E', 12 to
	/// 'E-' and 14 to '-'; 13 or anything else throws. Bytes 0x2A, 0x5F give nibbles 2, 10, 5 and
	/// the text 2.5, which ParseDouble turns into the value.
	/// </summary>
	private static double DecodeReal(List<int> nibbles)
	{
		StringBuilder builder = new StringBuilder();
		foreach (int nibble in nibbles)
		{
			switch (nibble)
			{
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
				builder.Append(NumberFormatter.FormatInteger(nibble));
				break;
			case 10:
				builder.Append('.');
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
			default:
				throw new ArgumentException("Invalid nibble value.");
			}
		}
		return NumberFormatter.ParseDouble(builder.ToString());
	}

	private static void WriteReal(BigEndianWriter writer, double value)
	{
		List<int> nibbles;
		int index, i;
		string text = NumberFormatter.FormatDouble(value);

		nibbles = new List<int>();
		index = 0;
		while (index < text.Length)
		{
			char ch = text[index++];
			switch (ch)
			{
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				nibbles.Add(ch - '0');
				break;
			case '.':
				nibbles.Add(10);
				break;
			case '-':
				nibbles.Add(14);
				break;
			// The exponent sign is folded into the E nibble: E- becomes 12, and E+ becomes 11 with
			// the plus dropped.
			case 'E':
				if (text[index] == '-')
				{
					nibbles.Add(12);
					index++;
				}
				else if (text[index] == '+')
				{
					nibbles.Add(11);
					index++;
				}
				else
				{
					nibbles.Add(11);
				}
				break;
			default:
				throw new ArgumentException("Invalid nibble value.");
			}
		}
		// The 15 terminator is always added, and for an odd count a second 15 pads the last byte.
		// For example, -1 gives nibbles 14, 1, 15, 15 and bytes 0xE1, 0xFF after the 30 prefix.
		nibbles.Add(15);
		if (nibbles.Count % 2 == 1)
		{
			nibbles.Add(15);
		}
		writer.Write((byte)30);
		for (i = 0; i < nibbles.Count / 2; i++)
		{
			int high = nibbles[2 * i];
			int low = nibbles[2 * i + 1];
			short packed = (short)(high << 4 | low);
			writer.Write((byte)packed);
		}
	}
}
