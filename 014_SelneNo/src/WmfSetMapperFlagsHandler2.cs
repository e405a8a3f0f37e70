/*
 * Reads and writes the 32-bit mapper value of a set-mapper-flags record: ApplyRecord stores the
 * reader's next Int32 in MapperValues, and ExtractRecord writes it with WriteDword.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetMapperFlagsHandler2 : WmfRecordHandler2
{
    public override void ApplyRecord(
        WmfObject wmfObject,
        WmfReader reader,
        WmfRecord obj)
    {
        // Another record type throws ArgumentException naming both types, before the stream is
        // touched.
        WmfSetMapperFlags rec = wmfObject as WmfSetMapperFlags;
        if (rec == null)
        {
            throw new System.ArgumentException(this.GetType().Name + " to " + wmfObject.GetType().Name);
        }

        rec.MapperValues = reader.ReadInt32();
    }

    public override void ExtractRecord(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfSetMapperFlags rec = obj as WmfSetMapperFlags;
        if (rec == null)
        {
            throw new System.ArgumentException(this.GetType().Name + " to " + obj.GetType().Name);
        }
        writer.WriteDword(rec.MapperValues);
    }
}
