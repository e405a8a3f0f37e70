/// <summary>
/// Parses an EMF end-of-file record. It reads the entry count and offset of an optional palette,
/// the palette entries, then the trailing size field after 4-byte alignment.
/// </summary>
internal sealed class EmfEofRecordHandler : EmfRecordHandlerBase {
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context) {
		// The palette offset counts from the record start, which lies 8 bytes before the current
		// position.
		long recordStart = reader.BaseStream.Position - 8L;
		SelneNo.FileFormats.Emf.Emf.Records.EmfEof result = new SelneNo.FileFormats.Emf.Emf.Records.EmfEof(record);
		int paletteEntryCount = reader.ReadInt32();
		int paletteOffset = reader.ReadInt32();
		if (paletteEntryCount > 0) {
			long palettePosition = recordStart + (long)paletteOffset;
			// Each entry takes 4 bytes; for example, 16 entries at offset 16 need 64 bytes from
			// recordStart+16 to fit within the stream.
			if (paletteOffset < 0 || palettePosition + (long)paletteEntryCount * 4L > reader.BaseStream.Length) {
				throw new System.IO.InvalidDataException("EOF record palette lies outside the stream.");
			}

			reader.BaseStream.Seek(palettePosition, System.IO.SeekOrigin.Begin);
			result.PaletteArgb32Entries = EmfPaletteSerializer.ReadArgbEntries(reader, paletteEntryCount);
		}

		AlignmentHelper.anfj(reader, 4);
		result.SizeLast = reader.ReadInt32();
		record = result;
		return true;
	}
}
