using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrTextIndexReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader attributes, CdrObject obj, int chunkOffset)
    {
        // Objects of any other type are skipped and nothing is read.
        CdrSpread customIndex = obj as CdrSpread;
        if (customIndex == null)
        {
            return;
        }

        customIndex.Value = reader.ReadInt32();
        // Each object read overwrites the document's last index, so the last one read wins.
        attributes.CdrDocument.LastTextIndex = customIndex.Value;
    }
}
