/*
 * An error value that carries its index in the top byte of a packed int. Formula text and byte
 * output write a prefix from the packed value, and text, code and category come from the plain
 * error value with the same index.
 */
using System.Diagnostics;
using System.Text;

internal sealed class TaggedValue3 : ErrorValue
{
	[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int packedValue;

	internal TaggedValue3(int mask, int rootType)
	{
		// Puts mask in bits 24 and up and ORs rootType into the low bits, so mask 3 with rootType
		// 0x2A gives 0x0300002A, whose Index is 3; a rootType wider than 24 bits would overlap the
		// mask.
		packedValue = mask << 24 | rootType;
	}

	private TaggedValue3(int mask)
	{
		// Stores an already packed value unchanged; ElementAt uses this.
		packedValue = mask;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Index()
	{
		return packedValue >> 24;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Text()
	{
		return FromIndex(Index()).Text();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte Code()
	{
		return FromIndex(Index()).Code();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override NumberValue Category()
	{
		return FromIndex(Index()).Category();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CellFlags ValueType()
	{
		if (Index() == InvalidReference.Index())
		{
			return CellFlags.Reference;
		}
		return CellFlags.Value;
	}

	public override bool IsSameAs(Cell2 objX)
	{
		if (objX.IsFault())
		{
			return Index() == ((ErrorValue)objX).Index();
		}
		return false;
	}

	public override Expression2 ParseWithContext(char[] cArray, FormulaParser i_typecast_handler, ByteWriter2 p_context)
	{
		BitOps2.WritePrefix(packedValue, p_context);
		// Moves two bytes forward without writing them.
		p_context.Position += 2;
		return this;
	}

	public override Expression2 ParseLenient(char[] cArray, FormulaParser i_typecast_handler, ByteWriter2 p_context)
	{
		BitOps2.WritePrefix(packedValue, p_context, 0);
		byte[] buffer = p_context.Buffer;
		int position = p_context.Position;
		p_context.Position = position + 1;
		// After the prefix, writes the fixed byte 28 and then this error's Code.
		buffer[position] = 28;
		byte[] buffer2 = p_context.Buffer;
		int position2 = p_context.Position;
		p_context.Position = position2 + 1;
		buffer2[position2] = Code();
		return this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Width()
	{
		return packedValue;
	}

	public override Expression2 ElementAt(int mask)
	{
		// A zero mask keeps this instance; any other mask makes a new instance holding the masked
		// packed value.
		if (mask == 0)
		{
			return this;
		}
		return new TaggedValue3(BitOps2.ApplyMask(packedValue, mask));
	}

	public override Expression2 Simplify()
	{
		return FromIndex(Index());
	}

	public override void AppendToWithContext(char[] cArray, FormulaParser i_typecast_handler, StringBuilder p_context)
	{
		BitOps2.WritePrefix(packedValue, p_context);
		p_context.Append(Text());
	}

	public override void AppendTo(StringBuilder p_context)
	{
		BitOps2.WritePrefix(packedValue, p_context);
		p_context.Append(Text());
	}
}
