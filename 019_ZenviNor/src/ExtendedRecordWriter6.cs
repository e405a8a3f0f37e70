/// <summary>
/// Serializes an ExtendedRecord5: a common header, a brush, a run of record values, a raster
/// operation code, then a trailing block entry. It always returns true.
/// </summary>
internal sealed class ExtendedRecordWriter6 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer)
	{
		// The position is captured before the header so that the block entry written at the end
		// records where this record began.
		long position = writer.BaseStream.Position;
		BinaryPayloadWriter.WriteHeader(key, writer);
		ExtendedRecord5 record = (ExtendedRecord5)key;
		new BrushWriter2().WriteTo(writer, record.ajvy());
		writer.Write(record.ajwa());
		writer.Write(record.ajwc());
		writer.Write(record.ajwe());
		writer.Write(record.ajwg());
		writer.Write(record.ajwi());
		writer.Write(record.ajwk());
		writer.Write(record.ajwm());
		writer.Write(record.ajwo());
		writer.Write(record.ajwq());
		writer.Write(record.ajws());
		writer.Write((uint)record.ajwu());
		writer.Write(RasterOpCodes.GetCode(record.ajww()));
		writer.Write(record.ajwy());
		writer.Write(record.ajxa());
		// The block entry reuses ajwm through ajws, plus ajwu converted through ushort to a
		// ParameterMode.
		new BlockEntry(position, record.GetRevision(), record.ajwm(), record.ajwo(), record.ajwq(), record.ajws(), (ParameterMode)(ushort)record.ajwu()).WriteEntry(writer, record.ajxc());
		return true;
	}
}
