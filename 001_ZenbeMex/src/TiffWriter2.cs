/*
 * Writes a file header in three parts: a record header, a main header of fixed 32-bit fields and
 * an extended header of text entries, followed by the title. It records the stream positions where
 * the first two parts begin. Each patch method seeks to headerPosition plus a fixed offset,
 * overwrites one 32-bit value and returns to the current write position. WriteImageInfo must run
 * before any patch, since headerPosition is 0 until then.
 */
using System.Text;

/// <summary>
/// Writes the header records of an e-book file and patches their values afterwards.
/// </summary>
internal sealed class TiffWriter2
{
    /// <summary>
    /// Written as the first field of the main header.
    /// </summary>
    private const uint HeaderIdentifier = 0x4D4F4249u;

    private readonly RecordWriter5 outputWriter;
    private readonly Encoding encoding;
    private long recordStartPosition;
    private long headerPosition;

    internal TiffWriter2(RecordWriter5 writer, Encoding encoding)
    {
        outputWriter = writer;
        this.encoding = encoding;
    }

    internal void WriteImageInfo(int version, int textLength, int recordCount, int firstImageIndex, string title, string author, string subject, string contributor)
    {
        // The order matters: the two header positions must be recorded before WriteTitle patches
        // the title fields.
        WriteRecordHeader(textLength, recordCount);
        WriteMainHeader(encoding.CodePage, recordCount + 1, version, firstImageIndex);
        WriteExtendedHeader(author, subject, contributor);
        WriteTitle(title);
    }

    internal void WriteImageWidth(int value)
    {
        // Offsets here are relative to headerPosition, not to recordStartPosition.
        PatchHeaderValue(176u, value);
    }

    internal void WriteImageLength(int value)
    {
        PatchHeaderValue(180u, value);
    }

    internal void WriteBitsPerSample(int value)
    {
        PatchHeaderValue(184u, value);
    }

    internal void WriteCompression(int value)
    {
        PatchHeaderValue(188u, value);
    }

    internal void WritePhotometric(int value)
    {
        PatchHeaderValue(192u, value);
    }

    internal void WriteStripOffsets(int value)
    {
        PatchHeaderValue(196u, value);
    }

    internal void WriteRowsPerStrip(int value)
    {
        PatchHeaderValue(228u, value);
    }

    internal void WriteStripByteCounts(int value)
    {
        PatchHeaderValue(232u, value);
    }

    internal void WriteResolution(int value)
    {
        PatchHeaderValue(236u, value);
    }

    private void WriteRecordHeader(int textLength, int recordCount)
    {
        // Remembered so the title offset can be measured from the start of the record.
        recordStartPosition = outputWriter.GetStream().Position;
        outputWriter.WriteUInt16(2);
        outputWriter.WriteUInt16(0);
        outputWriter.Write((uint)textLength);
        outputWriter.WriteUInt16(recordCount);
        outputWriter.WriteUInt16(4096);
        outputWriter.WriteUInt16(0);
        outputWriter.WriteUInt16(0);
    }

    private void WriteMainHeader(int codePage, int firstNonBookIndex, int version, int firstImageIndex)
    {
        // Anchor for every PatchHeaderValue offset.
        headerPosition = outputWriter.GetStream().Position;
        outputWriter.Write(HeaderIdentifier);
        outputWriter.Write(264u);
        outputWriter.Write(2u);
        outputWriter.Write((uint)codePage);
        outputWriter.Write(0u);
        outputWriter.Write((uint)version);
        WriteRepeated(uint.MaxValue, 10);
        outputWriter.Write((uint)firstNonBookIndex);
        WriteRepeated(0u, 5);
        outputWriter.Write((uint)version);
        outputWriter.Write((uint)firstImageIndex);
        WriteRepeated(0u, 4);
        outputWriter.Write(80u);
        WriteRepeated(0u, 8);
        WriteRepeated(uint.MaxValue, 2);
        WriteRepeated(0u, 13);
        outputWriter.Write(uint.MaxValue);
        outputWriter.Write(0u);
        WriteRepeated(uint.MaxValue, 2);
        outputWriter.Write(1u);
        outputWriter.Write(uint.MaxValue);
        WriteRepeated(0u, 2);
        WriteRepeated(uint.MaxValue, 3);
        outputWriter.Write(0u);
        outputWriter.Write(uint.MaxValue);
        outputWriter.Write(0u);
    }

    private void WriteRepeated(uint value, int count)
    {
        for (int i = 0; i < count; i++)
        {
            outputWriter.Write(value);
        }
    }

    private void WriteExtendedHeader(string author, string subject, string contributor)
    {
        EntryTableWriter entries = new EntryTableWriter(encoding);
        // Only strings that pass IsValid become entries; WriteTo runs even when none were added.
        if (StringHelper.IsValid(author))
        {
            entries.AddEntry(TextTagKind.Author, author);
        }

        if (StringHelper.IsValid(subject))
        {
            entries.AddEntry(TextTagKind.Subject, subject);
        }

        if (StringHelper.IsValid(contributor))
        {
            entries.AddEntry(TextTagKind.Contributor, contributor);
        }

        entries.WriteTo(outputWriter);
    }

    private void WriteTitle(string title)
    {
        byte[] titleBytes = encoding.GetBytes(title);
        // The title offset is measured from the record start, but it is stored at main-header
        // offsets 68 and 72.
        int titleOffset = (int)(outputWriter.GetStream().Position - recordStartPosition);
        PatchHeaderValue(68u, titleOffset);
        PatchHeaderValue(72u, titleBytes.Length);
        outputWriter.Write(titleBytes);
        outputWriter.WriteUInt16(0);
        // Two zero bytes end the title, and padding is computed from the title bytes plus those
        // two.
        int writtenLength = titleBytes.Length + 2;
        ExportHelpers.PadToBlockSize(outputWriter, writtenLength);
    }

    private void PatchHeaderValue(uint offset, int value)
    {
        // Saves and restores the position so writing continues where it left off after the patch.
        long position = outputWriter.GetStream().Position;
        outputWriter.GetStream().Position = headerPosition + offset;
        outputWriter.Write((uint)value);
        outputWriter.GetStream().Position = position;
    }
}
