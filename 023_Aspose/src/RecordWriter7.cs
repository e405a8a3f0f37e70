using System.IO;

/// <summary>
/// Writes a record's data.
/// </summary>
sealed internal class RecordWriter7 : RecordWriterBase
{
    /// <summary>
    /// The default constructor.
    /// </summary>
    public RecordWriter7()
    {
    }

    /// <summary>
    /// This function writes the record's values to the file.
    /// </summary>
    /// <param name="re">Output Stream to write to.</param>
    /// <param name="c">Record to write to the file.</param>
    internal override void WriteRecord(Record3 c, BinaryWriter re)
    {
        // The record must be a RecordData, or the cast throws. The field order here sets the
        // layout of the bytes.
        RecordData _n = (RecordData)c;

        re.Write(_n.mgf());
        re.Write(_n.d());
        re.Write(_n.v());
    }
}
