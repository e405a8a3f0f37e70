using System.IO;

/// <summary>
/// Writes data records.
/// </summary>
internal sealed class DataRecordWriter : RecordWriterBase
{
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DataRecordWriter"/> class.
    /// </summary>
    public DataRecordWriter()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Writes a record into the specified binary writer.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="writer">The writer.</param>
    internal override void WriteRecord(Record3 item, BinaryWriter writer)
    {
        DataRecord3 rItem = (DataRecord3)(object)item;

        // The length is written before the string so that a reader knows how much text follows.
        writer.Write(rItem.GetLength());
        BinaryWriteHelpers.WriteUnicodeString(rItem.GetText(), writer);
    }
    #endregion
}
