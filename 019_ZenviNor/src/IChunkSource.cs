/// <summary>
/// Supplies header, body, footer and trailer parts as drawing documents, plus a length.
/// </summary>
internal interface IChunkSource {

	IDrawingDocument GetHeader();

	IDrawingDocument GetBody();

	IDrawingDocument GetFooter();

	IDrawingDocument GetTrailer();

	long GetLength();
}
