/*
 * Fills a vector pattern from one record, a 32-bit id followed by the raw payload, and files it in
 * the document under that id.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrVectorPatternReader : RecordProcessorBase
{
    public CdrVectorPatternReader()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject target, int length)
    {
        CdrVectorPattern pattern = target as CdrVectorPattern;
        if (pattern == null)
        {
            return;
        }

        pattern.Id = reader.ReadInt32();
        // The id has already used four of the record's bytes, so the payload is the rest.
        pattern.Data = reader.ReadBytes(length - 4);
        cdrReader.Document.VectorPatterns.Add(pattern.Id, pattern);
    }
}
