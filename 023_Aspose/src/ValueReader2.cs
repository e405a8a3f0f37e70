/// <summary>
/// Decodes the item at the current position in azz. A lead byte of 31 or less is an operator;
/// anything larger is an operand. ReadInt32 decodes operand numbers and ReadString maps operator
/// bytes, including two-byte sequences led by 12, to text. Both leave the position on the last byte
/// they read, so the caller must step past it.
/// </summary>
internal sealed class ValueReader2 : ReaderBase
{

	public ValueReader2(ByteWindowStack stk)
		: base(stk)
	{
	}

	public ItemKind PeekKind()
	{
		if (!(this.azz[this.baa] <= 31))
		{
			return ItemKind.Operand;
		}
		return ItemKind.Operator;
	}

	public int ReadInt32()
	{
		byte lead = this.azz[this.baa];
		if (lead <= 31)
		{
			throw new ImageDataException("Error in byte stream");
		}
		// Bytes 32 to 246 hold the value directly: 139 gives 0, 32 gives -107 and 246 gives 107.
		if (lead <= 246)
		{
			return lead - 139;
		}
		int next;
		// Bytes 247 to 250 combine with one following byte: 247 then 0 gives 108, and 250 then 255
		// gives 3*256+255+108, which is 1131.
		if (lead <= 250)
		{
			if (this.baa + 1 < this.azz.CurrentLength())
			{
				this.baa = (next = this.baa + 1);
				return (lead - 247) * 256 + this.azz[next] + 108;
			}
		}
		else if (lead <= 254)
		{
			// Bytes 251 to 254 mirror the previous range as negatives: 251 then 0 gives -108, and
			// 254 then 255 gives -1131.
			if (this.baa + 1 < this.azz.CurrentLength())
			{
				this.baa = (next = this.baa + 1);
				return -((lead - 251) * 256) - this.azz[next] - 108;
			}
		}
		else if (this.baa + 4 < this.azz.CurrentLength())
		{
			// Lead byte 255 takes the next four bytes as a big-endian 32-bit value.
			this.baa = (next = this.baa + 1);
			byte b1 = this.azz[next];
			this.baa = (next = this.baa + 1);
			int b2 = this.azz[next];
			this.baa = (next = this.baa + 1);
			int b3 = this.azz[next];
			this.baa = (next = this.baa + 1);
			int b4 = this.azz[next];
			return b1 << 24 | b2 << 16 | b3 << 8 | b4;
		}
		// Returns 0 without moving the position when too few bytes remain.
		return 0;
	}

	public double ReadDouble()
	{
		return 0.0;
	}

	public string ReadString()
	{
		byte lead = this.azz[this.baa];
		if (lead > 31)
		{
			throw new ImageDataException("Error in byte stream");
		}
		switch (lead)
		{
		case 1:
			return "...";
		case 3:
			return "TrueType";
		case 4:
			return "Flex resolved as curve";
		case 5:
			return "drawing keywords";
		case 6:
			return "Blend";
		case 7:
			return "vstem";
		case 8:
			return "Roll";
		case 9:
			return "close path";
		case 10:
			return "callsubr";
		case 11:
			return "return";
		case 12:
		{
			// With no byte after 12, the code falls through to the final return.
			if (this.baa + 1 >= this.azz.CurrentLength())
			{
				break;
			}
			this.baa++;
			int escape = this.azz[this.baa];
			switch (escape)
			{
			case 0:
				return ".notdef is undefined";
			case 1:
				return "Private Use";
			case 2:
				return "Private Use";
			case 6:
				return "Private Use";
			case 7:
				return "Private Use";
			case 12:
				return "error";
			case 16:
				return "callothersubr";
			case 17:
				return "popstack";
			case 33:
				return "setcurrentpoint";
			default:
				return "Escape dereference";
			}
		}
		case 13:
			return "close path";
		case 14:
			return "endchar";
		case 21:
			return "rmoveto";
		case 22:
			return "hmoveto";
		case 30:
			return "vhcurveto";
		case 31:
			return "hvcurveto";
		}
		return "Escape dereference";
	}
}
