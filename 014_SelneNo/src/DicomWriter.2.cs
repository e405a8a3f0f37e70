/*
 * Writes a DICOM file to a stream in three stages that must run in order: WriteElements, then
 * WriteFrame once per frame, then Finish. WriteElements writes the preamble and prefix, the file
 * meta group length, the merged data elements and the pixel data header. For compressed output it
 * also reserves a basic offset table. Each WriteFrame records where its frame starts and streams
 * the image region through the frame writers. Finish fills the reserved table from those
 * positions, closes the pixel sequence and flushes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DicomWriter
{
    private readonly System.IO.Stream stream;
    private readonly System.IO.BinaryWriter writer;
    private readonly SelneNo.Rectangle bounds;
    private readonly MemoryTracker memoryTracker;
    private readonly SelneNo.ImageOptions.DicomOptions options;
    private readonly int frameCount;
    private readonly System.Collections.Generic.List<ParameterBinding> additionalElements;
    private readonly ImageDescriptor imageDescriptor;
    private readonly System.Collections.Generic.List<long> frameOffsets;
    private long offsetTableStart;
    /// <summary>
    /// memoryTracker and additionalElements may be null. frameCount is not checked, yet it sizes
    /// both the pixel data length and the offset table.
    /// </summary>
    public DicomWriter(System.IO.Stream stream, SelneNo.Rectangle bounds, MemoryTracker memoryTracker, SelneNo.ImageOptions.DicomOptions options, int frameCount, System.Collections.Generic.List<ParameterBinding> additionalElements = null)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523034037));
        }
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1523034046));
        }
        if (options == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523034019));
        }
        this.stream = stream;
        writer = new System.IO.BinaryWriter(stream);
        this.bounds = bounds;
        this.memoryTracker = memoryTracker;
        this.options = options;
        this.frameCount = frameCount;
        this.additionalElements = additionalElements;
        imageDescriptor = DicomFormatFactory.Create(options);
        frameOffsets = new System.Collections.Generic.List<long>();
    }
    public void WriteElements(System.Collections.Generic.List<ParameterBinding> elements)
    {
        // Entries built from the options come first and win over additionalElements that have the
        // same key.
        System.Collections.Generic.List<ParameterBinding> entries = DicomEntryBuilder.Create(options, bounds, imageDescriptor, frameCount);
        WritePreamble();
        // With nothing to merge, the builder's order is written as is, since sorting happens only
        // inside this branch.
        if ((additionalElements != null && additionalElements.Count > 0) || elements != null)
        {
            System.Collections.Generic.List<ParameterBinding> missing = new System.Collections.Generic.List<ParameterBinding>();
            // The null-coalescing empty list lets this loop run when only caller elements were
            // given.
            foreach (ParameterBinding additional in additionalElements ?? new System.Collections.Generic.List<ParameterBinding>())
            {
                bool found = false;
                foreach (ParameterBinding entry in entries)
                {
                    if (entry.Descriptor.ToKey() == additional.Descriptor.ToKey())
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    missing.Add(additional);
                }
            }
            entries.AddRange(missing);
            // Caller elements are merged whenever elements is supplied.
            if (elements != null)
            {
                foreach (ParameterBinding element in elements)
                {
                    bool replaced = false;
                    int index;
                    for (index = 0; index < entries.Count; index++)
                    {
                        if (entries[index].Descriptor.ToKey() == element.Descriptor.ToKey())
                        {
                            // A matching caller element replaces the entry only if its value
                            // converts. On failure the existing entry stays, and the element is
                            // not appended either.
                            if (element.TryConvertValue())
                            {
                                entries[index] = element;
                            }
                            replaced = true;
                            break;
                        }
                    }
                    // Unmatched caller elements are appended only when their value converts. A
                    // later caller element with the same key replaces an earlier one.
                    if (!replaced && element.TryConvertValue())
                    {
                        entries.Add(element);
                    }
                }
            }
            // Sorting by descriptor fixes the order in which WriteDataElements emits the entries.
            entries.Sort((left, right) => left.Descriptor.CompareTo(right.Descriptor));
        }
        // The group length is written before the data elements, so it is computed from the final
        // merged list.
        WriteGroupLength(entries);
        WriteDataElements(entries);
        WritePixelDataHeader();
        if (options.Compression.Type != SelneNo.FileFormats.Dicom.CompressionType.None)
        {
            // The offset table follows the pixel data header directly, and Finish patches it
            // later.
            WriteOffsetTable();
        }
    }
    public void WriteFrame(SelneNo.RasterImage image)
    {
        // The position is taken before any frame bytes are written, so each recorded offset points
        // at the start of its frame.
        frameOffsets.Add(stream.Position);
        DicomWriterBase frameWriter = DicomWriterFactory.CreateWriter(stream, image, options);
        RasterFrameWriter pixelWriter = new RasterFrameWriter(stream, image, imageDescriptor, memoryTracker, frameWriter);
        RectangleTiler.ProcessRegion(bounds, pixelWriter, image);
    }
    public void Finish()
    {
        if (options.Compression.Type != SelneNo.FileFormats.Dicom.CompressionType.None)
        {
            // Patching must come before the delimiter, because UpdateOffsetTable restores the end
            // position where the delimiter is then written.
            UpdateOffsetTable();
            WriteTag(Registry2.SequenceDelimiter);
            // The delimiter's zero length is written as a 4-byte int.
            writer.Write(0);
        }
        writer.Flush();
        stream.Flush();
    }
    private void WritePreamble()
    {
        // Write Preamble(128 byte).
        byte[] preamble = new byte[128];
        writer.Write(preamble, 0, preamble.Length);

        // Write DICM.
        byte[] prefix = new byte[] { 0x44, 0x49, 0x43, 0x4D };
        writer.Write(prefix, 0, prefix.Length);
    }
    private void WriteGroupLength(System.Collections.Generic.IEnumerable<ParameterBinding> entries)
    {
        // Calculate group Length(Except for tag = fileMetaInformationGroupLength).
        int groupLength = CalculateGroupLength(entries);
        WriteElement(Registry2.FileMetaGroupLength, (uint)groupLength);
    }
    private void WriteDataElements(System.Collections.Generic.IEnumerable<ParameterBinding> entries)
    {
        foreach (ParameterBinding entry in entries)
        {
            WriteElement(entry.Descriptor, entry.Value);
        }
    }
    private void WritePixelDataHeader()
    {
        IndexedEntry pixelData = Registry2.Entry32736x16;
        int length = GetPixelDataLength();
        WriteTag(pixelData);
        WriteValueRepresentation(pixelData.Kind);
        // For compressed output GetPixelDataLength returns -1, which the long form writes as
        // 0xFFFFFFFF and the short form as 0xFFFF.
        WriteLength(pixelData.Kind.IsEnabled, length);
    }
    private void WriteOffsetTable()
    {
        WriteTag(Registry2.OffsetTableItem);
        // The item length is 4 bytes per frame: 3 frames give 12, followed by twelve zero bytes as
        // placeholders.
        writer.Write(frameCount * 4);
        offsetTableStart = stream.Position;

        for (int index = 0; index < frameCount; index++)
        {
            writer.Write(0);
        }
    }
    private void UpdateOffsetTable()
    {
        // With one recorded frame or none, the placeholder zeros are kept.
        if (frameOffsets.Count > 1)
        {
            long currentPosition = stream.Position;
            // With the table at 1000 and 3 frames, tableLength is 12, so frames starting at 1012
            // and 2012 get offsets 0 and 1000.
            int tableLength = frameOffsets.Count * 4;
            // The stream must be seekable, since the table is rewritten in place and the position
            // is restored afterwards.
            stream.Position = offsetTableStart;
            foreach (long frameOffset in frameOffsets)
            {
                // This offset starts at the beginning of the item following the Basic Offset Table (never at the beginning of the Table).
                writer.Write((int)(frameOffset - offsetTableStart - tableLength));
            }
            stream.Position = currentPosition;
        }
    }
    private int GetPixelDataLength()
    {
        if (options.Compression.Type != SelneNo.FileFormats.Dicom.CompressionType.None)
        {
            return -1;
        }

        int bytesPerPixel = DicomColorTypeHelper.GetBytesPerPixel(options.ColorType);
        // The uncompressed length is width × height × frames × bytes per pixel, rounded up to
        // even: 3 × 3 × 1 × 1 = 9 becomes 10.
        return EvenRounder.RoundUpToEven(bounds.Width * bounds.Height * frameCount * bytesPerPixel);
    }
    private void WriteElement(IndexedEntry entry, object value)
    {
        WriteTag(entry);
        WriteValueRepresentation(entry.Kind);
        WriteValue(entry.Kind, value);
    }
    private void WriteTag(IndexedEntry entry)
    {
        writer.Write(entry.Major);
        writer.Write(entry.Minor);
    }

    private void WriteValueRepresentation(TagDescriptor descriptor)
    {
        writer.Write((byte)descriptor.Tag[0]);
        writer.Write((byte)descriptor.Tag[1]);
    }
    private int CalculateGroupLength(System.Collections.Generic.IEnumerable<ParameterBinding> entries)
    {
        int total = 0;
        foreach (ParameterBinding entry in entries)
        {
            // Only group 2 entries are summed: tag, VR, length field and value rounded up to an
            // even byte count.
            if (entry.Descriptor.Major == 2)
            {
                int byteCount = ValueByteConverter.GetByteCount(entry.Value);
                int paddedLength = EvenRounder.RoundUpToEven(byteCount);
                TagDescriptor kind = entry.Descriptor.Kind;
                // This short-or-long choice must match the one WriteValue makes, or the group
                // length will not equal the bytes written.
                bool isShort = (kind == null && paddedLength <= ushort.MaxValue) || (kind != null && kind.IsEnabled);
                // A short-form entry with a 5-byte value adds 6 + 2 + 6 = 14. A long-form entry
                // with 10 bytes adds 6 + 6 + 10 = 22.
                total += 6 + (isShort ? 2 : 6) + paddedLength;
            }
        }

        return total;
    }
    private void WriteValue(TagDescriptor descriptor, object value)
    {
        byte[] bytes = ValueByteConverter.ToBytes(value);
        int paddedLength = EvenRounder.RoundUpToEven(bytes.Length);
        // The short form applies when the descriptor enables it. With no descriptor, it applies
        // when the padded length fits in 16 bits.
        WriteLength((descriptor == null && paddedLength <= ushort.MaxValue) || (descriptor != null && descriptor.IsEnabled), paddedLength);
        writer.Write(bytes);

        // Padding (reserved byte)
        if (bytes.Length < paddedLength && descriptor != null)
        {
            // Odd-length values get one pad byte, a space for string types and zero otherwise.
            // "ABC" is written as 3 bytes plus a space, with length 4.
            WritePadding(descriptor.ValueType);
        }
    }
    private void WriteLength(bool isShort, int length)
    {
        if (isShort)
        {
            // BinaryWriter writes little-endian, so length 10 in short form becomes the bytes 0A
            // 00.
            writer.Write((ushort)length);
        }
        else
        {
            // The long form writes 2 reserved zero bytes, then the 4-byte length.
            writer.Write((ushort)0);
            writer.Write((uint)length);
        }
    }
    private void WritePadding(System.Type valueType)
    {
        int padding = valueType == typeof(string) ? 0x20 : 0x00;
        writer.Write((byte)padding);
    }
}
