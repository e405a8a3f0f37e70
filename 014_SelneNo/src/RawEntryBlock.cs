using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using Newtonsoft.Json;

/// <summary>
/// Represents a block of raw entries data
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RawEntryBlock
{
    /// <summary>
    /// The raw entries data
    /// </summary>
    [JsonProperty]
    private byte[] rawEntriesData = new byte[0];

    /// <summary>
    /// Initializes a new instance of the <see cref="RawEntryBlock" /> class.
    /// </summary>
    [JsonConstructor]
    public RawEntryBlock()
    {
    }

    /// <summary>
    /// Gets the raw data.
    /// </summary>
    /// <returns></returns>
    public byte[] GetRawEntriesData()
    {
        // Returns the held array itself, so changes to it alter what Save writes.
        return this.rawEntriesData;
    }

    /// <summary>
    /// Sets the raw data.
    /// </summary>
    /// <param name="data">The data.</param>
    public void SetRawEntriesData(byte[] data)
    {
        // Null is stored as an empty array, so Save then writes a length of 0.
        if (data != null)
            this.rawEntriesData = data;
        else 
            this.rawEntriesData = new byte[0];
    }

    /// <summary>
    /// Loads the block specified by the reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The loaded block</returns>
    /// <exception cref="ArgumentNullException">reader</exception>
    public static RawEntryBlock Load(StreamContainer reader)
    {
        // The block is a 4-byte big-endian length followed by that many bytes. Save writes the
        // same layout.
        if (reader == null)
        {
            throw new ArgumentNullException( nameof(reader));
        }

        var res = new RawEntryBlock();
        // Read 4 bytes of block length
        var data = new byte[4];
        if (reader.Read(data) != data.Length)
        {
            throw new PsdImageException(ExceptionMessages.UnexpectedEndOfFile);
        }

        var resLength = ByteOrderConverter.ReadInt32BigEndian(data, 0);
        // A negative length is reported as an unexpected end of file.
        if (resLength < 0)
        {
            throw new PsdImageException(ExceptionMessages.UnexpectedEndOfFile);
        }

        data = ReadBlockData(reader, resLength);
        
        res.rawEntriesData = data;

        return res;
    }

    /// <summary>
    /// Reads the block data in portions, so that memory grows only with the data actually present.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="length">The declared data length.</param>
    /// <returns>The data read.</returns>
    private static byte[] ReadBlockData(StreamContainer reader, int length)
    {
        const int PortionSize = 81920;
        using (var stream = new MemoryStream())
        {
            // A length of 0 reads nothing and gives an empty array. For example, 200000 bytes is
            // read as 81920, 81920 and 36160, and a short stream fails at its end rather than
            // allocating the declared size up front.
            var portion = new byte[Math.Min(length, PortionSize)];
            var remaining = length;
            while (remaining > 0)
            {
                var size = Math.Min(remaining, PortionSize);
                if (portion.Length != size)
                {
                    portion = new byte[size];
                }

                // Any short read throws, so the result never holds partial data.
                if (reader.Read(portion) != size)
                {
                    throw new PsdImageException(ExceptionMessages.UnexpectedEndOfFile);
                }

                stream.Write(portion, 0, size);
                remaining -= size;
            }

            return stream.ToArray();
        }
    }

    /// <summary>
    /// Saves the block.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <exception cref="ArgumentNullException">writer</exception>
    public void Save(StreamContainer writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(nameof(writer));
        }

        // Write the Data
        writer.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.rawEntriesData.Length));
        writer.Write(rawEntriesData);
    }
}
