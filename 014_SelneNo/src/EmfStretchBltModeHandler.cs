/*
 * Reads and writes the stretch-blit mode EMF record, whose payload is a single 32-bit integer
 * taken as the mode.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Consts;

internal sealed class EmfStretchBltModeHandler : EmfRecordHandler2
{
    public EmfStretchBltModeHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord baseRecordObj, BinaryReader reader, EmfPlusObjectState context)
    {
        EmfSetStrechBltMode record = new EmfSetStrechBltMode(baseRecordObj);
        // The integer is cast without a range check, so values outside the enum's named members
        // are kept as they are.
        record.StretchMode = (EmfStretchMode)reader.ReadInt32();

        // The specific record replaces the base one through the ref parameter, so the caller ends
        // up holding the new type.
        baseRecordObj = record;
        return true;
    }

    public override void WriteRecord(EmfRecord baseRecordObj, BinaryWriter writer, RecordWriteContext ctx)
    {
        EmfSetStrechBltMode setStrechBltMode = baseRecordObj as EmfSetStrechBltMode;
        // Writes only the mode integer and expects an EmfSetStrechBltMode record.
        writer.Write((int)setStrechBltMode.StretchMode);
    }
}
