using System;
using System.Collections;
using System.IO;
using s = System;

/// <summary>
/// Represents decoder for WOFF fonts.
/// </summary>
internal sealed class ArchiveWriter
{
    /// <summary>
    /// Decodes font file.
    /// </summary>
    /// <param name="inStream">Input stream.</param>
    /// <param name="outStream">Output stream.</param>
    public void WriteArchive(Stream inStream, Stream outStream)
    {
        var binaryInput = new BinaryStreamReader(inStream);
        BinaryWriter binaryOutput = new BinaryWriter(outStream);

        var header = new ArchiveHeader();
        header.ReadHeader(binaryInput);

        var tableEntries = new FileEntry[header.FileCount];
        for (var i = 0; i < tableEntries.Length; i++)
        {
            var entry = new FileEntry();
            entry.ReadFrom(binaryInput);
            tableEntries[i] = entry;
        }

        Array.Sort(tableEntries, new FileEntryComparer());

        // calculate offsets
        var tableOffset = 12 + header.FileCount * 16 /* table directory start */;
        foreach (var entry in tableEntries)
        {
            tableOffset = AlignOffset(tableOffset);
            entry.OutputOffset = (uint)tableOffset;
            tableOffset += (int)entry.UnpackedSize;
        }

        binaryOutput.Write(BitHelpers.SwapUInt32Bytes(header.Checksum));
        var numTables = header.FileCount;
        binaryOutput.Write(BitHelpers.SwapUInt16Bytes(numTables));
        var entrySelector = (ushort)Log2(numTables);
        var searchRange = (ushort)(16 << entrySelector);
        binaryOutput.Write(BitHelpers.SwapUInt16Bytes(searchRange));
        binaryOutput.Write(BitHelpers.SwapUInt16Bytes(entrySelector));
        binaryOutput.Write(BitHelpers.SwapUInt16Bytes((ushort)(numTables * 16 - searchRange)));

        foreach (var entry in tableEntries)
        {
            binaryOutput.Write(BitHelpers.SwapUInt32Bytes(entry.NameHash));
            binaryOutput.Write(BitHelpers.SwapUInt32Bytes(entry.Checksum));
            binaryOutput.Write(BitHelpers.SwapUInt32Bytes(entry.OutputOffset));
            binaryOutput.Write(BitHelpers.SwapUInt32Bytes(entry.UnpackedSize));
        }

        foreach (var tableEntry in tableEntries)
        {
            int offset = (int)(tableEntry.OutputOffset - binaryOutput.BaseStream.Position);
            if (offset > 0)
            {
                binaryOutput.Write(new byte[offset]);
            }

            binaryOutput.Write(ReadData(binaryInput, tableEntry));
        }

        outStream.Flush();
    }

    /// <summary>
    /// Reads tables data.
    /// </summary>
    /// <param name="binaryInput">Input stream.</param>
    /// <param name="tableEntry">Table entry.</param>
    /// <returns>Returns byte array of loaded data.</returns>
    private static byte[] ReadData(BinaryStreamReader binaryInput, FileEntry tableEntry)
    {
        binaryInput.GetBaseStream().Seek(tableEntry.DataOffset, SeekOrigin.Begin);
        var data = binaryInput.ReadBytes((int)tableEntry.PackedSize);
        if (tableEntry.UnpackedSize > tableEntry.PackedSize)
        {
            // try to uncompress

            var inStream = new EncodingStream(new MemoryStream(data), CompressionMode4.Decompress);
            byte[] arrayOut = new byte[tableEntry.UnpackedSize];
            inStream.Read(arrayOut, 0, arrayOut.Length);
            data = arrayOut;
        }

        return data;
    }

    /// <summary>
    /// Align offsets to 4-byte values.
    /// </summary>
    /// <param name="offset">Entry offset.</param>
    /// <returns></returns>
    private static int AlignOffset(int offset)
    {
        return (offset + 3) & ~3;
    }

    /// <summary>
    /// Calculate log.
    /// </summary>
    /// <param name="value">Number.</param>
    /// <returns></returns>
    private static int Log2(int value)
    {
        var power = 0;
        while (Math.Pow(2, power + 1) <= value)
        {
            power++;
        }

        return power;
    }

    /// <summary>
    /// WOFF font table entry.
    /// </summary>
    private sealed class FileEntry
    {
        /// <summary>
        /// Table tag value.
        /// </summary>
        internal uint NameHash;

