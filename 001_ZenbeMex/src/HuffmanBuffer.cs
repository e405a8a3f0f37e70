/*
 * Stores, returns and prints the values of a group of JPEG-related TIFF tags on a JpegTiffDecoder
 * held in the sink's DecoderState, passing any other tag to the BitBuffer base. SetTagValue copies
 * incoming values into decoder fields, sets the tag's field bit and marks the directory dirty.
 * GetTagValue packs the same fields back into TagValue arrays, and WriteTags prints a line for
 * each tag whose field bit is set. The three table tags keep a count plus up to three entries, and
 * that stored count bounds both the copy and the printing loop.
 */
using System.IO;

/// <summary>
/// Handles the JPEG related tags of compressed TIFF images.
/// </summary>
internal sealed class HuffmanBuffer : BitBuffer
{
    /// <summary>
    /// Field-bit numbers tested by WriteTags. SetTagValue sets the bit FindFieldInfo reports for
    /// the tag, so a stored value prints only when the two agree.
    /// </summary>
    private const int InterchangeFormatField = 66;
    private const int InterchangeFormatLengthField = 67;
    private const int QuantizationTablesField = 68;
    private const int DcTablesField = 69;
    private const int AcTablesField = 70;
    private const int ProcessField = 71;
    private const int RestartIntervalField = 72;

    public HuffmanBuffer()
    {
    }

    public override bool SetTagValue(ByteSink2 sink, TagId tag, TagValue[] values)
    {
        JpegTiffDecoder decoder = sink.DecoderState as JpegTiffDecoder;
        uint count;
        uint[] tableOffsets;

        switch (tag)
        {
            // Single-value tags go into decoder fields named unlike the tags. GetTagValue and
            // WriteTags read the same fields, so the pairing must change in all three methods
            // together.
            case TagId.JPEGIFOFFSET:
                decoder.ImageWidth = values[0].ToUInt32();
                break;
            case TagId.JPEGIFBYTECOUNT:
                decoder.ImageHeight = values[0].ToUInt32();
                break;
            case TagId.YCBCRSUBSAMPLING:
                // Marks the decoder tiled and mirrors both bytes into the directory's
                // YCbCrSubsampling array.
                decoder.IsTiled = true;
                decoder.ComponentCount = values[0].ToByte();
                decoder.Compression = values[1].ToByte();
                sink.Directory.YCbCrSubsampling[0] = decoder.ComponentCount;
                sink.Directory.YCbCrSubsampling[1] = decoder.Compression;
                break;
            case TagId.JPEGQTABLES:
                // values[0] is the table count and values[1] the entry array. A count of 0 stores
                // nothing but still sets the field bit. A count above 3 reports an error and
                // returns false before anything is stored. Count 2 copies entries 0 and 1 and
                // stores 2.
                count = values[0].ToUInt32();
                if (count != 0)
                {
                    if (count > 3)
                    {
                        ByteSink2.ReportError(sink, sink.FileName, StringTable2.Lookup(-2076471876), StringTable2.Lookup(-2076471897), new object[0]);
                        return false;
                    }

                    decoder.Predictor = (byte)count;
                    tableOffsets = values[1].ToUInt32Array();
                    for (int i = 0; i < count; i++)
                    {
                        decoder.TileOffsets[i] = tableOffsets[i];
                    }
                }

                break;
            case TagId.JPEGDCTABLES:
                count = values[0].ToUInt32();
                if (count != 0)
                {
                    if (count > 3)
                    {
                        ByteSink2.ReportError(sink, sink.FileName, StringTable2.Lookup(-2076471876), StringTable2.Lookup(-2076471811), new object[0]);
                        return false;
                    }

                    decoder.PhotometricInterpretation = (byte)count;
                    tableOffsets = values[1].ToUInt32Array();
                    for (int i = 0; i < count; i++)
                    {
                        decoder.TileSizes[i] = tableOffsets[i];
                    }
                }

                break;
            case TagId.JPEGACTABLES:
                count = values[0].ToUInt32();
                if (count != 0)
                {
                    if (count > 3)
                    {
                        ByteSink2.ReportError(sink, sink.FileName, StringTable2.Lookup(-2076471876), StringTable2.Lookup(-2076472310), new object[0]);
                        return false;
                    }

                    decoder.Orientation = (byte)count;
                    tableOffsets = values[1].ToUInt32Array();
                    for (int i = 0; i < count; i++)
                    {
                        decoder.RowBytes[i] = tableOffsets[i];
                    }
                }

                break;
            case TagId.JPEGPROC:
                decoder.BitsPerSample = values[0].ToByte();
                break;
            case TagId.JPEGRESTARTINTERVAL:
                decoder.RowsPerStrip = values[0].ToUInt16();
                break;
            default:
                // The base class handles field bits and the dirty flag for its own tags.
                return base.SetTagValue(sink, tag, values);
        }

        // Without field info the method returns false, even though the value is already stored,
        // and the directory is not marked dirty.
        SortKey fieldInfo = sink.FindFieldInfo(tag);
        if (fieldInfo != null)
        {
            sink.SetFieldBit((int)fieldInfo.GetFieldBit());
        }
        else
        {
            return false;
        }

        sink.Flags |= ImageFlags.DirtyDirectory;
        return true;
    }

