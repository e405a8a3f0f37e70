using System.IO;

/// <summary>
/// Reads a record body as a raw block of bytes.
/// </summary>
internal sealed class ByteBlockReader : RecordReader11
{
    #region Methods

    /// <summary>
    /// Loads the record body from the reader.
    /// </summary>
    /// <param name="record">The record; replaced with the loaded record.</param>
    /// <param name="reader">Binary reader.</param>
    /// <returns>True if the body was loaded.</returns>
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        var resource = new ByteBufferHolder2(record);
        // Takes as many bytes as the holder's flags give; ReadBytes returns fewer at end of stream
        // and does not throw.
        byte[] sourceValue = reader.ReadBytes((int)resource.GetFlags5());

        resource.SetData(sourceValue);
        record = resource;

        return true;
    }

    #endregion
}
