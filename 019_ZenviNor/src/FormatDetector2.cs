/// <summary>
/// Reads a box and chooses its record type by its signature.
/// </summary>
internal sealed class FormatDetector2 : Jpeg2000BoxReader
{
    /// <summary>
    /// Tries to create a box instance.
    /// </summary>
    /// <param name="stream">The input stream.</param>
    /// <returns>
    /// The box instance.
    /// </returns>
    protected override LengthPrefixedBlock CreateReader(System.IO.Stream stream)
    {
        // Get box size
        long boxSize = Jpeg2000BoxReader.ReadExtendedLength(stream, ref this.boxLength);
        long startPosition = stream.Position;

        // Rejects a negative size, or one that runs past the end of the stream, before any buffer
        // is allocated.
        if (boxSize < 0 || boxSize > stream.Length - startPosition)
        {
            throw new System.IO.InvalidDataException();
        }

        bool hasSignature = false;

        // Check if the box starts with the known signature
        if (boxSize >= ConstantTable.DefaultKeyBytes.Length)
        {
            byte[] signature = new byte[ConstantTable.DefaultKeyBytes.Length];
            stream.Read(signature, 0, signature.Length);
            if (ByteUtils.BytesEqual(signature, ConstantTable.DefaultKeyBytes))
            {
                hasSignature = true;
            }
        }

        // Rewinds so the signature bytes are kept in the data that is read next.
        stream.Position = startPosition;

        byte[] data = new byte[boxSize];
        int offset = 0;
        while (offset < data.Length)
        {
            int read = stream.Read(data, offset, data.Length - offset);
            if (read <= 0)
            {
                throw new System.IO.EndOfStreamException();
            }
            offset += read;
        }

        // Both record types get the same type code; only the signature chooses between them.
        return hasSignature ? (LengthPrefixedBlock)new DocumentRecord(1970628964, data) : new UuidBox(1970628964, data);
    }
}
