/*
 * An immutable code made of an unsigned 16-bit number and a one-character separator. It can be
 * built from text, from three bytes or from the two parts, and it can be turned back into bytes or
 * text. Equality, hashing and cloning use only the number and the separator, so codes built from
 * different sources compare equal when both parts match.
 */
using System;
using System.Text;

[Configuration(FormatKind.Binary)]
internal sealed class LayerCode : ICloneable
{
	private readonly int numberOffset;

	[Serialized]
	private readonly ushort number;

	private readonly int numberLength = 3;

	private readonly int maxLength = 4;

	private readonly int separatorOffset = 2;

	[Serialized]
	private readonly char separator = ' ';

	public LayerCode()
	{
	}

	public LayerCode(string code)
	{
		if (code == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522758679));
		}
		if (code.Length < numberLength || code.Length > maxLength)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522758680), StringTable.GetString(1522758669));
		}
		// Only the first three characters are parsed, and a failed parse leaves number at 0. The
		// fourth character becomes the separator only when the parse succeeds, so "012-" gives 12
		// and '-', while "ab-x" gives 0 and a space.
		if (ushort.TryParse(code.Substring(0, numberLength), out number) && code.Length == maxLength)
		{
			separator = code[numberLength];
		}
	}

	public LayerCode(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522758876));
		}
		if (data.Length != 3)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522758849), StringTable.GetString(1522758858) + 3.ToString() + StringTable.GetString(1522932884));
		}
		// numberOffset is 0, so bytes 0 and 1 form the number in the machine's byte order and byte
		// 2 is the separator. On a little-endian machine {0x2A, 0x00, 0x41} gives 42 and 'A'.
		number = BitConverter.ToUInt16(data, numberOffset);
		separator = Encoding.ASCII.GetString(data, separatorOffset, 1)[0];
	}

	[DefaultConstructor]
	public LayerCode(ushort number, char separator = ' ')
	{
		this.number = number;
		this.separator = separator;
	}

	public char GetSeparatorChar()
	{
		return separator;
	}

	public ushort GetNumericPart()
	{
		return number;
	}

	public static bool operator ==(LayerCode left, LayerCode right)
	{
		if ((object)left == null)
		{
			return (object)right == null;
		}
		if ((object)right == null)
		{
			return (object)left == null;
		}
		return left.EqualsCode(right);
	}

	public static bool operator !=(LayerCode left, LayerCode right)
	{
		return !(left == right);
	}

	public static byte[] ToBytes(ushort number, char separator)
	{
		return BinaryPacker.PackBytes(new object[] { number, Encoding.ASCII.GetBytes(separator.ToString()) });
	}

	public override bool Equals(object other)
	{
		return other is LayerCode && EqualsCode((LayerCode)other);
	}

	public bool EqualsCode(LayerCode other)
	{
		return number == other.number && separator == other.separator;
	}

	public override int GetHashCode()
	{
		return (391 + number.GetHashCode()) * 23 + separator.GetHashCode();
	}

	public LayerCode CloneCode()
	{
		return new LayerCode(number, separator);
	}

	public byte[] ToBytes()
	{
		return LayerCode.ToBytes(number, separator);
	}

	public override string ToString()
	{
		string text = string.Empty;
		// A code of 0 with a space separator prints as an empty string. Any other code prints the
		// formatted number followed by the separator, with trailing spaces and NULs trimmed, so a
		// space separator leaves only the number.
		if (number != 0 || separator != ' ')
		{
			text = string.Concat(number.ToString(StringTable.GetString(1522758813)), separator.ToString()).TrimEnd(' ', '\0');
		}
		return text;
	}

	object ICloneable.Clone()
	{
		return CloneCode();
	}
}
