/*
 * Writes a fill style as its shape cut to 16 bits and widened to a uint, then a pattern through a
 * quad writer, then the hatch style as a uint.
 */
using System.IO;

internal sealed class WhwWriter : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
	{
		FillStyle5 style = (FillStyle5)record;
		writer.Write((uint)(ushort)style.GetShape());
		new QuadWriter().WriteTo(writer, style.GetPattern());
		writer.Write((uint)style.GetHatchStyle());
	}
}
