/*
 * Reads a fixed layout record from binary input: a flags word, then sixteen 16-bit border,
 * padding, margin, spacing, indent and shading fields. WriteFields emits the same fields in the
 * same order, so reading and writing round-trip. Any field added to one side must go to the same
 * position on the other.
 */
using System;

internal sealed class LayoutRecord : BinaryElementBase
{
	/// <summary>
	/// The read order is the binary layout. BorderStyle comes between BorderRight and BorderBottom,
	/// not after the four border sides.
	/// </summary>
	internal LayoutRecord(BinaryInput input)
	{
		this.Flags = input.emrd();
		this.BorderLeft = input.emre();
		this.BorderTop = input.emre();
		this.BorderRight = input.emre();
		this.BorderStyle = input.emrf();
		this.BorderBottom = input.emre();
		this.PaddingLeft = input.emre();
		this.PaddingTop = input.emre();
		this.PaddingRight = input.emre();
		this.PaddingBottom = input.emre();
		this.MarginLeft = input.emre();
		this.MarginTop = input.emre();
		this.MarginRight = input.emre();
		this.MarginBottom = input.emre();
		this.Spacing = input.emre();
		this.Indent = input.emre();
		this.Shading = input.emrf();
	}

	/// <summary>
	/// The order must match the constructor exactly. Every field after Flags widens to int before
	/// aono. A short -1 becomes -1 and a ushort 65535 stays 65535.
	/// </summary>
	internal override void WriteFields(ByteWriter writer)
	{
		writer.aonn(this.Flags);
		writer.aono((int)this.BorderLeft);
		writer.aono((int)this.BorderTop);
		writer.aono((int)this.BorderRight);
		writer.aono((int)this.BorderStyle);
		writer.aono((int)this.BorderBottom);
		writer.aono((int)this.PaddingLeft);
		writer.aono((int)this.PaddingTop);
		writer.aono((int)this.PaddingRight);
		writer.aono((int)this.PaddingBottom);
		writer.aono((int)this.MarginLeft);
		writer.aono((int)this.MarginTop);
		writer.aono((int)this.MarginRight);
		writer.aono((int)this.MarginBottom);
		writer.aono((int)this.Spacing);
		writer.aono((int)this.Indent);
		writer.aono((int)this.Shading);
	}

	internal uint Flags;

	internal short BorderLeft;

	internal short BorderTop;

	internal short BorderRight;

	internal ushort BorderStyle;

	internal short BorderBottom;

	internal short PaddingLeft;

	internal short PaddingTop;

	internal short PaddingRight;

	internal short PaddingBottom;

	internal short MarginLeft;

	internal short MarginTop;

	internal short MarginRight;

	internal short MarginBottom;

	internal short Spacing;

	internal short Indent;

	internal ushort Shading;
}
