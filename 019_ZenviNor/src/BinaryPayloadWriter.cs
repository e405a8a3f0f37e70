internal abstract class BinaryPayloadWriter
{
    internal abstract bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer);

    /// <summary>
    /// Writes the bounds and the revision of the key.
    /// </summary>
    /// <param name="key">The key to write.</param>
    /// <param name="writer">Output writer for the data to write in.</param>
    /// <returns>True if the operation was successful.</returns>
    internal static bool WriteHeader(FileCacheKey key, System.IO.BinaryWriter writer)
    {
        bool result = true;
        // Both values are cast to uint, so each is written as exactly 4 bytes, 8 bytes in all. A
        // negative value is written as its two's-complement bit pattern.
        writer.Write((uint)key.GetBounds());
        writer.Write((uint)key.GetRevision());
        return result;
    }
}
