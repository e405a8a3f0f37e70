/*
 * Decodes a byte sequence held by the SequenceCursor base, where bytes 0 to 31 start operators and
 * every larger byte starts a numeric operand. PeekIsOperand classifies the current byte without
 * moving, ReadNumber decodes an operand of one, two or five bytes, and ReadOperatorName maps an
 * operator byte, or a two-byte escape starting with 12, to a resource name. Readers advance only
 * over the trailing bytes they consume and leave position on the last byte read, so the caller
 * steps past it.
 */
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using ZenviNor.CadExceptions;

internal sealed class CharStringReader : SequenceCursor
{
	/// <summary>
	/// Looks only at the current byte and never advances.
	/// </summary>
	public ValueKind2 PeekIsOperand()
	{
		if (source[position] <= 31)
			return ValueKind2.Operator;
		return ValueKind2.Operand;
	}

	public int ReadNumber()
	{
		byte b0 = source[position];
		if (b0 <= 31)
		{
			throw new DecodeException(ResourceStrings2.GetString(-923717750));
		}
		// Single-byte form maps 32..246 onto -107..107; for example 139 gives 0 and 32 gives -107.
		if (b0 <= (byte)246)
		{
			return b0 - (byte)139;
		}
		// Two-byte positive form: 247 followed by 0 gives 108, and 250 followed by 255 gives
		// 3*256+255+108 = 1131.
		if (b0 <= (byte)250)
		{
			if (position + 1 < source.GetCurrentLength())
			{
				++position;
				byte b1 = source[position];
				int b2 = b1;
				int value = (b0 - (byte)247) * 256 + b2;
				return value + 108;
			}
		}
		else if (b0 <= (byte)254)
		{
			// Two-byte negative form mirrors the positive one: 251 followed by 0 gives -108, and
			// 254 followed by 255 gives -1131.
			if (position + 1 < source.GetCurrentLength())
			{
				++position;
				int b2 = source[position];
				int value = -((b0 - (byte)251) * 256) - b2 - 108;
				return value;
			}
		}
		else
		{
			// Byte 255 is followed by four bytes assembled most significant first into one 32-bit
			// signed value.
			if (position + 4 < source.GetCurrentLength())
			{
				++position;
				byte b1 = source[position];
				++position;
				byte b2 = source[position];
				++position;
				byte b3 = source[position];
				++position;
				byte b4 = source[position];
				int value = b1 << 24 | b2 << 16 | b3 << 8 | b4;
				return value;
			}
		}
		// Reached when the trailing bytes would run past the current length; position stays on the
		// lead byte.
		return 0;
	}

	public double ReadDouble()
	  => 0.0f;

	public string ReadOperatorName()
	{
		byte b0 = source[position];
		if (b0 > 31)
		{
			throw new DecodeException(ResourceStrings2.GetString(-923717750));
		}
		switch (b0)
		{
			case 0:
				return ResourceStrings2.GetString(-923717765);
			case 1:
				return ResourceStrings2.GetString(-923718257);
			case 3:
				return ResourceStrings2.GetString(-923718253);
			case 4:
				return ResourceStrings2.GetString(-923718297);
			case 5:
				return ResourceStrings2.GetString(-923437625);
			case 6:
				return ResourceStrings2.GetString(-923718295);
			case 7:
				return ResourceStrings2.GetString(-923718277);
			case 8:
				return ResourceStrings2.GetString(-923718323);
			case 9:
				return ResourceStrings2.GetString(-923445448);
			case 10:
				return ResourceStrings2.GetString(-923718307);
			case 11:
				return ResourceStrings2.GetString(-923718354);
			// Byte 12 is an escape whose next byte selects the name; a missing next byte and an
			// unlisted one both fall back to the same name as byte 0.
			case 12:
				if (position + 1 < source.GetCurrentLength())
				{
					++position;
					int b1 = source[position];
					switch (b1)
					{
						case 0:
							return ResourceStrings2.GetString(-923706931);
						case 1:
							return ResourceStrings2.GetString(-923706916);
						case 2:
							return ResourceStrings2.GetString(-923706961);
						case 6:
							return ResourceStrings2.GetString(-923706958);
						case 7:
							return ResourceStrings2.GetString(-923707001);
						case 16:
							return ResourceStrings2.GetString(-923706995);
						case 17:
							return ResourceStrings2.GetString(-923437980);
						case 33:
							return ResourceStrings2.GetString(-923706983);
						case 12:
							return ResourceStrings2.GetString(-923436219);
					}
				}
				return ResourceStrings2.GetString(-923717765);
			case 13:
				return ResourceStrings2.GetString(-923706888);
			case 14:
				return ResourceStrings2.GetString(-923718351);
			case 21:
				return ResourceStrings2.GetString(-923437639);
			case 22:
				return ResourceStrings2.GetString(-923717897);
			case 30:
				return ResourceStrings2.GetString(-923717991);
			case 31:
				return ResourceStrings2.GetString(-923718039);
		}
		// Operator bytes without a case, such as 2 or 15, get the same name as byte 0.
		return ResourceStrings2.GetString(-923717765);
	}
}