    public override TagValue[] GetTagValue(ByteSink2 sink, TagId tag)
    {
        JpegTiffDecoder decoder = sink.DecoderState as JpegTiffDecoder;
        TagValue[] result = null;

        switch (tag)
        {
            case TagId.JPEGIFOFFSET:
                result = new TagValue[1];
                result[0].Set(decoder.ImageWidth);
                break;
            case TagId.JPEGIFBYTECOUNT:
                result = new TagValue[1];
                result[0].Set(decoder.ImageHeight);
                break;
            case TagId.YCBCRSUBSAMPLING:
                // Unless HasAlpha is set, CorrectSubsampling runs before the two values are read,
                // so the result can differ from what was stored.
                if (!decoder.HasAlpha)
                {
                    decoder.CorrectSubsampling();
                }

                result = new TagValue[2];
                result[0].Set(decoder.ComponentCount);
                result[1].Set(decoder.Compression);
                break;
            case TagId.JPEGQTABLES:
                // Returns the stored count and the whole array, not trimmed; result[0] tells how
                // many entries are valid.
                result = new TagValue[2];
                result[0].Set(decoder.Predictor);
                result[1].Set(decoder.TileOffsets);
                break;
            case TagId.JPEGDCTABLES:
                result = new TagValue[2];
                result[0].Set(decoder.PhotometricInterpretation);
                result[1].Set(decoder.TileSizes);
                break;
            case TagId.JPEGACTABLES:
                result = new TagValue[2];
                result[0].Set(decoder.Orientation);
                result[1].Set(decoder.RowBytes);
                break;
            case TagId.JPEGPROC:
                result = new TagValue[1];
                result[0].Set(decoder.BitsPerSample);
                break;
            case TagId.JPEGRESTARTINTERVAL:
                result = new TagValue[1];
                result[0].Set(decoder.RowsPerStrip);
                break;
            default:
                return base.GetTagValue(sink, tag);
        }

        return result;
    }

    public override void WriteTags(ByteSink2 sink, Stream stream, MetadataWriter writer)
    {
        JpegTiffDecoder decoder = sink.DecoderState as JpegTiffDecoder;

        // Each scalar tag prints one formatted line only when its field bit is set.
        if (sink.IsFieldSet(InterchangeFormatField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472281), new object[] { decoder.ImageWidth });
        }

        if (sink.IsFieldSet(InterchangeFormatLengthField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472197), new object[] { decoder.ImageHeight });
        }

        // Table tags print an opening string, one entry per table up to the stored count, then a
        // closing string.
        if (sink.IsFieldSet(QuantizationTablesField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472175), new object[0]);
            for (byte i = 0; i < decoder.Predictor; i++)
            {
                ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076804028), new object[] { decoder.TileOffsets[i] });
            }

            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076895631), new object[0]);
        }

        if (sink.IsFieldSet(DcTablesField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472188), new object[0]);
            for (byte i = 0; i < decoder.PhotometricInterpretation; i++)
            {
                ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076804028), new object[] { decoder.TileSizes[i] });
            }

            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076895631), new object[0]);
        }

        if (sink.IsFieldSet(AcTablesField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472146), new object[0]);
            for (byte i = 0; i < decoder.Orientation; i++)
            {
                ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076804028), new object[] { decoder.RowBytes[i] });
            }

            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076895631), new object[0]);
        }

        if (sink.IsFieldSet(ProcessField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472112), new object[] { decoder.BitsPerSample });
        }

        if (sink.IsFieldSet(RestartIntervalField))
        {
            ByteSink2.PrintFormatted(stream, StringTable2.Lookup(-2076472071), new object[] { decoder.RowsPerStrip });
        }
    }
}
