/// <summary>
/// Converts lists of vector path records to and from a flat byte array of fixed 26-byte records.
/// </summary>
internal static class VectorPathRecordSerializer {
	public static byte[] ToBytes(System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> records) {
		if (records == null) {
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312882040));
		} else {
			// Records sit back to back, so record i occupies bytes i*26 through i*26+25; 3 records
			// give 78 bytes.
			byte[] result = new byte[records.Count * 26];

			for (int i = 0; i < records.Count; ++i) {
				WriteRecord(records[i], result, i * 26);
			}

			return result;
		}
	}

	public static System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> FromBytes(byte[] data) {
		if (data == null) {
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312881935));
		} else {
			System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> result = new System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord>();
			// Bytes that don't fill a whole record are ignored, so 80 bytes yield 3 records.
			int count = data.Length / 26;

			for (int i = 0; i < count; ++i) {
				result.Add(ReadRecord(data, i * 26));
			}

			return result;
		}
	}

	/// <summary>
	/// Copies exactly 26 bytes of the record's byte form; a shorter array makes BlockCopy throw.
	/// </summary>
	private static void WriteRecord(SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord record, byte[] target, int offset) {
		System.Buffer.BlockCopy(record.__nd088b5b91b89b2bde188d8d6(), 0, target, offset, 26);
	}

	/// <summary>
	/// Each record gets its own 26-byte copy, and a new factory builds the typed record from it.
	/// </summary>
	private static SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord ReadRecord(byte[] data, int offset) {
		SelneNo.FileFormats.Core.VectorPaths.VectorPathRecordFactory factory = new SelneNo.FileFormats.Core.VectorPaths.VectorPathRecordFactory();
		byte[] buffer = new byte[26];
		System.Buffer.BlockCopy(data, offset, buffer, 0, 26);
		return factory.ProducePathRecord(buffer);
	}
}
