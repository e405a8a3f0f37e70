/*
 * Reads and writes an extended escape record made of an escape code, a byte count and the payload.
 * On read, the generic record is replaced with the typed one.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class EmfExtEscapeHandler : EmfRecordHandler2 {
	
	public EmfExtEscapeHandler() : 
			base() {
	}
	
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state) {
		EmfExtEscape escape = new EmfExtEscape(record);
		escape.IEscape = ((WmfMetafileEscapes)(reader.ReadInt32()));
		escape.CjIn = reader.ReadInt32();
		int count = escape.CjIn;
		// On seekable streams the count is clamped to the bytes left, so 100 declared with 40
		// remaining reads 40. CjIn still holds the declared 100.
		if (reader.BaseStream.CanSeek) {
			long available = System.Math.Max(0L, (reader.BaseStream.Length - reader.BaseStream.Position));
			if ((count > available)) {
				count = ((int)(available));
			}
		}
		escape.Data = reader.ReadBytes(count);
		record = escape;
		return true;
	}
	
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context) {
		EmfExtEscape escape = (record as EmfExtEscape);
		writer.Write(((int)(escape.IEscape)));
		// The declared count is written as the length of the payload that follows.
		writer.Write(escape.Data.Length);
		writer.Write(escape.Data);
	}
}