        /// <summary>
        /// Table offset.
        /// </summary>
        internal uint DataOffset;

        /// <summary>
        /// Table compressed length.
        /// </summary>
        internal uint PackedSize;

        /// <summary>
        /// Table length.
        /// </summary>
        internal uint UnpackedSize;

        /// <summary>
        /// Table checksum.
        /// </summary>
        internal uint Checksum;

        /// <summary>
        /// Table offset in decoded file.
        /// </summary>
        internal uint OutputOffset;

        /// <summary>
        /// Reads table entry from stream.
        /// </summary>
        /// <param name="binaryInput">Input stream.</param>
        internal void ReadFrom(BinaryStreamReader binaryInput)
        {
            // 4-byte tag (Typically a reversed tag specified in OT Spec 1.6), but it may also be an arbitrary value
            this.NameHash = binaryInput.ReadBigEndianUInt32();
            // Offset from the beginning of the WOFF file to the data for this table. The offset must be to a 4-byte boundary, 
            this.DataOffset = binaryInput.ReadBigEndianUInt32();
            // Length of the compressed data, excluding padding. 
            this.PackedSize = binaryInput.ReadBigEndianUInt32();
            // Length of the uncompressed table in the original font
            this.UnpackedSize = binaryInput.ReadBigEndianUInt32();
            // Checksum of the uncompressed table data.
            this.Checksum = binaryInput.ReadBigEndianUInt32();
        }
    }

    /// <summary>
    /// WOFF table entries comparer.
    /// </summary>
    private sealed class FileEntryComparer : IComparer
    {
        public int Compare(object a, object b)
        {
            var x = a as FileEntry;
            var y = b as FileEntry;

            return x.NameHash.CompareTo(y.NameHash);
        }
    }

    /// <summary>
    /// Represents WOFF font structure.
    /// </summary>
    private sealed class ArchiveHeader
    {
        /// <summary>
        /// Font type
        /// </summary>
        internal uint Magic;

        /// <summary>
        /// The "sfnt version" of the input font.
        /// </summary>
        internal uint Checksum;

        /// <summary>
        /// Total size of the WOFF file.
        /// </summary>
        internal uint Flags;

        /// <summary>
        /// Number of entries in directory of font tables.
        /// </summary>
        internal ushort FileCount;

        /// <summary>
        /// Diff. between the sum of the table lengths rounded to multiples of 4 bytes 
        /// </summary>
        internal uint SizeDelta;

        /// <summary>
        /// Number of metadata block.
        /// </summary>
        internal ushort ChunkCount;

        /// <summary>
        /// Number of private data block.
        /// </summary>
        internal ushort ChunkSize;

        /// <summary>
        /// Offset to metadata block, from beginning of WOFF file.
        /// </summary>
        internal uint DictOffset;

        /// <summary>
        /// Length of compressed metadata block.
        /// </summary>
        internal uint DictSize;

        /// <summary>
        /// Uncompressed size of metadata block, in bytes.
        /// </summary>
        internal uint ReservedA;

        /// <summary>
        /// Offset to private data block, from beginning of WOFF file.
        /// </summary>
        internal uint ReservedB;

        /// <summary>
        /// Length of private data block, in bytes.
        /// </summary>
        internal uint ReservedC;

        /// <summary>
        /// Ronds font data from stream.
        /// </summary>
        /// <param name="input">Input stram.</param>
        internal void ReadHeader(BinaryStreamReader input)
        {
            this.Magic = input.ReadBigEndianUInt32();
            if (this.Magic != 0x774F4646)
            {
                //wrong WOFF version
                throw new s::NotSupportedException("Wrong WOFF font version");
            }

            this.Checksum = input.ReadBigEndianUInt32();
            this.Flags = input.ReadBigEndianUInt32();
            this.FileCount = input.ReadBigEndianUInt16();
            input.ReadBigEndianUInt16(); //reserved
            this.SizeDelta = input.ReadBigEndianUInt32();
            this.ChunkCount = input.ReadBigEndianUInt16();
            this.ChunkSize = input.ReadBigEndianUInt16();
            this.DictOffset = input.ReadBigEndianUInt32();
            this.DictSize = input.ReadBigEndianUInt32();
            this.ReservedA = input.ReadBigEndianUInt32();
            this.ReservedB = input.ReadBigEndianUInt32();
            this.ReservedC = input.ReadBigEndianUInt32();
        }
    }
}
