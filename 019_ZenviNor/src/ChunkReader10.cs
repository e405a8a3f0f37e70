using ZenviNor;

[StringValue]
internal sealed class ChunkReader10 : IStreamProbe
{

    /// <summary>
    /// Determines whether the specified stream starts with the expected resource signature.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="fileLength">Length of the file.</param>
    /// <returns>
    ///   <c>true</c> if the specified stream starts with the expected signature; otherwise, <c>false</c>
    /// </returns>
    public bool Probe(StreamContainer streamContainer, int fileLength)
    {
        byte[] buffer = new byte[8];
        // A stream shorter than 8 bytes is never accepted.
        if (streamContainer.Read(buffer) == 8)
        {
            // Both fields are read big-endian and must match the two fixed signature words.
            int fileHeader = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
            int magicNumber = BigEndianConverter.ReadInt32BigEndian(buffer, 4);

            return fileHeader == 0x3842494D && 0x696E6678 == magicNumber;
        }

        return false;
    }


    /// <summary>
    /// Load object header.
    /// </summary>
    /// <param name="streamContainer">The source stream.</param>
    /// <param name="fileLength">The length.</param>
    /// <returns>
    /// object header
    /// </returns>
    public JpgFinalizer Open(StreamContainer streamContainer, int fileLength)
    {
        // Skips the 8 signature bytes checked by Probe.
        streamContainer.Seek(8, SeekOrigin.Begin);

        // This value is read only to move the stream forward and is then discarded.
        BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 4), 0);
        return new BoolOption(PsdStreamHelper.ReadExactBytes(streamContainer, 4));
    }

}
