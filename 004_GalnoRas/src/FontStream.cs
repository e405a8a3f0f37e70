/// <summary>
/// Writes PDF indirect objects or byte-stream factories, flushes, and exposes its PdfWriter.
/// </summary>
internal interface FontStream
{
	[MarkerAttribute2(true)]
	void Write(PdfIndirectObject request);

	[MarkerAttribute2(true)]
	void Flush();

	void Write(ByteStreamFactory request);

	PdfWriter GetWriter();
}
