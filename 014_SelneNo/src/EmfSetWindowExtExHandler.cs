using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetWindowExtExHandler : EmfRecordHandler2
{
    /// <summary>
    /// Create SetWindowExtEx record
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="binaryReader">BinaryReader</param>
    /// <param name="context">Metafile's context</param>
    /// <returns>Return a SetWindowExtEx record</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Large method.")]
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader binaryReader, EmfPlusObjectState context)
    {
        EmfSetWindowExtEx retval = new EmfSetWindowExtEx(record);
        retval.Extent = SizeIO.ReadSize(binaryReader);
        record = retval;

        return true;
    }

    /// <summary>
    /// Serialize record to stream
    /// </summary>
    /// <param name="record">record instance</param>
    /// <param name="writer">Binary writer</param>
    /// <param name="context">Metafile's context</param>
    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        var setWindowExtEx = record as EmfSetWindowExtEx;
        SizeIO.WriteSize(writer, setWindowExtEx.Extent);
    }
}
