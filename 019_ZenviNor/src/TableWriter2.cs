/*
 * Writes a pen record: style, width, brush style, the brush through QuadWriter, hatch style and
 * style count, then each dash entry when a dash pattern exists.
 */
using System;
using System.IO;

internal sealed class TableWriter2 : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter streamContainer, RecordBase7 value)
	{
		PenObject2 pen = (PenObject2)value;

		streamContainer.Write((UInt32)pen.GetPenStyle());
		streamContainer.Write(pen.GetPenWidth());
		// The brush style is cut to 16 bits before widening, so 0x10002 is written as 2.
		streamContainer.Write((UInt32)(ushort)pen.GetBrushStyle());
		new QuadWriter().WriteTo(streamContainer, pen.GetBrush());
		streamContainer.Write(pen.GetHatchStyle());
		streamContainer.Write(pen.GetStyleCount());
		if (pen.GetDashPattern() != null)
		{
			foreach (UInt32 cur in pen.GetDashPattern())
			{
				streamContainer.Write(cur);
			}
		}
	}
}
