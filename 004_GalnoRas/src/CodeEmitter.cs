/// <summary>
/// Writes one image segment to a shared writer: a segment header, then the encoder's attributes,
/// colour info and image data, each followed by its own record code.
/// </summary>
internal sealed class CodeEmitter
{
	private readonly BinaryRecordWriter writer;

	internal CodeEmitter(BinaryRecordWriter writer)
	{
		this.writer = writer;
	}

	internal void EmitSegment(DrawingShape shape)
	{
		// A fresh encoder for each segment, built on this emitter's writer, so no encoder state
		// carries from one segment to the next.
		ImageRecordEncoder encoder = new ImageRecordEncoder(writer);
		encoder.LoadImage(shape.Data(), shape.Style(), shape.Size());
		WriteSegmentHeader();
		encoder.WriteImageAttributes();
		GetWriter().WriteEnum(RecordCode.ImageAttributes);
		encoder.WriteColorInfo();
		GetWriter().WriteEnum(RecordCode.ColorInfo);
		encoder.WriteImageData();
		GetWriter().WriteEnum(RecordCode.ImageData);
	}

	private void WriteSegmentHeader()
	{
		GetWriter().WriteTaggedByte(2);
		GetWriter().WriteEnumValue(RecordMarker.Segment);
		GetWriter().WriteEnum(RecordCode.BeginSegment);
	}

	private BinaryRecordWriter GetWriter()
	{
		return writer;
	}
}
