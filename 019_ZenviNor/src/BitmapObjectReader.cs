/*
 * Reads a bitmap record in stream order: three Int32 fields, then a pixel format and a data type.
 * The data type decides what reads the remaining bytes: a row reader or a stream reader.
 */
using System;
using System.IO;
internal sealed class BitmapObjectReader : RecordParserBase {
	internal override KindedBase ReadPayload(System.IO.BinaryReader reader) {
		BitmapDataRecord record = new BitmapDataRecord();
		record.axpc(reader.ReadInt32());
		record.axou(reader.ReadInt32());
		record.axoy(reader.ReadInt32());
		record.axow((PixelFormat5)(System.Int32)reader.ReadUInt32());
		record.axpa((BitmapDataType)(System.Int32)reader.ReadUInt32());
		switch( record.axoz()) {
			case BitmapDataType.BitmapDataTypeUncompressed: {
				CodecBase2 data;
				// The row reader is given the record so it can use the header fields just read.
				data = (ImageDataBlock)(System.Object)(new RasterRowReader(record)).ReadPayload(reader);
				record.axos(data);
				return  record;
			}
			case BitmapDataType.BitmapDataTypeCompressed: {
				CodecBase2 data;
				data = (BinaryBlob)(System.Object)(new StreamPayloadReader()).ReadPayload(reader);
				record.axos(data);
				return  record;
			}
			default: {
				throw   new CorruptDataException("Unknown PdfBitmapDataType: " + record.axoz().ToString());
			}
		}
	}
}
