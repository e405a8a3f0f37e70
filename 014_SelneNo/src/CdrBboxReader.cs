/*
 * Fills a CdrBbox from the chunk stream with four scaled lengths in the order X0, Y0, X1, Y1, each
 * read with the loader's Precision; for any other object type it reads nothing and changes
 * nothing.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrBboxReader : CdrObjectReader
{
	protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int size)
	{
		CdrBbox cdrBbox = cdrObject as CdrBbox;
		if (cdrBbox == null)
		{
			return;
		}
		cdrBbox.X0 = reader.ReadScaledLength(loader.Precision);
		cdrBbox.Y0 = reader.ReadScaledLength(loader.Precision);
		cdrBbox.X1 = reader.ReadScaledLength(loader.Precision);
		cdrBbox.Y1 = reader.ReadScaledLength(loader.Precision);
	}
}
