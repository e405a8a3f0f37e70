using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfGlsRecordHandler : EmfRecordHandler2
{
    #region Public Methods and Operators

    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="state">
    /// The state.
    /// </param>
    /// <param name="reader">
    /// The reader.
    /// </param>
    /// <param name="context">
    /// The context.
    /// </param>
    /// <returns>
    /// The bool.
    /// </returns>
    public override bool ReadRecord(ref EmfRecord state, BinaryReader reader, EmfPlusObjectState context) {
        var newState = new EmfGlsRecord(state);

        var cbDataLength = reader.ReadInt32();
        newState.CbData = cbDataLength;
        // Zero or negative sizes leave Data unset while CbData keeps the raw value.
        if (cbDataLength > 0) {
            var bytesToRead = cbDataLength;
            if (reader.BaseStream.CanSeek)
            {
                var remaining = reader.BaseStream.Length - reader.BaseStream.Position;
                // On a seekable stream the read is clamped to the remaining bytes, so a short file
                // yields shorter Data rather than an over-long request.
                if (remaining < bytesToRead)
                {
                    // The clamp is at least zero, in case the position is past the end.
                    bytesToRead = (int)System.Math.Max(0L, remaining);
                }
            }

            newState.Data = reader.ReadBytes(bytesToRead);
        }
        state = newState;

        return true;
    }

    #endregion
}
