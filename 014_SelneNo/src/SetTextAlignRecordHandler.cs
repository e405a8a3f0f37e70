using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

///<summary>
///Defines an EMR_SETTEXTALIGN record, which sets the text alignment for text output.
///</summary>
internal sealed class SetTextAlignRecordHandler : EmfRecordHandler2
{
    #region Constructors

    ///<summary>
    /// Creates instancte of the SetTextAlignRecordHandler.
    ///</summary>
    public SetTextAlignRecordHandler() : base()
    {
    }
    #endregion

    /// <summary>
    /// Reads record parameters from the specified streams.
    /// </summary>
    /// <param name="record">The object to fill with data read from stream.</param>
    /// <param name="reader"></param>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState stateRegistry)
    {
        // The generic record is replaced by the typed one, which holds the single 32-bit alignment
        // value read next.
        var rec = new EmfSetTextAlign(record);
        rec.TextAlignmentMode = reader.ReadInt32();
        record = rec;

        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext imgTrans)
    {
        // The record is expected to be an EmfSetTextAlign produced by ReadRecord.
        var rec = record as EmfSetTextAlign;

        // Writes the same 32-bit value that ReadRecord reads, so round-tripping keeps the layout.
        writer.Write(rec.TextAlignmentMode);
    }
}
