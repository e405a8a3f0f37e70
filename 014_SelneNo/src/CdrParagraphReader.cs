/*
 * Reads a paragraph record: non-paragraph objects are ignored; otherwise four bytes are skipped
 * and scaled width and height are read, and the document's latest text index is attached.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrParagraphReader : CdrObjectReader
{
	protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int id)
	{
		if (!(cdrObject is CdrParagraph paragraph))
		{
			return;
		}
		reader.GetStream().Seek(4L, SeekOrigin.Current);
		paragraph.Width = reader.ReadScaledLength(loader.Precision);
		paragraph.Height = reader.ReadScaledLength(loader.Precision);
		paragraph.TextIndex = loader.CdrDocument.LastTextIndex;
	}
}
