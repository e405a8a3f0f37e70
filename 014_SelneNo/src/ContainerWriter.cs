/// <summary>
/// Serializes the font's tables into one container stream. WriteContainer builds a header; for each
/// table CreateReader appends the decompressed bytes to a data buffer and WriteEntry records its
/// directory entry. The whole data buffer is then compressed in one piece, and header, directory,
/// data and zero padding go to czhe. Two tags are held back and written last through
/// WriteFlagChunks, only when both are present, and totalLength sums every table's uncompressed
/// length for the header.
/// </summary>
internal class ContainerWriter : PathEncoderBase {
    public ContainerWriter(TrueTypeFont font, System.IO.Stream stream, DocumentBase.EncodingOptions options) : base(font, stream, options) {
    }
    public virtual void WriteContainer() {
        ValueHolder header = new ValueHolder();
        header.acul(2001684018u);
        byte[] data;
        // tableCount starts as the number of tags and is later raised for extra resources or
        // lowered for a lone held-back tag, so the header count matches the entries written.
        int tableCount = Context.GetTableDirectory().cgyh.Keys.Count;
        uint totalLength;
        int padding;
        PackedHeader signatureSource = Context.GetTableDirectory().cgyq();
        // Without a stored signature source one is built from the table count; an empty directory
        // with no source is an error.
        if (signatureSource == null) {
            if (tableCount == 0) {
                throw new CssException(StringTable.GetString(1522892401));
            }
            signatureSource = FontUtilities.CreateRangeInfo(tableCount, 65536u);
        }
        header.acun(signatureSource.GetSignature());
        ResetHeader(header);
        byte[] directory;
        bool hasFirstFlag = false;
        bool hasSecondFlag = false;
        totalLength = 0u;
        using (System.IO.MemoryStream directoryStream = new System.IO.MemoryStream()) {
            using (ByteSink sink = new ByteSink(directoryStream, false)) {
                using (System.IO.MemoryStream dataStream = new System.IO.MemoryStream()) {
                    PathEncoderBase.ChunkHeader chunk;
                    foreach (string tag in Context.GetTableDirectory().cgyh.Keys) {
                        // The two held-back tags are only noted here so they can be written after
                        // every other table.
                        if (tag == StringTable.GetString(1523050944)) {
                            hasFirstFlag = true;
                        } else if (tag == StringTable.GetString(1523050933)) {
                            hasSecondFlag = true;
                        } else {
                            chunk = CreateReader(dataStream, Context.GetTableDirectory().cgyh[tag], tag);
                            WriteEntry(chunk, sink);
                            totalLength += chunk.GetOffset();
                        }
                    }
                    PathEncoderBase.ChunkHeader resourceChunk;
                    // Extra named resources are written only when Options equals its default
                    // value, and each adds one to the table count.
                    if (Options == default(DocumentBase.EncodingOptions)) {
                        foreach (NamedResource2 resource in Context.GetTableDirectory().chae()) {
                            resourceChunk = CreateReader(dataStream, resource, resource.GetResourceName());
                            WriteEntry(resourceChunk, sink);
                            totalLength += resourceChunk.GetOffset();
                        }
                        tableCount += Context.GetTableDirectory().chae().Length;
                    }
                    // Both present: they are written last in fixed order. Exactly one present: it
                    // is dropped, so the count falls by one to match the directory.
                    if (hasFirstFlag & hasSecondFlag) {
                        WriteFlagChunks(dataStream, sink, ref totalLength);
                    } else if (hasFirstFlag | hasSecondFlag) {
                        tableCount--;
                    }
                    // ToArray still works on a closed MemoryStream, so closing first does not lose
                    // the buffered bytes.
                    dataStream.Close();
                    directoryStream.Close();
                    data = dataStream.ToArray();
                    directory = directoryStream.ToArray();
                }
            }
        }
        header.acur((uint)tableCount);
        // The data block is compressed only once all entries are known; the header gets the
        // compressed length while totalLength keeps the uncompressed sum.
        data = CompressionHelper.CompressPrefix(data, data.Length);
        header.SetValue((uint)data.Length);
        // For example, 3 tables totalling 1000 bytes give 12 + 48 + 1000 = 1060.
        header.acuv((uint)(12 + 16 * tableCount + (long)totalLength));
        // Padding rounds the total up to a multiple of four: 50 bytes get 2 zero bytes to make 52,
        // and an exact multiple gets none.
        int size = 48 + directory.Length + data.Length;
        int remainder = size % 4;
        padding = remainder == 0 ? 0 : 4 - remainder;
        header.acup((uint)(size + padding));
        using (ByteSink output = new ByteSink(czhe, false)) {
            byte[] fill;
            WriteMetadata(header, output);
            czhe.Write(directory, 0, directory.Length);
            czhe.Write(data, 0, data.Length);
            if (padding != 0) {
                fill = new byte[padding];
                czhe.Write(fill, 0, padding);
            }
        }
    }
    protected virtual void WriteFlagChunks(System.IO.MemoryStream stream, ByteSink sink, ref uint totalLength) {
        // Indexes the table dictionary directly, so both tags must exist; WriteContainer calls
        // this only in that case.
        PathEncoderBase.ChunkHeader chunk = CreateReader(stream, Context.GetTableDirectory().cgyh[StringTable.GetString(1523050944)], StringTable.GetString(1523050944));
        WriteEntry(chunk, sink);
        totalLength = totalLength + chunk.GetOffset();
        chunk = CreateReader(stream, Context.GetTableDirectory().cgyh[StringTable.GetString(1523050933)], StringTable.GetString(1523050933));
        WriteEntry(chunk, sink);
        totalLength = totalLength + chunk.GetOffset();
    }
    protected override PathEncoderBase.ChunkHeader CreateReader(System.IO.MemoryStream stream, DataBlock4 block, string tag) {
        PathEncoderBase.ChunkHeader chunk = new PathEncoderBase.ChunkHeader();
        byte code;
        byte[] bytes;
        uint length, unused;
        block.ReadDecompressedData(out bytes, out length, out unused);
        // The entry length follows the decompressed bytes actually produced rather than the
        // reported length.
        if (length != bytes.Length) {
            length = (uint)bytes.Length;
        }
        code = GetNameCode(tag);
        // Kind 63 marks a tag without a short code, so the packed four-character tag is stored in
        // the entry as well.
        if (code == 63) {
            chunk.SetLength((uint)FontUtilities.PackFourCc(tag));
        }
        // The two held-back tags get the top two bits (192) set in their kind byte.
        if (tag == StringTable.GetString(1523050944) || tag == StringTable.GetString(1523050933)) {
            code |= 192;
        }
        chunk.SetKind(code);
        chunk.SetOffset(length);
        stream.Write(bytes, 0, bytes.Length);
        return chunk;
    }
}
