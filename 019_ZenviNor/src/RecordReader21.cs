/*
 * Reads a pen record made of 32-bit fields, an embedded brush color read by RecordReader4, and a
 * dash pattern whose length is the style count.
 */
using System.IO;

internal sealed class RecordReader21 : EntryReaderBase {
	
	internal override RecordBase7 ReadEntry(BinaryReader reader) {
		var pen = new PenObject2();
		pen.SetPenStyle((PenStyle2)reader.ReadUInt32());
		pen.SetPenWidth(reader.ReadUInt32());
		// Only the low 16 bits of the value become the brush style.
		pen.SetBrushStyle((BrushStyle)(ushort)(reader.ReadUInt32()));
		pen.SetBrush((PackedColor5)new RecordReader4().ReadEntity(reader));
		pen.SetHatchStyle(reader.ReadUInt32());
		pen.SetStyleCount(reader.ReadUInt32());
		// A zero count reads nothing and leaves the dash pattern unset.
		if (pen.GetStyleCount() > 0U) {
			// On a seekable stream, a count above the remaining bytes divided by 4 throws before
			// the array is allocated. For example, 10 bytes left allow 2 entries, so 3 throws.
			// Non-seekable streams skip this check.
			if (reader.BaseStream.CanSeek && (long)(pen.GetStyleCount()) > (reader.BaseStream.Length - reader.BaseStream.Position) / 4L) {
				throw new EndOfStreamException();
			}
			pen.SetDashPattern(new uint[pen.GetStyleCount()]);
			for (int i = 0; i < (long)(pen.GetStyleCount()); i += 1) {
				
				pen.GetDashPattern()[i] = reader.ReadUInt32();
			}
		}
		return pen;
	}
}
