/// <summary>
/// Fills in the body of an artistic-text object: it links the text to the document's latest text
/// index and reads its origin as two lengths scaled by the loader's precision, in the order PointD
/// takes them. Other object kinds are left untouched.
/// </summary>
internal sealed class CdrArtisticTextHandler : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int size)
    {
        SelneNo.FileFormats.Cdr.Objects.CdrArtisticText cdrArtisticText = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrArtisticText;
        if (cdrArtisticText == null)
        {
            return;
        }
        cdrArtisticText.TextIndex = loader.CdrDocument.LastTextIndex;
        cdrArtisticText.Origin = new SelneNo.FileFormats.Cdr.Types.PointD(reader.ReadScaledLength(loader.Precision), reader.ReadScaledLength(loader.Precision));
    }
}
