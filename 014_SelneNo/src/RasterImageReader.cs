/*
 * Reads CMX data through a NestedStreamContext as nested tagged records, each made of a 4-byte tag
 * and a 4-byte size. Container tags add a 4-byte form type and hold child records, which
 * ReadChildRecords walks. One tag hands the rest of the stream to CmxRasterImageReader. ReadHeader
 * parses fixed-width text fields and follows pointers to a file specification, whose packed chunks
 * can become a decompressed segment, and to a sub-dictionary read through listReader. Raster
 * images take two passes: ReadMask appends a descriptor to a list, and ReadImageData or
 * ReadMaskData later parse a bitmap or RIFF body into the last descriptor. Record sizes, skipped
 * chunk lengths and pixel data sizes are clamped to the bytes that remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

/// <summary>
/// Reads the raster images stored in CMX (Corel Metafile Exchange) records.
/// </summary>
internal sealed partial class RasterImageReader : CmxRecordReader2, IRecordWriter<List<CmxRasterImage>>
    {
        /// <summary>
        /// Reader of the list records
        /// </summary>
        private readonly CmxRecordReader listReader;

        /// <summary>
        /// Page to decode
        /// </summary>
        private readonly CmxPage page;

        /// <summary>
        /// Constructs the reader
        /// </summary>
        public RasterImageReader() : base()
            {
                // Without a page, the list reader is built with a null page; both constructors
                // route list records to ReadListRecord.
                this.listReader = new CmxRecordReader(context =>
                {
                        ReadListRecord(context);
                    }, null);
            }

        /// <summary>
        /// Constructs the reader with Page parameter
        /// </summary>
        /// <param name="page">Page object to decode</param>
        public RasterImageReader(CmxPage page)
            {
                this.page = page;
                this.listReader = new CmxRecordReader(context =>
                {
                        ReadListRecord(context);
                    }, page);
            }

        /// <summary>
        /// Tests the beginning of a stream to determine whether it holds CMX data.
        /// </summary>
        /// <param name="stream">The IO stream that contains serialized data.</param>
        /// <returns>true, if test is passed; otherwise - false</returns>
        static public bool IsCmxStream(Stream stream)
            {
                return ImageFormatDetector.IsCmx(stream);
            }

        /// <summary>
        /// Reads the child records up to the bound
        /// </summary>
        /// <param name="context">Stream context</param>
        /// <param name="boundSize">Bound size</param>
        /// <returns>True if success, otherwise false</returns>
        public bool ReadChildRecords(NestedStreamContext context, long boundSize)
            {
                // A boundSize of zero or less means no limit, so records are read until the stream
                // ends. Example: position 100 with boundSize 40 gives bound 140, and reading stops
                // once a record leaves the position at or beyond 140. The first record that fails
                // ends the loop with false.
                long bound = boundSize > 0 ? context.GetActiveStream().Position + boundSize : -1;
                while (!StreamExtensions.IsAtEnd(context.GetActiveStream()) && (bound < 0 || context.GetActiveStream().Position < bound))
                {
                        if (!ReadRecord(context))
                        {
                                return false;
                            }
                    }

                return true;
            }

        /// <summary>
        /// Each call appends exactly one descriptor, read from the current position.
        /// </summary>
        void IRecordWriter<List<CmxRasterImage>>.Write(NestedStreamContext context, List<CmxRasterImage> container)
            {
                ReadMask(context, container);
            }

        void IRecordWriter<List<CmxRasterImage>>.WriteWithHeader(NestedStreamContext context, List<CmxRasterImage> container, byte recordMode, int tagSize)
            {
                // Only record mode 1 carries a descriptor; other modes read nothing.
                if (recordMode == 1)
                {
                        ReadMask(context, container);
                    }
            }

        void IRecordWriter<List<CmxRasterImage>>.WriteWithTag(NestedStreamContext context, List<CmxRasterImage> container, ushort recordType)
            {
            }

        private void ReadListRecord(NestedStreamContext context)
            {
                // When SkipZeroBytes returns false, the list record is abandoned before its header
                // is read.
                if (!SkipZeroBytes(context))
                {
                        return;
                    }

                uint tag = context.GetActiveWriter().ReadUInt32();
                uint tagSizeRead = context.GetActiveWriter().ReadUInt32();
                long streamLength = StreamExtensions.RemainingBytes(context.GetActiveStream());
                // A size beyond the remaining bytes is cut down to them; for example, 5000 with
                // 1200 bytes left becomes 1200.
                if (tagSizeRead > streamLength)
                {
                        tagSizeRead = (uint)streamLength;
                    }

                // The end is measured from just after the size field, so it covers the form type
                // read next.
                long nextTagOffSet = context.GetActiveStream().Position + tagSizeRead;
                // Any other tag returns with the stream left just after the 8 header bytes.
                if (tag != 1414744396)
                {
                        return;
                    }

                if (context.GetActiveWriter().ReadUInt32() != 1734438249)
                {
                        return;
                    }

                // The form type used 4 bytes of the size, so children are bounded by the size
                // minus 4. A size of exactly 4 passes 0, which ReadChildRecords treats as no
                // bound.
                if (tagSizeRead < 4u || !ReadChildRecords(context, tagSizeRead - 4u))
                {
                        return;
                    }

                // Only moves forward: if the children ended short of the record end, the rest is
                // skipped, and a position already past the end is left alone.
                if (context.GetActiveStream().Position < nextTagOffSet)
                {
                        context.GetActiveStream().Seek(nextTagOffSet, SeekOrigin.Begin);
                    }
            }

        private bool ReadRecord(NestedStreamContext context)
            {
                if (!SkipZeroBytes(context))
                {
                        // Finding no record here counts as success, so the caller's loop goes on.
                        return true;
                    }

                uint tag = context.GetActiveWriter().ReadUInt32();
                // This tag has no size field. The context is marked initialized and
                // CmxRasterImageReader reads on from here, with no seek afterwards.
                if (tag == 861424963)
                {
                        var documentReader = new CmxRasterImageReader();
                        context.SetInitialized(true);
                        documentReader.ReadDocument(context);
                        return true;
                    }

                // Read as unsigned into a long, so large sizes stay positive before clamping.
                long tagSizeRead = context.GetActiveWriter().ReadUInt32();
                var streamLength = StreamExtensions.RemainingBytes(context.GetActiveStream());
                if (tagSizeRead > streamLength)
                {
                        tagSizeRead = streamLength;
                    }

                var nextTagOffSet = context.GetActiveStream().Position + tagSizeRead;
                switch (tag)
                {
                    // These three tags are containers: a form type follows the header, and the
                    // writer's bivf flag is set from whether that form type equals 1481786435.
                    case 1179011410:
                    case 1481001298:
                    case 1414744396:
                        {
                                // A container too short to hold its form type fails the record,
                                // which stops the enclosing ReadChildRecords.
                                if (tagSizeRead < 4)
                                {
                                        return false;
                                    }

                                tag = context.GetActiveWriter().ReadUInt32();
                                context.GetActiveWriter().bivf(tag == 1481786435);
                                var size = tagSizeRead - 4;
                                if (!ReadChildRecords(context, size))
                                {
                                        return false;
                                    }

                                break;
                            }

                    default:
                        {
                                // Every other tag is handed to ReadRecordContent together with its
                                // clamped size.
                                ReadRecordContent(context, tag, tagSizeRead);
                                break;
                            }
                }

                // However much the content read consumed, reading resumes at the computed record
                // end.
                StreamExtensions.SeekForward(context.GetActiveStream(), nextTagOffSet);
                return true;
            }

        private void ReadHeader(NestedStreamContext context)
            {
                // The header fields are fixed-width text. 32 and 16 characters go to the buffer,
                // followed by numeric fields of 4 and 2 characters that Int32.Parse converts;
                // Int32.Parse throws on non-numeric text.
                context.GetBuffer().ziq(context.GetActiveWriter().bivn(32));
                context.GetBuffer().zis(context.GetActiveWriter().bivn(16));
                // A value of 4 in the first numeric field sets bxpb(true).
                if (Int32.Parse(context.GetActiveWriter().bivn(4)) == 4)
                {
                        context.GetActiveWriter().bxpb(true);
                    }

                int tempValue = Int32.Parse(context.GetActiveWriter().bivn(2));
                // The 2-character field picks the ByteOrderKind: 2 gives Bits16, 4 gives Bits32
                // and anything else gives Unknown. ReadImageData later uses this choice to decide
                // how it finds image bodies.
                if (tempValue == 2)
                {
                        context.GetActiveWriter().bivb(ByteOrderKind.Bits16);
                    }
                else if (tempValue == 4)
                {
                        context.GetActiveWriter().bivb(ByteOrderKind.Bits32);
                    }
                else
                {
                        context.GetActiveWriter().bivb(ByteOrderKind.Unknown);
                    }

                context.GetBuffer().ziu(Int32.Parse(context.GetActiveWriter().bivn(4)));
                context.GetBuffer().ziw(Int32.Parse(context.GetActiveWriter().bivn(4)));
                // A unit code of 35 maps to Units value 1, and any other code maps to 0.
                Units units = (Units)(context.GetActiveWriter().ReadUInt16() == 35 ? 1 : 0);
                float unitsHorizontalScale = (float)context.GetActiveWriter().ReadDouble();
                context.GetActiveWriter().bivh(units);
                context.GetActiveWriter().bivd(unitsHorizontalScale);
                // Skips 12 bytes before the three dictionary pointers; a pointer of 0xFFFFFFFF
                // marks that dictionary as absent.
                context.GetActiveStream().Seek(12, SeekOrigin.Current);
                uint internalSubDictionaryPtr = context.GetActiveWriter().ReadUInt32();
                context.GetActiveWriter().ReadUInt32(); //unknown dict
                uint fileSpecificationPtr = context.GetActiveWriter().ReadUInt32();
                context.GetBuffer().ziy(context.GetActiveWriter().bivj());
                // The file specification is read before the sub-dictionary, so any segment it
                // begins is already open when the sub-dictionary is read.
                if (fileSpecificationPtr != 0xFFFFFFFF)
                {
                        long fInfoBackupIndex = context.GetActiveStream().Position;
                        context.GetActiveStream().Seek(fileSpecificationPtr, SeekOrigin.Begin);
                        // bive() decides whether a specification is read at the pointed position;
                        // the saved position is restored either way.
                        if (context.GetActiveWriter().bive())
                        {
                                this.ReadFileSpecification(context);
                            }

                        context.GetActiveStream().Seek(fInfoBackupIndex, SeekOrigin.Begin);
                    }

                if (internalSubDictionaryPtr != 0xFFFFFFFF)
                {
                        // With a segment open, behc runs with EndReached set, and EndSegment
                        // closes the segment afterwards instead of the position being restored.
                        // Without a segment, the position is saved and restored around behc.
                        if (context.HasSegment())
                        {
                                context.SetEndReached(true);
                                context.GetActiveStream().Seek(internalSubDictionaryPtr, SeekOrigin.Begin);
                                this.listReader.behc(context);
                                context.SetEndReached(false);
                                context.EndSegment();
                            }
                        else
                        {
                                long currentPosition = context.GetActiveStream().Position;
                                context.GetActiveStream().Seek(internalSubDictionaryPtr, SeekOrigin.Begin);
                                this.listReader.behc(context);
                                context.GetActiveStream().Seek(currentPosition, SeekOrigin.Begin);
                            }
                    }
            }

        private void ReadFileSpecification(NestedStreamContext context)
            {
                // The packed-chunk tag starts a decompressed segment whose origin is the tag's own
                // position, 4 bytes back.
                if (context.GetActiveWriter().ReadInt32() == 1801675120)
                {
                        long position = context.GetActiveStream().Position - 4;
                        Stream stream = this.DecompressPackedChunk(context);
                        context.BeginSegment(stream, position);
                    }
                else
                {
                        // Any other chunk is skipped by its length.
                        this.SkipChunk(context);
                    }

                // Recurses while more than 4 bytes remain in the active stream. Each call reads at
                // least 4 bytes, so the recursion depth grows with the number of chunks.
                if (context.GetActiveStream().Length - context.GetActiveStream().Position > 4)
                {
                        this.ReadFileSpecification(context);
                    }
            }

        private void SkipChunk(NestedStreamContext context)
            {
                // The length counts from just after its own 4 bytes; a zero or negative length
                // skips nothing more.
                long length = context.GetActiveWriter().ReadInt32();
                if (length > 0)
                {
                        long endOfDocker = context.GetActiveWriter().BaseStream.Length - context.GetActiveWriter().BaseStream.Position;
                        // Example: a length of 500 with 120 bytes left skips only 120.
                        if (length > endOfDocker)
                        {
                                length = endOfDocker;
                            }

                        context.GetActiveWriter().BaseStream.Seek(length, SeekOrigin.Current);
                    }
            }

        private Stream DecompressPackedChunk(NestedStreamContext context)
            {
                long subChunkStart = context.GetActiveStream().Position;
                // The chunk layout is: a size, an ignored 4-byte field, a sub-tag that must equal
                // 1735282755, and then two 16-bit fields that must be 1 and 4. Any mismatch
                // returns null, with the stream left where checking stopped.
                int subChunkSize = context.GetActiveWriter().ReadInt32();
                context.GetActiveWriter().ReadInt32();
                int subchunkTag = context.GetActiveWriter().ReadInt32();
                if (subchunkTag != 1735282755)
                {
                        return null;
                    }

                if (context.GetActiveWriter().ReadInt16() != 1)
                {
                        return null;
                    }

                if (context.GetActiveWriter().ReadInt16() != 4)
                {
                        return null;
                    }

                // The chunk end is counted from before the size field; for example, a start of
                // 2000 and a size of 300 end at 2300.
                long posterEntryEnd = subChunkStart + subChunkSize;
                MemoryStream subChunkStream = new MemoryStream();
                byte[] buffer = new byte[1024];
                int readLen = 0;
                // Everything the decoder yields is copied into memory 1024 bytes at a time.
                using (DecodingStream decoder = new DecodingStream(context.GetActiveStream(), CompressionMode2.Decompress))
                {
                        while ((readLen = decoder.Read(buffer, 0, buffer.Length)) > 0)
                        {
                                subChunkStream.Write(buffer, 0, readLen);
                            }
                    }

                // The copy is rewound for its reader, and the source stream is moved to the chunk
                // end however much the decoder consumed.
                subChunkStream.Position = 0;
                context.GetActiveStream().Position = posterEntryEnd;
                return subChunkStream;
            }

        private void ReadMask(NestedStreamContext context, List<CmxRasterImage> mask)
            {
                // A descriptor is 12 bytes: type and compression as 16-bit values, then size and
                // compressed size as 32-bit values. It starts out as a non-mask entry.
                CmxRasterImage maskItem = new CmxRasterImage() { IsMask = false };
                maskItem.Type = context.GetActiveWriter().ReadUInt16();
                maskItem.Compression = context.GetActiveWriter().ReadUInt16();
                maskItem.Size = context.GetActiveWriter().ReadUInt32();
                maskItem.CompressedSize = context.GetActiveWriter().ReadUInt32();
                mask.Add(maskItem);
            }

        public void ReadMaskData(NestedStreamContext context, CmxRasterImage image)
            {
                // Without any descriptors there is nothing to attach the data to, so nothing is
                // read.
                if (context.GetBuffer().zjv() == null || context.GetBuffer().zjv().Count == 0)
                {
                        return;
                    }

                if (image == null)
                {
                        // With no image given, the last descriptor added receives the data and is
                        // marked as a mask. Its start position is recorded before ctkg and ctki
                        // receive the context and this reader.
                        image = context.GetBuffer().zjv()[context.GetBuffer().zjv().Count - 1];
                        image.IsMask = true;
                        image.cyti = context.GetActiveStream().Position;
                        image.ctkg(context);
                        image.ctki(this);
                        // When the context is Modified, the body is not read on this call.
                        if (context.Modified)
                        {
                                return;
                            }
                    }

                // Three bytes come before the mask body.
                context.GetActiveWriter().BaseStream.Seek(3, SeekOrigin.Current);
                this.ReadImageBody(context, image);
            }

        public void ReadImageData(NestedStreamContext context, CmxRasterImage image)
            {
                if (context.GetBuffer().zjv() == null || context.GetBuffer().zjv().Count == 0)
                {
                        return;
                    }

                if (image == null)
                {
                        // Works as in ReadMaskData, except that the descriptor keeps its mask
                        // flag.
                        image = context.GetBuffer().zjv()[context.GetBuffer().zjv().Count - 1];
                        image.cyti = context.GetActiveStream().Position;
                        image.ctkg(context);
                        image.ctki(this);
                        if (context.Modified)
                        {
                                return;
                            }
                    }

                // With Bits32 and type 16, the body sits in sub-records: a kind byte, then a
                // 4-byte size counted from the kind byte. A kind of 0xFF or a size of 0 ends the
                // loop, and only kind 2 holds a body.
                if (context.GetActiveWriter().biva() == ByteOrderKind.Bits32 && image.Type == 16)
                {
                        long position;
                        byte test;
                        do
                        {
                                position = context.GetActiveStream().Position;
                                test = context.GetActiveWriter().ReadByte();
                                if (test == 0xff)
                                {
                                        break;
                                    }

                                uint size = context.GetActiveWriter().ReadUInt32();
                                if (size == 0)
                                {
                                        break;
                                    }

                                if (test == 2)
                                {
                                        ReadImageBody(context, image);
                                    }

                                // Example: a kind byte at position 500 with size 64 moves on to
                                // position 564.
                                context.GetActiveStream().Seek(position + size, SeekOrigin.Begin);
                            }
                        while (test != 0xff);
                    }
                else if (context.GetActiveWriter().biva() == ByteOrderKind.Bits16 || image.Type != 16)
                {
                        this.ReadImageBody(context, image);
                    }
            }

        private void ReadImageBody(NestedStreamContext context, CmxRasterImage image)
            {
                // there are always 2 bytes that represent our format. we read them
                byte first = context.GetActiveWriter().ReadByte();
                byte second = context.GetActiveWriter().ReadByte();
                // BitMap
                if (first == 0x42 && second == 0x4D)
                {
                        // 'BM' marks a Windows bitmap: the file size is read, and the 8 bytes of
                        // reserved fields and pixel offset are skipped.
                        uint size = context.GetActiveWriter().ReadUInt32();
                        // The info header reader is given the file size minus the 14-byte file
                        // header, which is the byte count from the info header onward.
                        context.GetActiveStream().Seek(8, SeekOrigin.Current);

                        // this is a BitmapInfoHeader.
                        this.ReadBitmapInfo(context, size - 14, image);
                    }
                else if (first == 0x52 && second == 0x49)
                {
                        // this is a RIFF file
                        context.GetActiveStream().Seek(12L, SeekOrigin.Current);
                        // 'RI' marks a RIFF body, and 12 bytes are skipped before its fields. Any
                        // other pair leaves the image untouched after the 2 bytes already read.
                        this.ReadRiffImage(context, image);
                    }
            }

        private void ReadBitmapInfo(NestedStreamContext context, uint size, CmxRasterImage image)
            {
                // Only the 40-byte BITMAPINFOHEADER is accepted.
                if (context.GetActiveWriter().ReadUInt32() != 40)
                {
                        return;
                    }

                image = image == null ? context.GetBuffer().zjv()[context.GetBuffer().zjv().Count - 1] : image;
                // Width and height are stored before the checks below, so a rejected bitmap still
                // keeps them.
                image.Width = context.GetActiveWriter().ReadUInt32();
                image.Height = context.GetActiveWriter().ReadUInt32();
                context.GetActiveStream().Seek(2, SeekOrigin.Current);
                // The 2 skipped bytes are the plane count; only 1 bit per pixel passes this check.
                if (context.GetActiveWriter().ReadUInt16() != 1)
                {
                        return;
                    }

                // Skips the compression field that comes before the image size.
                context.GetActiveStream().Seek(4, SeekOrigin.Current);
                uint imageSize = context.GetActiveWriter().ReadUInt32();
                if (imageSize == 0)
                {
                        // some files are not compressed. reading those is not supported yet.
                        return;
                    }

                // 24 bytes of the info header are read by now. Example: size 1064 with imageSize
                // 1000 skips 40 bytes before the pixel data. A negative skip or one past the
                // stream end abandons the read.
                long skip = (long)size - imageSize - 24;
                if (skip < 0 || skip > StreamExtensions.RemainingBytes(context.GetActiveStream()))
                {
                        return;
                    }

                context.GetActiveStream().Seek(skip, SeekOrigin.Current);
                // Clamped so that ReadBytes gets a non-negative int no larger than what remains.
                imageSize = this.ClampToAvailable(context, imageSize);
                image.RawData = context.GetActiveWriter().ReadBytes((int)imageSize);
            }

        private uint ClampToAvailable(NestedStreamContext context, uint imageSize)
            {
                // Example: an imageSize of 5000 with 3000 bytes left gives 3000. The int.MaxValue
                // cap keeps the later int cast non-negative.
                long available = Math.Max(0L, Math.Min(StreamExtensions.RemainingBytes(context.GetActiveStream()), (long)int.MaxValue));
                return imageSize > available ? (uint)available : imageSize;
            }

        private void ReadRiffImage(NestedStreamContext context, CmxRasterImage currentMask)
            {
                currentMask = currentMask == null ? context.GetBuffer().zjv()[context.GetBuffer().zjv().Count - 1] : currentMask;
                // The RIFF fields come in this order: colour model, 4 skipped bytes, width,
                // height, 4 skipped bytes, bits per pixel, bytes per line, image size, then 32
                // skipped bytes.
                currentMask.ColorModel = context.GetActiveWriter().ReadUInt32();
                context.GetActiveStream().Seek(4, SeekOrigin.Current);
                currentMask.Width = context.GetActiveWriter().ReadUInt32();
                currentMask.Height = context.GetActiveWriter().ReadUInt32();
                context.GetActiveStream().Seek(4, SeekOrigin.Current);
                currentMask.BitsPerPixel = context.GetActiveWriter().ReadUInt32();
                currentMask.BytesPerLine = context.GetActiveWriter().ReadUInt32();
                uint imageSize = context.GetActiveWriter().ReadUInt32();
                context.GetActiveStream().Seek(32, SeekOrigin.Current);
                // A palette follows only below 24 bits per pixel, and only for colour models other
                // than 5 and 6.
                if (currentMask.BitsPerPixel < 24 && (currentMask.ColorModel != 5 && currentMask.ColorModel != 6))
                    {
                        context.GetActiveStream().Seek(2, SeekOrigin.Current);
                        ushort colorPaletteCount = context.GetActiveWriter().ReadUInt16();
                        // Each palette entry takes 3 bytes, and that entry size is passed to
                        // ClampCount along with the count.
                        this.ClampCount(context, ref colorPaletteCount, 3);

                        currentMask.ColorPalette = new int[colorPaletteCount];
                        for (ushort i = 0; i < colorPaletteCount; i++)
                        {
                            byte b = context.GetActiveWriter().ReadByte();
                            byte g = context.GetActiveWriter().ReadByte();
                            byte r = context.GetActiveWriter().ReadByte();
                            // Entries are stored as blue, green, red and become opaque ARGB; for
                            // example, the bytes 10 20 30 hex give 0xFF302010.
                            currentMask.ColorPalette[i] = (int)unchecked((int)0xff000000) | r << 16 | g << 8 | b;
                        }
                    }

                if (imageSize == 0)
                    {
                        // some files are not compressed. reading those is not supported yet.
                        return;
                    }

                imageSize = this.ClampToAvailable(context, imageSize);
                currentMask.RawData = context.GetActiveWriter().ReadBytes((int)imageSize);
            }
    }
