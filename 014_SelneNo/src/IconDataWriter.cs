using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Defines the <see cref="IconDataWriter" />
/// </summary>
internal abstract class IconDataWriter : DicomImageHandler
{
    /// <summary>
    /// The GetChunks.
    /// </summary>
    /// <param name="border">The border<see cref="Rectangle"/>.</param>
    /// <returns>The <see cref="List{byte[]}"/>.</returns>
    protected abstract List<byte[]> GetChunks(Rectangle border);

    /// <summary>
    /// The WriteImage.
    /// </summary>
    /// <param name="borderOfAllGlyphs">The borderOfAllGlyphs<see cref="Rectangle"/>.</param>
    public override void WriteImage(Rectangle borderOfAllGlyphs)
    {
        List<byte[]> compressedRecords = getDecodedRecords(borderOfAllGlyphs);
        int compressedRecordsSize = getCompressedRecordsSize(compressedRecords);
        writeHeader(compressedRecordsSize);
        writeDirectories(compressedRecords);
        writePayload(compressedRecords);
    }

    /// <summary>
    /// The getDecodedRecords.
    /// </summary>
    /// <param name="border">The border<see cref="Rectangle"/>.</param>
    /// <returns>The <see cref="List{byte[]}"/>.</returns>
    private List<byte[]> getDecodedRecords(Rectangle border)
    {
        List<byte[]> compressedRecords = GetChunks(border);
        for (int i = 0; i < compressedRecords.Count; i++)
        {
            compressedRecords[i] = RegionDecoder.DecodeRegion(compressedRecords[i], border);
        }

        return compressedRecords;
    }

    /// <summary>
    /// The getCompressedRecordsSize.
    /// </summary>
    /// <param name="compressedRecords">The compressedRecords<see cref="List{byte[]}"/>.</param>
    /// <returns>The <see cref="int"/>.</returns>
    private int getCompressedRecordsSize(List<byte[]> compressedRecords)
    {
        byte[] compressedHeader = null;
        int size = 64;

        foreach (var record in compressedRecords)
        {
            compressedHeader = record;
            size += compressedHeader.Length;
        }

        return size;
    }

    /// <summary>
    /// The writeDirectories.
    /// </summary>
    /// <param name="compressedRecords">The compressedRecords<see cref="List{byte[]}"/>.</param>
    private void writeDirectories(List<byte[]> compressedRecords)
    {
        writeDirectory(compressedRecords.Count);
        int offset = 64;
        for (int i = 0; i < 15; i++)
        {
            if (i < compressedRecords.Count)
            {
                writeDirectory(offset);
                offset += compressedRecords[i].Length;
            }
            else
            {
                writeDirectory(0);
            }
        }
    }

    /// <summary>
    /// The writePayload.
    /// </summary>
    /// <param name="compressedRecords">The compressedRecords<see cref="List{byte[]}"/>.</param>
    private void writePayload(List<byte[]> compressedRecords)
    {
        byte[] record = null;
        foreach (var compressedHeader in compressedRecords)
        {
            record = compressedHeader;
            GetBinaryWriter().Write(record, 0, record.Length);
        }
    }
}
