/*
 * Parses a header record field by field and, at the first check that fails, rewinds to the start
 * and stores the bytes raw instead. The structured path needs GetFlags5() of at least 34, three
 * exact expected values, and a data size of at most 8192 that also fits.
 */
using System;
using System.IO;

internal sealed class HeaderReader33 : RecordReader11 {
	
	protected override bool ReadBody(ref RecordBase3 record,BinaryReader reader) {
		var header = new BitmapHeaderData(record);
		long start = reader.BaseStream.Position;
		if (header.GetFlags5() < 34L) {
			return ReadRaw(ref record,reader,start);
		}
		header.SetImageWidth(reader.ReadUInt32());
		if (header.GetImageWidth() != 1128680791U) {
			return ReadRaw(ref record,reader,start);
		}
		header.SetImageHeight(reader.ReadUInt32());
		if (header.GetImageHeight() != 1U) {
			return ReadRaw(ref record,reader,start);
		}
		header.SetColorCount(reader.ReadUInt32());
		if (header.GetColorCount() != 65536U) {
			return ReadRaw(ref record,reader,start);
		}
		header.SetPlanes(reader.ReadUInt16());
		header.SetXResolution(reader.ReadUInt32());
		header.SetYResolution(reader.ReadUInt32());
		header.SetDataSize(reader.ReadUInt32());
		if (header.GetDataSize() > 8192U) {
			return ReadRaw(ref record,reader,start);
		}
		header.SetDataOffset(reader.ReadUInt32());
		header.SetImportantColors(reader.ReadUInt32());
		// The fixed fields read above total 34 bytes (4+4+4+2+4+4+4+4+4), and the data size may
		// not exceed GetFlags5() minus that figure.
		if ((long)(header.GetDataSize()) > (header.GetFlags5() - 34L)) {
			return ReadRaw(ref record,reader,start);
		}
		header.SetPixelData(reader.ReadBytes((int)(header.GetDataSize())));
		record = header;
		return true;
	}
	
	
	private bool ReadRaw(ref RecordBase3 record,BinaryReader reader,long start) {
		// Starts again from the original record, so every value parsed on the structured path is
		// dropped.
		var header = new BitmapHeaderData(record);
		reader.BaseStream.Seek(start,SeekOrigin.Begin);
		uint size = header.GetFlags() * 2U;
		header.SetUseRawData(true);
		// Example: GetFlags() of 20 gives size 40, so up to 30 bytes are read, or fewer if
		// GetFlags5() is smaller.
		header.SetRawData(reader.ReadBytes(Math.Min((int)(size - 10UL),(int)(header.GetFlags5()))));
		record = header;
		return true;
	}
}
