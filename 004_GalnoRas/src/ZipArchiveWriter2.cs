/*
 * Writes the end of a ZIP archive: central directory headers for included items, an optional ZIP64
 * end record with its locator, and the classic end-of-central-directory record. Offsets come from
 * the stream position after the central directory is written. ZIP64 is chosen when forced or when
 * the entry count, size or offset overflow the classic fields, and it throws when ZIP64 is
 * disabled. For split archives, where the ZipStream reports write parts, the disk-number fields
 * are patched with ZipStream.ComputeSegment results before writing. Returns whether ZIP64 records
 * were written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class ZipArchiveWriter2
{
    public static bool WriteArchive(Stream stream, ICollection<ChangeScope> items, uint startDisk, SourceDescriptor2 zip64, string comment, SourceAccessor encodingSource)
    {
        // SetWritingArchive(true) here and SetWritingArchive(false) at the end bracket all the
        // trailing writes on a ZipStream.
        ZipStream zipStream = stream as ZipStream;
        if (zipStream != null)
        {
            zipStream.SetWritingArchive(true);
        }

        byte[] buffer = null;
        long position = 0;
        using (var centralDirectory = new MemoryStream())
        {
            // Only included items get a header, and Count applies the same IsIncluded test, so the
            // entry count matches the headers written.
            foreach (var item in items)
            {
                if (item.IsIncluded())
                {
                    item.WriteCentralDirectoryFileHeader(centralDirectory);
                }
            }

            buffer = centralDirectory.ToArray();
            stream.Write(buffer, 0, buffer.Length);
            position = buffer.Length;
        }

        // The stream position after writing the central directory is where the end records begin.
        // For example, 150 bytes written ending at 1150 give a start of 1000 and a size of 150.
        var s = stream as IPositionedStream;
        var endOfCentralDirectoryLocator = s != null ? s.GetPosition() : stream.Position;
        var startOfCentralDirectory = endOfCentralDirectoryLocator - position;

        // This stays 0 for a plain stream, which turns off the disk-number patching below.
        var startDiskInt = (uint)(zipStream != null ? zipStream.GetNumberWriteParts() : 0);

        var sizeOfCentralDirectory = endOfCentralDirectoryLocator - startOfCentralDirectory;
        var numberOfItems = Count(items);

        // The entry limit is tested with >= 65535, the value the classic record reserves as a
        // marker, while size and offset use a strict > against UInt32.MaxValue.
        var isZip64 = zip64 == SourceDescriptor2.Always ||
                   numberOfItems >= UInt16.MaxValue ||
                   sizeOfCentralDirectory > UInt32.MaxValue ||
                   startOfCentralDirectory > UInt32.MaxValue;

        byte[] endOfCentralDirectoryBlock = null;
        if (isZip64)
        {
            if (zip64 == SourceDescriptor2.Disabled)
            {
                // The message depends only on whether the direct caller's declaring type is
                // DocumentSource.
                var frame = new System.Diagnostics.StackFrame(1);
                if (frame.GetMethod().DeclaringType == typeof(DocumentSource))
                {
                    throw new ZipException("The archive requires a ZIP64 Central Directory. Consider setting the ZipFile.UseZip64WhenSaving property.");
                }
                throw new ZipException("The archive requires a ZIP64 Central Directory. Consider setting the ZipOutputStream.EnableZip64 property.");
            }

            var endOfCentralDirectoryZip64 = EndOfCentralDirectoryZip64Block(startOfCentralDirectory, endOfCentralDirectoryLocator, numberOfItems, startDisk);

            endOfCentralDirectoryBlock = EndOfCentralDirectoryBlock(startOfCentralDirectory, endOfCentralDirectoryLocator, zip64, numberOfItems, comment, encodingSource);
            if (startDiskInt > 0)
            {
                // The segment number is computed from the combined length of both records still to
                // be written, then copied into four uint fields of the ZIP64 block.
                var splitSignature = zipStream.ComputeSegment(endOfCentralDirectoryZip64.Length + endOfCentralDirectoryBlock.Length);
                // Offset 16 skips the 4-byte signature, the 8-byte size and the two 2-byte version
                // fields, so this is the disk number and offset 20 is the central directory's
                // start disk.
                int offset = 16;
                Array.Copy(BitConverter.GetBytes(splitSignature), 0, endOfCentralDirectoryZip64, offset, 4); // Number of this disk
                offset += 4;
                Array.Copy(BitConverter.GetBytes(splitSignature), 0, endOfCentralDirectoryZip64, offset, 4); // Number of the disk with the start of the central directory

                // The ZIP64 record is 56 bytes, so the locator starts at 56 and its disk field
                // sits at 60. Skipping that field's 4 bytes and the 8-byte offset reaches the
                // total-disks field at 72.
                offset = 16 + 44;
                Array.Copy(BitConverter.GetBytes(splitSignature), 0, endOfCentralDirectoryZip64, offset, 4); // Number of the disk with the start of the zip64 end record
                offset += 8;
                offset += 4;
                Array.Copy(BitConverter.GetBytes(splitSignature), 0, endOfCentralDirectoryZip64, offset, 4); // Total number of disks
            }

            stream.Write(endOfCentralDirectoryZip64, 0, endOfCentralDirectoryZip64.Length);
        }
        else
        {
            endOfCentralDirectoryBlock = EndOfCentralDirectoryBlock(startOfCentralDirectory, endOfCentralDirectoryLocator, zip64, numberOfItems, comment, encodingSource);
        }

        if (startDiskInt > 0)
        {
            // Here the segment is computed from the classic record's length alone and cut to 16
            // bits, because its disk fields at offsets 4 and 6 are two bytes each.
            var splitSignature2 = (ushort)zipStream.ComputeSegment(endOfCentralDirectoryBlock.Length);
            int offset = 4;
            Array.Copy(BitConverter.GetBytes((ushort)splitSignature2), 0, endOfCentralDirectoryBlock, offset, 2); // Number of this disk
            offset += 2;
            Array.Copy(BitConverter.GetBytes((ushort)splitSignature2), 0, endOfCentralDirectoryBlock, offset, 2); // Number of the disk with the start of the central directory
        }

        stream.Write(endOfCentralDirectoryBlock, 0, endOfCentralDirectoryBlock.Length);


        if (zipStream != null)
        {
            zipStream.SetWritingArchive(false);
        }

        return isZip64;
    }

    /// <summary>
    /// The Never mode always uses the default encoding, and the Always mode always uses the source
    /// encoding. Otherwise the text is round-tripped through the default encoding and kept on it
    /// only if it comes back equal, so null text or text like "abc" that survives keeps the default
    /// encoding.
    /// </summary>
    private static Encoding GetEncoding(SourceAccessor source, string text)
    {
        switch (source.GetSourceHandle())
        {
            case EntryEncodingMode.Never:
                return source.GetDefaultEncoding();
            case EntryEncodingMode.Always:
                return source.GetSourceEncoding();
        }

        var defaultEncoding = source.GetDefaultEncoding();
        if (text == null)
        {
            return defaultEncoding;
        }

        var bytes = defaultEncoding.GetBytes(text);
        var resultString = defaultEncoding.GetString(bytes, 0, bytes.Length);
        return resultString.Equals(text) ? defaultEncoding : source.GetSourceEncoding();
    }

    /// <summary>
    /// Builds the 22-byte classic record plus the comment bytes. The layout is the signature, two
    /// zero disk numbers, entries on this disk and in total, size and offset of the central
    /// directory, and comment length. Overflowing fields are filled with 0xFF so readers look for
    /// the ZIP64 record.
    /// </summary>
    private static byte[] EndOfCentralDirectoryBlock(long startOfCentralDirectory, long startOfEndOfCentralDirectory, SourceDescriptor2 zip64, int numberOfItems, string comment, SourceAccessor encodingSource)
    {
        #region Process Comments

        var encoding = GetEncoding(encodingSource, comment);
        short commentSize = 0;
        byte[] commentBytes = null;
        if (comment != null && comment.Length > 0)
        {
            commentBytes = encoding.GetBytes(comment);
            commentSize = (short)commentBytes.Length;
        }

        #endregion

        var bytes = new byte[22 + commentSize];

        #region dump data
        int offset = 0;
        Array.Copy(BitConverter.GetBytes(0x06054b50), 0, bytes, offset, 4); // Signature
        offset += 4;

        bytes[offset++] = 0;
        bytes[offset++] = 0;
        bytes[offset++] = 0;
        bytes[offset++] = 0;

        if (numberOfItems >= 0xFFFF || zip64 == SourceDescriptor2.Always)
        {
            for (int i = 0; i < 4; i++)
            {
                bytes[offset++] = 0xFF;
            }
        }
        else
        {
            // The count is written low byte first, so 300 items give 0x2C, 0x01 for each of the
            // two count fields.
            bytes[offset++] = (byte)numberOfItems;
            bytes[offset++] = (byte)((numberOfItems & 0xFF00) >> 8);
            bytes[offset++] = (byte)numberOfItems;
            bytes[offset++] = (byte)((numberOfItems & 0xFF00) >> 8);
        }

        var sizeOfCentralDirectoryUInt32 = startOfEndOfCentralDirectory - startOfCentralDirectory;
        // The size is the distance from the central directory start to the end-record position
        // passed in, the same value WriteArchive computed.
        if (sizeOfCentralDirectoryUInt32 >= 0xFFFFFFFF || startOfCentralDirectory >= 0xFFFFFFFF)
        {
            for (int i = 0; i < 8; i++)
            {
                bytes[offset++] = 0xFF;
            }
        }
        else
        {
            bytes[offset++] = (byte)sizeOfCentralDirectoryUInt32;
            bytes[offset++] = (byte)((sizeOfCentralDirectoryUInt32 & 0xFF00) >> 8);
            bytes[offset++] = (byte)((sizeOfCentralDirectoryUInt32 & 0xFF0000) >> 16);
            bytes[offset++] = (byte)((sizeOfCentralDirectoryUInt32 & 0xFF000000) >> 24);
            bytes[offset++] = (byte)startOfCentralDirectory;
            bytes[offset++] = (byte)((startOfCentralDirectory & 0xFF00) >> 8);
            bytes[offset++] = (byte)((startOfCentralDirectory & 0xFF0000) >> 16);
            bytes[offset++] = (byte)((startOfCentralDirectory & 0xFF000000) >> 24);
        }

        if (comment == null || comment.Length == 0)
        {
            bytes[offset++] = 0;
            bytes[offset++] = 0;
        }
        else
        {
            // At this point offset is 20 and the array is 22 + commentSize long, so this check
            // keeps the length field and comment within the array.
            if (commentSize + offset + 2 > bytes.Length)
            {
                commentSize = (short)(bytes.Length - offset - 2);
            }

            bytes[offset++] = (byte)(commentSize);
            bytes[offset++] = (byte)((commentSize & 0xFF00) >> 8);

            if (commentSize != 0)
            {
                int i = 0;
                for (; i < commentSize && offset + i < bytes.Length; ++i)
                {
                    bytes[offset + i] = commentBytes[i];
                }

                offset += i;
            }
        }
        #endregion

        return bytes;
    }

    /// <summary>
    /// Builds a 76-byte block: the 56-byte ZIP64 end record followed by the 20-byte ZIP64 locator.
    /// The disk fields are left zero for WriteArchive to patch on split archives.
    /// </summary>
    private static byte[] EndOfCentralDirectoryZip64Block(long startOfCentralDirectory, long startOfEndOfCentralDirectory, int numberOfItems, uint startDisk)
    {
        var bytes = new byte[76];

        #region dump data

        int offset = 0;
        Array.Copy(BitConverter.GetBytes(0x06064b50), 0, bytes, offset, 4); // Signature
        offset += 4;
        // The record length excludes the first 12 bytes (signature and this field), so 56 - 12 =
        // 44.
        Array.Copy(BitConverter.GetBytes((long)44), 0, bytes, offset, 8); // Length = EOFCentralDirectory64.Length - 12
        offset += 8;

        // Version 45, meaning 4.5, is the ZIP format version that introduced ZIP64, used both for
        // "made by" and for "needed to extract".
        bytes[offset++] = 45;
        bytes[offset++] = 0;

        bytes[offset++] = 45;
        bytes[offset++] = 0;

        for (int i = 0; i < 8; i++) // NumberOfThisDisk, NumberOfDiskWithStartOfCentralDirectory
        {
            bytes[offset++] = 0;
        }

        var count = (long)numberOfItems;

        Array.Copy(BitConverter.GetBytes(count), 0, bytes, offset, 8); // totalNumberOfEntriesInTheCentralDirectoryOnThisDisk
        offset += 8;
        Array.Copy(BitConverter.GetBytes(count), 0, bytes, offset, 8); // totalNumberOfEntriesInTheCentralDirectory
        offset += 8;

        Array.Copy(BitConverter.GetBytes(startOfEndOfCentralDirectory - startOfCentralDirectory), 0, bytes, offset, 8); // sizeOfCentralDirectory
        offset += 8;

        Array.Copy(BitConverter.GetBytes(startOfCentralDirectory), 0, bytes, offset, 8); //start position
        offset += 8;

        Array.Copy(BitConverter.GetBytes(0x07064B50), 0, bytes, offset, 4); // Signature
        offset += 4;

        // The startDisk values 0 and 1 both give 0 here, and larger values give startDisk - 1.
        Array.Copy(BitConverter.GetBytes(startDisk == 0 ? 0 : startDisk - 1), 0, bytes, offset, 4); // Number of the disk with the start of the zip64 end record
        offset += 4;

        // The ZIP64 record is written at the position where the central directory ended, so that
        // position is also the record's own offset.
        Array.Copy(BitConverter.GetBytes(startOfEndOfCentralDirectory), 0, bytes, offset, 8); // Offset of the zip64 end
        offset += 8;

        Array.Copy(BitConverter.GetBytes(startDisk), 0, bytes, offset, 4); // total number of disks
        offset += 4;

        #endregion

        return bytes;
    }

    /// <summary>
    /// Counts the same included items that receive central directory headers, which keeps the
    /// end-record counts equal to the headers written.
    /// </summary>
    private static int Count(ICollection<ChangeScope> items)
    {
        int n = 0;
        foreach (var item in items)
        {
            if (item.IsIncluded())
            {
                n++;
            }
        }
        return n;
    }

}
