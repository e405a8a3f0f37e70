using System.IO;

/// <summary>
/// Writes the raw data of a record.
/// </summary>
internal sealed class PayloadWriter : SizedRecordWriter3
{
    #region Methods

    /// <summary>
    /// Saves the record data to the stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">Stream destination.</param>
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        var holder = (ResourceHolder5)record;
        // Writes the bytes with no length prefix, so the reader must get the size elsewhere.
        writer.Write(holder.GetData());
        return true;
    }

    #endregion
}
