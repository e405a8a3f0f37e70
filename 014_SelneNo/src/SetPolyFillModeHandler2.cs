/*
 * Reads and writes the body of a set-poly-fill-mode record as one 32-bit int holding the fill
 * mode.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SetPolyFillModeHandler2 : EmfRecordHandler2
{
    public SetPolyFillModeHandler2()
        : base()
    {
    }

    /// <summary>
    /// Сreates the instance of EmfSetPolyFillMode direct from Stream without reading RecordType and RecordSize.
    /// </summary>
    public override bool Read(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState context)
    {
        EmfSetPolyFillMode modeRecord = new EmfSetPolyFillMode(record);
        // The record passed in is wrapped, and the caller's reference is replaced through ref.
        modeRecord.PolygonFillMode = (EmfPolygonFillMode)reader.ReadInt32();

        record = modeRecord;
        return true;
    }

    public override void Write(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfSetPolyFillMode modeRecord = record as EmfSetPolyFillMode;
        // Writes back the same single int that Read consumes, so a round trip keeps 4 bytes.
        writer.Write((int)modeRecord.PolygonFillMode);
    }
}
