using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Reads and writes the anti-alias mode record.
/// </summary>
internal sealed class EmfPlusAntiAliasModeHandler : EmfPlusRecordSerializer
{
    public EmfPlusAntiAliasModeHandler()
    {
    }
    #region Overrides

    /// <summary>
    /// Reads from stream.
    /// </summary>
    /// <param name="record">The record, replaced by the anti-alias mode record.</param>
    /// <param name="reader">The binary reader.</param>
    /// <param name="state">The object state.</param>
    /// <returns><c>True</c> if successful read.</returns>
    public override bool ReadRecord(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        var antiAliasMode = new EmfPlusSetAntiAliasMode(record);
        record = antiAliasMode;
        return true;
    }

    /// <summary>
    /// Writes to stream.
    /// </summary>
    /// <param name="record">Source record to write.</param>
    /// <param name="writer">The binary writer.</param>
    /// <param name="context">The write context.</param>
    public override void InitializeWrite(EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
    }
    #endregion
}
