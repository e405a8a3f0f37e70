internal sealed partial class TileWriter {
    private readonly System.IO.Stream stream;

    private readonly System.IO.BinaryWriter writer;

    private readonly ZenviNor.Rectangle bounds;

    private readonly CacheNode cache;

    private readonly DicomExport options;

    private readonly int frameCount;

    private readonly System.Collections.Generic.List<ObjectReference> extraElements;

    private readonly RasterHeaderInfo headerInfo;

    /// <summary>
    /// Start position of each block in the stream, recorded by WriteBlock and turned into offset
    /// table entries by Finish.
    /// </summary>
    private readonly System.Collections.Generic.List<long> framePositions;

    /// <summary>
    /// Position just after the offset table's length field, where the first table entry goes.
    /// </summary>
    private long offsetTablePosition;

    /// <summary>
    /// The stream, the options and a positive size are required. cache, extraElements and
    /// frameCount are not checked, and a null extraElements list is skipped in Write.
    /// </summary>
    public TileWriter(System.IO.Stream stream, ZenviNor.Rectangle bounds, CacheNode cache, DicomExport options, int frameCount, System.Collections.Generic.List<ObjectReference> extraElements = null) {
        if (stream == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923663902));
        }
        if (bounds.Width <= 0 || bounds.Height <= 0) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923663881));
        }
        if (options == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923663876));
        }
        this.stream = stream;
        writer = new System.IO.BinaryWriter(stream);
        this.bounds = bounds;
        this.cache = cache;
        this.options = options;
        this.frameCount = frameCount;
        this.extraElements = extraElements;
        headerInfo = DicomCodecFactory.CreateCodec(options);
        framePositions = new System.Collections.Generic.List<long>();
    }

    /// <summary>
    /// Call order is the constructor, Write once, WriteBlock once per frame, then Finish. Write
    /// lays out the header, the elements and the start of the pixel data that the blocks then fill.
    /// </summary>
    public void Write() {
        System.Collections.Generic.List<ObjectReference> elements = PropertyCollector.Collect(options, bounds, headerInfo, frameCount);
        WriteHeader();
        // An extra element is added only when no collected element has an owner with the same key;
        // extras are not checked against each other.
        if (extraElements != null) {
            if (extraElements.Count > 0) {
                System.Collections.Generic.List<ObjectReference> missing = new System.Collections.Generic.List<ObjectReference>();
                bool found;
                foreach (ObjectReference extra in extraElements) {
                    found = false;
                    foreach (ObjectReference element in elements) {
                        if (element.GetOwner().GetKey() == extra.GetOwner().GetKey()) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        missing.Add(extra);
                    }
                }
                elements.AddRange(missing);
                // Sorting by owner tag happens only when extras were given, so otherwise the
                // collected order is kept.
                elements.Sort((left, right) => left.GetOwner().CompareTo(right.GetOwner()));
            }
        }
        // The group length is computed from the merged list before any element is written, because
        // it comes before them in the output.
        WriteGroupLength(elements);
        WriteElements(elements);
        WritePixelDataHeader();
        if (options.GetCompression().Type != ZenviNor.FileFormats.Dicom.CompressionType.None) {
            WriteOffsetTable();
        }
    }

    public void WriteBlock(RasterCanvas canvas) {
        // The position is taken before the decoder writes, so it marks where this frame's data
        // begins.
        framePositions.Add(stream.Position);
        RasterWriterBase decoder = DicomDecoderFactory.CreateDecoder(stream, canvas, options);
        StreamImageSource source = new StreamImageSource(stream, canvas, headerInfo, cache, decoder);
        TileWriter2.WriteTiles(bounds, source, canvas);
    }

    public void Finish() {
        if (options.GetCompression().Type != ZenviNor.FileFormats.Dicom.CompressionType.None) {
            // The offsets are filled in before the closing tag and its zero four-byte length are
            // appended.
            UpdateOffsetTable();
            WriteTag(EntryTable5.Entry65534To57565);
            writer.Write(0);
        }
        writer.Flush();
        stream.Flush();
    }

    private void WriteGroupLength(System.Collections.Generic.IEnumerable<ObjectReference> elements) {
        int length = GetGroupLength(elements);
        WriteElement(EntryTable5.Entry2To0, (uint)length);
    }

    private void WriteElements(System.Collections.Generic.IEnumerable<ObjectReference> elements) {
        foreach (ObjectReference element in elements) {
            WriteElement(element.GetOwner(), element.GetTarget());
        }
    }

    private void WritePixelDataHeader() {
        HandleKey tag = EntryTable5.Entry32736To16;
        int length = GetPixelDataLength();
        WriteTag(tag);
        WriteValueRepresentation(tag.descriptor);
        WriteLength(tag.descriptor.HasShortLength, length);
    }

    private void WriteOffsetTable() {
        WriteTag(EntryTable5.Entry65534To57344);
        writer.Write(frameCount * 4);
        offsetTablePosition = stream.Position;
        for (int i = 0; i < frameCount; i++) {
            writer.Write(0);
        }
    }

    private void UpdateOffsetTable() {
        // A single block leaves the table as written, and its one zero entry is already that
        // frame's offset. Offsets count from the first byte after the table: with the table at
        // 1000 and three frames (12 bytes), a frame starting at 5012 is stored as 4000.
        if (framePositions.Count > 1) {
            long position = stream.Position;
            int tableSize = framePositions.Count * 4;
            stream.Position = offsetTablePosition;
            foreach (long framePosition in framePositions) {
                writer.Write((int)(framePosition - offsetTablePosition - tableSize));
            }
            // Restores the write position so that Finish keeps appending at the end.
            stream.Position = position;
        }
    }

    /// <summary>
    /// Compressed data gets -1, which a four-byte length field stores as 0xFFFFFFFF. Otherwise
    /// width × height × frames × components is used, for example 3×3×1×3 = 27, passed through
    /// MathHelper.RoundUpToEven.
    /// </summary>
    private int GetPixelDataLength() {
        if (options.GetCompression().Type != ZenviNor.FileFormats.Dicom.CompressionType.None) {
            return -1;
        }
        int components = DicomColorModeConverter.GetComponentCount(options.GetColorType());
        return MathHelper.RoundUpToEven(bounds.Width * bounds.Height * frameCount * components);
    }

    private void WriteElement(HandleKey tag, object value) {
        WriteTag(tag);
        WriteValueRepresentation(tag.descriptor);
        WriteValue(tag.descriptor, value);
    }

    private void WriteTag(HandleKey tag) {
        writer.Write(tag.HighWord);
        writer.Write(tag.LowWord);
    }

    private void WriteValueRepresentation(CodeMapping mapping) {
        // Each character of the two-character code is written as one byte.
        writer.Write((byte)mapping.Code[0]);
        writer.Write((byte)mapping.Code[1]);
    }

    private int GetGroupLength(System.Collections.Generic.IEnumerable<ObjectReference> elements) {
        int length = 0;
        foreach (ObjectReference element in elements) {
            // Only elements whose tag high word is 2 add to the group length.
            if (element.GetOwner().HighWord != 2) {
                continue;
            }
            int size = MathHelper.RoundUpToEven(ValueByteConverter.GetByteSize(element.GetTarget()));
            // A 10-byte value with a short length adds 4 + 2 + 2 + 10 = 18 bytes. With a long
            // length, 6 replaces the 2, matching the two zero bytes and four-byte length that
            // WriteLength writes.
            CodeMapping mapping = element.GetOwner().descriptor;
            // Each element counts its tag, VR and length field as well as its padded value.
            length += 4 + 2 + ((mapping == null ? size <= 65535 : mapping.HasShortLength) ? 2 : 6) + size;
        }
        return length;
    }

    /// <summary>
    /// Without a descriptor, the length form follows the padded size, so up to 65535 bytes use the
    /// two-byte form. The pad byte for an odd-sized value is written only when a descriptor is
    /// present: a space for string types and zero otherwise.
    /// </summary>
    private void WriteValue(CodeMapping mapping, object value) {
        byte[] bytes = ValueByteConverter.GetBytes(value);
        int length = MathHelper.RoundUpToEven(bytes.Length);
        bool shortLength;
        if (mapping == null) {
            shortLength = length <= 65535;
        } else {
            shortLength = mapping.HasShortLength;
        }
        WriteLength(shortLength, length);
        writer.Write(bytes);
        if (bytes.Length < length && mapping != null) {
            WritePadding(mapping.ValueType);
        }
    }

    private void WriteLength(bool shortLength, int length) {
        if (shortLength) {
            writer.Write((ushort)length);
            return;
        }
        writer.Write((ushort)0);
        writer.Write((uint)length);
    }

    private void WritePadding(System.Type valueType) {
        int padding = valueType == typeof(string) ? 32 : 0;
        writer.Write((byte)padding);
    }
}
