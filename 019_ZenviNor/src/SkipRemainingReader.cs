using System.IO;

/// <summary>
/// Skips the data of a record.
/// </summary>
internal sealed class SkipRemainingReader : FrameReader
{
    #region Methods

    /// <summary>
    /// Loads the record by skipping its data.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">Source stream.</param>
    /// <returns>True if record was loaded successfully.</returns>
    internal override bool TryReadFrame(ref FileCacheKey record, Stream reader)
    {
        // The revision is the full record size here, and 8 is subtracted for the header already
        // read.
        int dataSize = record.GetRevision() - 8;
        // A size under the header length is rejected before the stream is moved.
        if (dataSize < 0)
        {
            return false;
        }

        //Skip remaining bytes
        reader.Position += dataSize;

        return true;
    }
    #endregion
}
