/*
 * Writes a DICOM file in one forward pass with one back-patch. WriteElements emits the header, the
 * group-2 length, the merged and sorted data elements and the pixel-data element header. For
 * compressed output it also writes an offset-table item with one zeroed 32-bit slot per frame.
 * WriteFrame records each frame's start position and streams the frame's tiles through a per-frame
 * compression handler. Finish seeks back to fill the slots, closes the sequence for compressed
 * output and flushes. The calls must come in that order: constructor, WriteElements once,
 * WriteFrame per frame, then Finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using SelneNo.ImageOptions;

/// <summary>
/// Writes DICOM data elements and frames to a stream.
/// </summary>
internal sealed partial class DicomWriter
{
    private readonly Stream stream;
    private readonly BinaryWriter writer;
    private readonly Rectangle bounds;
    private readonly BufferPool2 memoryMgr;
    private readonly DicomOptions dicomOptions;
    private readonly int ifdBlockCount;
    private readonly List<DataElement> additionalIfdEntry;
    /// <summary>
    /// Derived once from the options and passed to every RasterFrame created in WriteFrame.
    /// </summary>
    private readonly TableEntry rasterImageMetadata;
    /// <summary>
    /// Absolute stream positions at which each frame started, in write order; consumed by
    /// EndPositionTagValueOffset.
    /// </summary>
    private readonly List<long> imageOffsetList;
    /// <summary>
    /// Position of the first reserved offset slot, set by WriteMultiFrameOffset and only meaningful
    /// for compressed output.
    /// </summary>
    private long imageOffsetPosition;

    public DicomWriter(Stream stream, Rectangle bounds, BufferPool2 memoryMgr, DicomOptions dicomOptions, int ifdBlockCount, List<DataElement> additionalIfdEntry = null)
    {
        if (stream == null) throw new ArgumentNullException(nameof(stream));
        if (bounds.Width <= 0 || bounds.Height <= 0) throw new ArgumentOutOfRangeException("bounds");
        if (dicomOptions == null) throw new ArgumentNullException(nameof(dicomOptions));

        this.stream = stream;
        this.writer = new BinaryWriter(stream);
        this.bounds = bounds;
        this.memoryMgr = memoryMgr;
        this.dicomOptions = dicomOptions;
        this.ifdBlockCount = ifdBlockCount;
        this.additionalIfdEntry = additionalIfdEntry;
        this.rasterImageMetadata = DicomImageInfoFactory.GetImageInfo(dicomOptions);
        this.imageOffsetList = new List<long>();
    }

    /// <summary>
    /// Writes the specified data elements.
    /// </summary>
    /// <param name="ifdEntries">The data elements.</param>
    public void WriteElements(List<DataElement> ifdEntries)
    {
        // The builder's default elements form the base list that additional and caller entries are
        // merged into.
        var ifdEntries1 = DicomInfoBuilder.Create(this.dicomOptions, this.bounds, this.rasterImageMetadata, this.ifdBlockCount);

        this.WriteHeader();

        // Caller entries in ifdEntries are merged inside this branch, with or without additional
        // entries.
        if ((this.additionalIfdEntry != null && this.additionalIfdEntry.Count > 0) || ifdEntries != null)
        {
            List<DataElement> mergeIfdEntries = new List<DataElement>();
            // A null additional list is replaced by an empty one, so this loop is skipped when
            // only caller entries were given.
            foreach (var ifdEntryBlock in this.additionalIfdEntry ?? new List<DataElement>())
            {
                var matchIfdEntry = false;
                foreach (var ifdEntry in ifdEntries1)
                {
                    // An additional entry is checked only against the defaults: a default with the
                    // same tag key wins, and repeated keys inside the additional list are all
                    // kept.
                    if (ifdEntry.Tag.GetTagKey() == ifdEntryBlock.Tag.GetTagKey())
                    {
                        matchIfdEntry = true;
                        break;
                    }
                }
                if (!matchIfdEntry)
                {
                    mergeIfdEntries.Add(ifdEntryBlock);
                }
            }

            ifdEntries1.AddRange(mergeIfdEntries);

            if (ifdEntries != null)
            {
                foreach (var newEntry in ifdEntries)
                {
                    var entryMatch = false;
                    // The search also covers additional entries appended above, so a caller entry
                    // can replace those too. A caller entry whose TryConvertValue fails is
                    // dropped, and any existing element with that key stays.
                    for (var i = 0; i < ifdEntries1.Count; i++)
                    {
                        if (ifdEntries1[i].Tag.GetTagKey() == newEntry.Tag.GetTagKey())
                        {
                            if (newEntry.TryConvertValue())
                            {
                                ifdEntries1[i] = newEntry;
                            }
                            entryMatch = true;
                            break;
                        }
                    }
                    if (!entryMatch)
                    {
                        if (newEntry.TryConvertValue())
                        {
                            ifdEntries1.Add(newEntry);
                        }
                    }
                }
            }
            // Sorting by tag puts the merged elements in tag order. When the branch is skipped,
            // the defaults keep the builder's order.
            ifdEntries1.Sort((x, y) => x.Tag.CompareTo(y.Tag));
        }

        // The group length goes out before the elements it measures, and it counts only group-2
        // elements of the final list.
        this.WriteNumberOfEntries(ifdEntries1);
        this.WriteEntries(ifdEntries1);

        this.WritePixelDataHeader();

        // Only encapsulated (compressed) output gets the frame offset table item.
        if (this.dicomOptions.Compression.Type != CompressionType.None)
        {
            this.WriteMultiFrameOffset();
        }
    }

    /// <summary>
    /// Writes the frame data.
    /// </summary>
    public void WriteFrame(RasterImage image)
    {
        // The position is taken before any frame bytes are written, so it marks the start of this
        // frame's data.
        this.imageOffsetList.Add(this.stream.Position);
        DicomImageHandler dicomCompression = DicomImageFactory.CreateHandler(this.stream, image, this.dicomOptions);
        var bitmapData = new RasterFrame(this.stream, image, this.rasterImageMetadata, this.memoryMgr, dicomCompression);

        // The tiles covering the bounds are written through the frame object, which holds the
        // stream and the compression handler.
        TileProcessor.Process(this.bounds, bitmapData, image);
    }

    /// <summary>
    /// Completes this instance.
    /// </summary>
    public void Finish()
    {
        if (this.dicomOptions.Compression.Type != CompressionType.None)
        {
            // The offsets are back-filled before the delimiter is appended. The stream position is
            // restored first, so the delimiter lands at the end.
            this.EndPositionTagValueOffset();
            this.WriteTag(DicomTags.SequenceDelimitationItem);
            // Writes the delimiter's 32-bit length as zero.
            this.writer.Write(0);
        }

        this.writer.Flush();
        this.stream.Flush();
    }

    private void WriteNumberOfEntries(IEnumerable<DataElement> ifdEntries)
    {
        // Only elements in group 2 are counted, each with its tag, VR and length field, and its
        // value rounded up to an even size.
        int numberOfEntriesSize = this.GetGroupLength(ifdEntries);
        this.WriteValue(DicomTags.FileMetaInformationGroupLength, (uint)numberOfEntriesSize);
    }

    private void WriteEntries(IEnumerable<DataElement> ifdEntries)
    {
        foreach (var ifdEntry in ifdEntries)
        {
            this.WriteValue(ifdEntry.Tag, ifdEntry.Value);
        }
    }

    private void WritePixelDataHeader()
    {
        DicomTag tag = DicomTags.PixelData;
        // The value is -1 when compressed; written as the 4-byte long form that becomes
        // 0xFFFFFFFF.
        int length = this.CalcuteLength();
        this.WriteTag(tag);
        this.WriteValueRepresentation(tag.ValueRepresentation);
        this.WriteValueLength(tag.ValueRepresentation.ValueLengthHas16Bit, length);
    }

    private void WriteMultiFrameOffset()
    {
        // The item length is four bytes per frame, followed by that many zeroed slots; for
        // example, 3 frames give length 12 and three zero ints.
        this.WriteTag(DicomTags.Item);

        //write offset
        this.writer.Write(this.ifdBlockCount * 4);

        // Keep position
        this.imageOffsetPosition = this.stream.Position;

        // Reserve space
        for (var i = 0; i < this.ifdBlockCount; i++)
        {
            this.writer.Write(0);
        }
    }

    /// <summary>
    /// Writes the frame offsets into the reserved space.
    /// </summary>
    private void EndPositionTagValueOffset()
    {
        // With zero or one recorded frame, the reserved slots keep their zeros.
        if (this.imageOffsetList.Count > 1)
        {
            var currentPosition = this.stream.Position;
            var maxReserveSize = this.imageOffsetList.Count * 4;

            this.stream.Position = this.imageOffsetPosition;
            foreach (var posOffset in this.imageOffsetList)
            {
                // Each offset is counted from the end of the table. For example, with the slots at
                // 1000 and 3 frames, the table ends at 1012, so a frame at 1012 gets 0 and one at
                // 2012 gets 1000.
                this.writer.Write((int)(posOffset - this.imageOffsetPosition - maxReserveSize));
            }

            this.stream.Position = currentPosition;
        }
    }

    private int CalcuteLength()
    {
        if (this.dicomOptions.Compression.Type != CompressionType.None)
        {
            return -1;
        }

        var pixelLength = DicomJpegColorMapper.GetBytesPerPixel(this.dicomOptions.ColorType);
        // The uncompressed length is width × height × frames × bytes per pixel, rounded up to
        // even; for example, 3×3, 1 frame, 1 byte gives 9, which becomes 10.
        return IntegerMath.RoundUpToEven(this.bounds.Width * this.bounds.Height * this.ifdBlockCount * pixelLength);
    }

    private int GetGroupLength(IEnumerable<DataElement> ifdEntries)
    {
        int length = 0;
        foreach (var ifdEntry in ifdEntries)
        {
            if (ifdEntry.Tag.Group != 2)
            {
                continue;
            }

            int valueSize = BinaryValueSizer.GetValueSize(ifdEntry.Value);
            int paddedSize = IntegerMath.RoundUpToEven(valueSize);
            var valueRepresentation = ifdEntry.Tag.ValueRepresentation;
            bool is16BitLength = valueRepresentation == null ? paddedSize <= ushort.MaxValue : valueRepresentation.ValueLengthHas16Bit;
            // Each element counts 4 tag bytes, 2 VR bytes and a 2-byte short or 6-byte long length
            // field, plus the padded value. For example, a 5-byte value with a short-form VR gives
            // 4+2+2+6=14. This must match what WriteValue emits.
            length += 4 + 2 + (is16BitLength ? 2 : 6) + paddedSize;
        }

        return length;
    }

    private void WriteTag(DicomTag tag)
    {
        this.writer.Write(tag.Group);
        this.writer.Write(tag.Element);
    }

    private void WriteValueRepresentation(TagDescriptor valueRepresentation)
    {
        // Only the first two characters of the VR name are written, each as a single byte.
        this.writer.Write((byte)valueRepresentation.Name[0]);
        this.writer.Write((byte)valueRepresentation.Name[1]);
    }

    private void WriteValue(DicomTag frmTag, object value)
    {
        this.WriteTag(frmTag);
        this.WriteValueRepresentation(frmTag.ValueRepresentation);
        this.WriteValue(frmTag.ValueRepresentation, value);
    }

    private void WriteValue(TagDescriptor valueRepresentation, object value)
    {
        var bytes = BinaryValueSizer.ToByteArray(value);
        int valueLength = IntegerMath.RoundUpToEven(bytes.Length);
        // With no VR, the short form is chosen only when the padded length fits in 16 bits.
        bool is16BitLength = valueRepresentation == null ? valueLength <= ushort.MaxValue : valueRepresentation.ValueLengthHas16Bit;
        this.WriteValueLength(is16BitLength, valueLength);
        this.writer.Write(bytes);

        // An odd-length value is padded with one byte, so the written size matches the even length
        // already declared.
        if (bytes.Length < valueLength)
        {
            if (valueRepresentation != null)
            {
                this.WriteStringNullTerminater(valueRepresentation.ValueType);
            }
        }
    }

    /// <summary>
    /// The short form is a 2-byte length. The long form is 2 zero bytes plus a 4-byte length.
    /// BinaryWriter writes both little-endian.
    /// </summary>
    private void WriteValueLength(bool is16Bit, int length)
    {
        if (is16Bit)
        {
            this.writer.Write((ushort)length);
            return;
        }

        this.writer.Write((ushort)0);
        this.writer.Write((uint)length);
    }

    private void WriteStringNullTerminater(Type type)
    {
        // String-typed values are padded with a space, all others with a zero byte.
        var terminater = (type == typeof(string)) ? (byte)' ' : (byte)0;
        this.writer.Write(terminater);
    }
}
