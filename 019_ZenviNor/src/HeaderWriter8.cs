/*
 * Writes an ImageHeader6 record as binary: the identifier, then descriptor and layout each
 * narrowed to an unsigned 16-bit value, then count, step, row and column offsets, stride, origin
 * and spacing in a fixed order that a reader must match.
 */
using System.IO;

internal sealed class HeaderWriter8 : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter streamContainer, RecordBase7 value)
	{
		ImageHeader6 header = (ImageHeader6)value;
		streamContainer.Write(header.GetIdentifier());
		streamContainer.Write((ushort)header.GetDescriptor());
		streamContainer.Write((ushort)header.GetLayout());
		streamContainer.Write(header.GetCount());
		streamContainer.Write(header.GetStep());
		streamContainer.Write(header.GetRowOffset());
		streamContainer.Write(header.GetColumnOffset());
		streamContainer.Write(header.GetStride());
		streamContainer.Write(header.GetOriginX());
		streamContainer.Write(header.GetOriginY());
		streamContainer.Write(header.GetSpacingX());
		streamContainer.Write(header.GetSpacingY());
	}
}
