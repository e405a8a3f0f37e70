/*
 * Builds the layer-and-mask section of a layered image stream from a list of layers and an array
 * of resource blocks, for header version 1 or 2. WriteLayerInfo drives the save. It turns each
 * layer into a writable source; layers with pixels are redrawn through the nested
 * LayerChannelEncoder, which splits packed pixels into per-channel buffers and compresses them. It
 * then filters the resource blocks for the target bit depth, stores text of locked layers,
 * computes the section length, and writes the length, layer records, channel data and resources.
 * PrepareResources sets the high-bit-depth flag that the size and write steps read, so it must run
 * before them, and the replaced resource array is put back after writing.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;

[StringValue]
internal partial class PsdLayerInfo
{
    /// <summary>
    /// Rebuilt from the layer list only when SetLayers receives a non-null array; handed out as is
    /// by GetLayerCodec.
    /// </summary>
    private readonly IdRegistry                                 idRegistry;
    /// <summary>
    /// When set, its aligned length is added to the section size and its bytes follow the layer
    /// records; when null, WriteLayerRecords writes four zero bytes in its place.
    /// </summary>
    private FileHeaderBlock                                     additionalInfo;
    /// <summary>
    /// Null means no resource blocks. PrepareResources replaces this array during a save and
    /// WriteLayerInfo restores the earlier one afterwards.
    /// </summary>
    private ChunkDescriptor[]                                   imageResources = null;
    /// <summary>
    /// When true, WriteLayerRecords writes the layer count negated.
    /// </summary>
    private bool                                                hasMergedAlpha;
    /// <summary>
    /// Set by PrepareResources to bits per pixel &gt;= 16. When true, no layer records are written
    /// and ComputeLayerInfoLength returns 0, so only resources can make the section non-empty.
    /// </summary>
    private bool isHighBitDepth = false;
    private EntityAppearance                                    documentOptions;
    /// <summary>
    /// Raised by SetImageResources; changed only through the compare-and-swap loops below.
    /// </summary>
    private EventHandler<ItemsEventArgs>                        imageResourcesChanged;

    public PsdLayerInfo()
    {
        this.layers     = new List<ImageSource>();
        this.idRegistry = new IdRegistry();
    }

    /// <summary>
    /// Lock-free add: reads the current delegate, combines the new handler into a copy and swaps it
    /// in only if the field still holds what was read. If another thread changed it meanwhile,
    /// CompareExchange returns that newer value and the loop retries with it, so no concurrent add
    /// or remove is lost.
    /// </summary>
    internal void AddImageResourcesChangedHandler(EventHandler<ItemsEventArgs> a)
    {
        EventHandler<ItemsEventArgs> obj, obj2 = this.imageResourcesChanged;
        do
        {
            obj         = obj2;
            var handler = (EventHandler<ItemsEventArgs>)Delegate.Combine(obj, a);
            obj2 = System.Threading.Interlocked.CompareExchange(ref this.imageResourcesChanged, handler, obj);
        } while (obj2 != obj);
    }

    /// <summary>
    /// Same retry loop as the add method, using Delegate.Remove; removing a handler that is not in
    /// the list leaves the list unchanged.
    /// </summary>
    internal void RemoveImageResourcesChangedHandler(EventHandler<ItemsEventArgs> a)
    {
        EventHandler<ItemsEventArgs> obj, obj2 = this.imageResourcesChanged;
        do
        {
            obj         = obj2;
            var handler = (EventHandler<ItemsEventArgs>)Delegate.Remove(obj, a);
            obj2 = System.Threading.Interlocked.CompareExchange(ref this.imageResourcesChanged, handler, obj);
        } while (obj2 != obj);
    }

    /// <summary>
    /// ToArray copies the list, so changes to the returned array do not affect the stored layers.
    /// </summary>
    public ImageSource[] GetLayers() => this.layers.ToArray();

    /// <summary>
    /// Clears first, so a null argument leaves an empty list; the registry is rebuilt only for
    /// non-null input and otherwise keeps its previous state.
    /// </summary>
    public void SetLayers(ImageSource[] value)
    {
        this.layers.Clear();
        if(value != null)
        {
            this.layers.AddRange(value);
            this.idRegistry.Rebuild(this.layers.ToArray());
        }
    }

    public ChunkDescriptor[] GetImageResources() => this.imageResources;

    /// <summary>
    /// Raises the event on every call, null included. The handler is copied to a local before the
    /// null check so a concurrent removal cannot null it between the check and the call.
    /// </summary>
    public void SetImageResources(ChunkDescriptor[] value)
    {
        this.imageResources = value;
        var handler = this.imageResourcesChanged;
        if(handler != null)
        {
            var args = new ItemsEventArgs(value);
            handler(this, args);
        }
    }

    public FileHeaderBlock GetAdditionalInfo() => this.additionalInfo;

    internal void SetAdditionalInfo(FileHeaderBlock value) => this.additionalInfo = value;

    public bool GetHasMergedAlpha() => this.hasMergedAlpha;

    public void SetHasMergedAlpha(bool value) => this.hasMergedAlpha = value;

    internal bool GetIsHighBitDepth() => this.isHighBitDepth;

    internal void SetIsHighBitDepth(bool value) => this.isHighBitDepth = value;

    internal EntityAppearance GetDocumentOptions() => this.documentOptions;

    internal void SetDocumentOptions(EntityAppearance value) => this.documentOptions = value;

    internal IdRegistry GetLayerCodec() => this.idRegistry;

    /// <summary>
    /// Returns the first resource that is a PsdLayerData, or null when there are no resources or
    /// none matches.
    /// </summary>
    public PsdLayerData FindMetadataResource()
    {
        if(this.imageResources == null)
        {
            return null;
        }

        foreach(var a in this.imageResources)
        {
            if(a is PsdLayerData)
            {
                return (PsdLayerData)a;
            }
        }

        return null;
    }

    /// <summary>
    /// bitCount receives the header version: 1 selects the 4-byte length layout, any other value
    /// the 8-byte layout. bottomZero is the padded layer info length from ComputeLayerInfoLength.
    /// </summary>
    public long ComputeLayerSectionSize(long bottomZero, int bitCount)
    {
        switch(bitCount)
        {
            case 1:
                return this.ComputeSectionSize(bottomZero);
            default:
                return this.ComputeLargeSectionSize(bottomZero);
        }
    }

    private long ComputeLargeSectionSize(long bottomZero)
    {
        // version is fixed at 2, so lengthSize is always 8 and resource header sizes are computed
        // for version 2.
        int version    = 2;
        int lengthSize = version == 1 ? 4 : 8;
        // Example: layer info 100, additional info aligned to 20, resources 48 gives 100 + 8 + 20
        // + 48 + 4 = 180.
        long sum       = bottomZero;
        if(sum > 0)
        {
            sum += lengthSize;
            if(this.additionalInfo != null)
            {
                sum += this.additionalInfo.GetAlignedLength();
            }

            int header = this.ComputeResourcesLength(version);
            // The 4 covers the block length field, which is written even when it is empty.
            sum += header + 4;
        }
        else if(this.isHighBitDepth)
        {
            // With no layer records the section holds only resources; if they total 0 the whole
            // section is 0 and nothing but the length field is written.
            int header = this.ComputeResourcesLength(version);
            if(header > 0)
            {
                sum += header + 4;
            }
        }

        return sum;
    }

    private long ComputeSectionSize(long bottomZero)
    {
        // Version 1 counterpart. Example: layer info 100, additional info 20, resources 48 gives
        // 100 + 20 + 48 + 8 = 176.
        int version = 1;
        long sum = bottomZero;
        if(sum > 0)
        {
            if(this.additionalInfo != null)
            {
                sum += this.additionalInfo.GetAlignedLength();
            }

            sum += this.ComputeResourcesLength(version);
            if(sum > 0)
            {
                sum += 8;
            }
        }
        else if(this.isHighBitDepth)
        {
            // Same rule as the version 2 path: resources plus 4 bytes, or 0 when there are no
            // resource bytes.
            sum += this.ComputeResourcesLength(version);
            if(sum > 0)
            {
                sum += 4;
            }
        }

        return sum;
    }

    /// <summary>
    /// Returns the zero bytes that bring the summed record lengths, plus 2 for the layer count
    /// field when there are records, to a multiple of 4. Example: records of 37 bytes give 39, 39 %
    /// 4 = 3, so one byte. No records give an empty array.
    /// </summary>
    public byte[] CreateLayerPadding(ImageSource[] comX2YZs)
    {
        int count = 0;
        foreach(var comX2YZ in comX2YZs)
        {
            count += comX2YZ.GetRecordLength();
        }

        if(count > 0)
        {
            count += 2;
        }

        int num;
        if((num = count % 4) != 0)
        {
            num = 4 - num;
        }

        return new byte[num];
    }

    /// <summary>
    /// Same sum as CreateLayerPadding rounded up to a multiple of 4 (39 becomes 40), so the length
    /// written matches the records plus padding. With the high-bit-depth flag set the sum is
    /// skipped and the result is 0.
    /// </summary>
    public long ComputeLayerInfoLength(ImageSource[] comX2YZs)
    {
        int count = 0;
        if(!this.GetIsHighBitDepth())
        {
            foreach(var comX2YZ in comX2YZs)
            {
                count += comX2YZ.GetRecordLength();
            }

            if(count > 0)
            {
                count += 2;
            }
        }

        if(count % 4 != 0)
        {
            count += 4 - count % 4;
        }

        return count;
    }

    /// <summary>
    /// a is the target stream, b the bits per pixel that drive resource filtering, c the palette, d
    /// the header (null falls back to version 1 in the length steps) and e the compression
    /// override, where -1 keeps each channel's own compression.
    /// </summary>
    internal void WriteLayerInfo(StreamContainer a, int b, IColorPalette c, PsdHeader d, int e)
    {
        if(a == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923768148));
        }

        // Runs before PrepareResources because the new sources are given to the payload resources
        // as their children.
        var comX2YZs = this.CreateLayerSources(b, c, d, e);
        // Snapshot of the caller's resources, taken before PrepareResources replaces them, so they
        // can be restored at the end.
        var bitList  = this.GetImageResources() != null ? new List<ChunkDescriptor>(this.GetImageResources()) : null;
        this.PrepareResources(comX2YZs, b);
        this.SaveTextLayers();
        // Must follow PrepareResources, which sets the flag that makes this length 0 for 16 and 32
        // bits.
        long length = this.ComputeLayerInfoLength(comX2YZs);

        long bottomZero = length;
        long sum        = this.ComputeLayerSectionSize(bottomZero, d == null ? 1 : d.GetVersion());
        // At 16 bits with resources present, 4 more bytes are counted in the section length.
        if(b == 16 && this.imageResources != null)
        {
            sum += 4;
        }

        // The length comes first in 4 bytes for version 1 and 8 bytes for version 2; any other
        // version throws before anything else is written.
        WriteLength(a, sum, d == null ? 1 : d.GetVersion());
        if(sum > 0)
        {
            // High bit depth writes resources only; the layer info length was computed as 0 to
            // match.
            if(!this.isHighBitDepth)
            {
                this.WriteLayerRecords(a, b, d, length, comX2YZs);
            }

            this.WriteResources(a, b, (short)(d == null ? 1 : d.GetVersion()));
        }

        // Restoring goes through SetImageResources, so handlers see the change event again with
        // the original array.
        if(bitList != null)
        {
            this.SetImageResources(bitList.ToArray());
        }
    }

    /// <summary>
    /// Writes the length big-endian at the width the version needs; unknown versions throw
    /// PsdImageException.
    /// </summary>
    private static void WriteLength(StreamContainer a, long b, int c)
    {
        switch(c)
        {
            case 1:
                a.Write(BigEndianConverter.Int32ToBigEndianBytes((int)b));
                break;
            case 2:
                a.Write(BigEndianConverter.Int64ToBigEndianBytes(b));
                break;
            default:
                throw new PsdImageException(ResourceStrings2.GetString(-923768143));
        }
    }

    /// <summary>
    /// Rebuilds the resource array in its original order. Below 16 bits it drops blocks whose size
    /// matches either of two fixed values, and drops every IBinaryPayload. From 16 bits up, each
    /// payload gets the new layer sources as its children. The flag is set last, after the
    /// replacement has raised the change event.
    /// </summary>
    private void PrepareResources(ImageSource[] comX2YZs, int bpp)
    {
        if(this.GetImageResources() != null)
        {
            var length  = this.GetImageResources().Length;
            var nodes   = new List<ChunkDescriptor>(length);
            for(int i = 0; i < length; i++)
            {
                var a = this.GetImageResources()[i];
                // && binds tighter than ||, so each size test applies only below 16 bits.
                if(a.GetSize() == 1299460406 && bpp < 16 ||
                   a.GetSize() == 1299460914 && bpp < 16)
                {
                    continue;
                }

                var b = a as IBinaryPayload;
                if(b != null)
                {
                    if(bpp < 16)
                    {
                        continue;
                    }

                    // At 32 bits a LayerBlock2 is kept as it is; at 16 bits a ChildrenBlock
                    // payload is replaced by a fresh LayerBlock2, which then receives the children
                    // below.
                    if(bpp != 32 || !(a is LayerBlock2))
                    {
                        if(bpp == 16 && a is ChildrenBlock)
                        {
                            a = new LayerBlock2();
                            b = (IBinaryPayload)a;
                        }
                    }

                    b.SetChildren(comX2YZs);
                }

                nodes.Add(a);
            }

            this.SetImageResources(nodes.ToArray());
        }

        this.SetIsHighBitDepth(bpp >= 16);
    }

    /// <summary>
    /// Writes each block body with the version in num, then pads it to a multiple of 4 using the
    /// same GetCrc value that ComputeResourcesLength counts. Example: a value of 10 is followed by
    /// 2 zero bytes.
    /// </summary>
    private void WriteResources(StreamContainer a, int d, short num)
    {
        if(this.GetImageResources() != null)
        {
            if(d == 16)
            {
                // At 16 bits an 8-byte zero value precedes the blocks.
                a.Write(BigEndianConverter.Int64ToBigEndianBytes(0L));
            }

            foreach(var t in this.GetImageResources())
            {
                t.WriteBody(a, num);
                int r;
                if((r = t.GetCrc() % 4) != 0)
                {
                    a.Write(new byte[4 - r]);
                }
            }
        }
    }

    /// <summary>
    /// Writes, in this order: the layer info length, the layer count, every layer record, then the
    /// image data of each layer's channels in layer and channel order, the padding and the
    /// additional info. Every record precedes any pixel data.
    /// </summary>
    private void WriteLayerRecords(StreamContainer a, int b, PsdHeader sizeInfo, long dataLenc, ImageSource[] comX2YZs)
    {
        WriteLength(a, dataLenc, sizeInfo.GetVersion());
        short num;
        if(this.GetHasMergedAlpha())
        {
            // Example: three layers with merged alpha are written as -3. The count is cast to
            // short, so it must fit 16 bits.
            num = (short)(comX2YZs.Length * -1);
        }
        else
        {
            num = (short)comX2YZs.Length;
        }

        a.Write(BigEndianConverter.Int16ToBigEndianBytes(num));
        for(int i = 0; i < comX2YZs.Length; i++)
        {
            comX2YZs[i].WriteRecord(a, (int)sizeInfo.GetVersion(), b);
        }

        for(int i = 0; i < comX2YZs.Length; i++)
        {
            var xmlFragment = comX2YZs[i];
            // Layers with no channels, including invisible ones whose encoder never ran, add no
            // image data.
            if(xmlFragment.GetChannels() == null)
            {
                continue;
            }

            for(int k = 0; k < xmlFragment.GetChannels().Length; k++)
            {
                xmlFragment.GetChannels()[k].WriteImageData(a);
            }
        }

        a.Write(this.CreateLayerPadding(comX2YZs));
        if(this.additionalInfo != null)
        {
            this.additionalInfo.WriteTo(a);
        }
        else
        {
            a.Write(new byte[4]);
        }
    }

    /// <summary>
    /// Group layers and layers whose DPI is 0 on both axes are reused as they are, with the header
    /// set on them. Every other layer gets an empty copy carrying the header, the palette and the
    /// channels produced by drawing the original through a LayerChannelEncoder. If the bounds are
    /// not visible Draw is skipped and the copy receives null channels.
    /// </summary>
    private ImageSource[] CreateLayerSources(int a, IColorPalette c, PsdHeader d, int e)
    {
        var sources = new ImageSource[this.layers.Count];
        for(int i = 0; i < this.layers.Count; i++)
        {
            var comX2YZ = this.layers[i];
            if(comX2YZ is GroupLayer || comX2YZ.GetDpiX() == 0 && comX2YZ.GetDpiY() == 0)
            {
                comX2YZ.SetHeader(d);
                sources[i] = comX2YZ;
            }
            else
            {
                var comX2YZ1 = comX2YZ.CreateEmptyCopy();
                comX2YZ1.SetHeader(d);
                comX2YZ1.SetPalette(c);
                var a2 = new LayerChannelEncoder(comX2YZ, a, c, d, e);
                if(comX2YZ.GetBounds().IsVisible)
                {
                    comX2YZ.Draw(comX2YZ.GetBounds(), a2);
                }

                comX2YZ1.SetChannels(a2.GetChannels());
                sources[i] = comX2YZ1;
            }
        }

        return sources;
    }

    /// <summary>
    /// Runs only when resources exist and some DrawableObject layer is locked. For each locked
    /// layer it saves the text plus style and setting ranges into the metadata resource through one
    /// shared TextStyleCache. The index comes from the first vector data when present; otherwise it
    /// is num2, the count of DrawableObject layers seen before it. Example: layers [other, unlocked
    /// drawable, locked drawable] give index 1.
    /// </summary>
    private void SaveTextLayers()
    {
        if(this.imageResources == null || !this.HasLockedLayer())
        {
            return;
        }

        var num  = -1;
        var b   = this.FindMetadataResource();
        if(b != null)
        {
            var textStyles = new TextStyleCache();
            var num2 = 0;
            for(int i = 0; i < this.layers.Count; i++)
            {
                var comX2YZ = this.layers[i] as DrawableObject;
                if(comX2YZ == null)
                {
                    continue;
                }

                if(comX2YZ.IsLocked())
                {
                    var blockRecord = comX2YZ.FindFirstVectorData();
                    num = blockRecord != null ? blockRecord.FindIndexByTag() : num2;
                    var array       = comX2YZ.GetCollection().GetItems();
                    var styleRanges = LayerFactory2.GetStyleRanges(array);
                    var array3      = LayerFactory2.GetSettingRanges(array);
                    var text        = LayerFactory2.GetText(array);
                    textStyles.Save(b, num, text, styleRanges, array3);
                }

                num2++;
            }
        }
    }

    /// <summary>
    /// Stops at the first DrawableObject that reports IsLocked; entries of any other type are
    /// ignored.
    /// </summary>
    private bool HasLockedLayer()
    {
        DrawableObject c = null;
        int count = this.layers.Count;
        for(int i = 0; i < count; i++)
        {
            c = this.layers[i] as DrawableObject;
            if(c == null || !c.IsLocked())
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Callers pass the header version (1 or 2), which selects the per-block header size. Each
    /// block counts its GetCrc value plus header plus padding to 4. Example: value 10 with a
    /// 12-byte header gives 10 + 12 + 2 = 24.
    /// </summary>
    private int ComputeResourcesLength(int bpp)
    {
        int num = 0;
        if(this.GetImageResources() != null)
        {
            foreach(var a in this.GetImageResources())
            {
                int value2;
                num += (value2 = a.GetCrc()) + a.GetHeaderSize(bpp);
                if(value2 % 4 != 0)
                {
                    num += 4 - value2 % 4;
                }
            }
        }

        return num;
    }

    private sealed partial class LayerChannelEncoder : IRegionFiller
    {
        /// <summary>
        /// Bits per sample; it sizes the buffers (bitDepth / 8 bytes per sample) and selects the
        /// compressors.
        /// </summary>
        private readonly int           bitDepth;
        private readonly IColorPalette palette;
        private readonly PsdHeader     header;
        /// <summary>
        /// -1 keeps each source channel's compression; any other value replaces it before
        /// GetCompression maps it.
        /// </summary>
        private readonly int           compressionOverride;
        /// <summary>
        /// Stays null until FillRegion runs with a source that has channels, so GetChannels can
        /// return null.
        /// </summary>
        private          PsdChannelInfo[] channels = null;

        public LayerChannelEncoder(ImageSource a, int b, IColorPalette c, PsdHeader d, int e)
        {
            this.source              = a;
            this.bitDepth            = b;
            this.palette             = c;
            this.header              = d;
            this.compressionOverride = e;
        }

        public PsdChannelInfo[] GetChannels() => this.channels;

        /// <summary>
        /// The steps depend on each other: CreateChannels fills the array that CreateChannelBuffers
        /// keys its buffers by, WritePixels fills those buffers and CompressChannels stores the
        /// results. The buffer size comes from rectangle a.
        /// </summary>
        public void FillRegion(Rectangle a, int[] localPoints, Point b, Point c)
        {
            if(this.source.GetChannels() == null)
            {
                return;
            }

            this.CreateChannels();
            var dictionary = this.CreateChannelBuffers(a);
            this.WritePixels(localPoints, dictionary);
            this.CompressChannels(dictionary);
        }

        /// <summary>
        /// The mask channels -2 and -3 keep the source mask bytes without recompression; every
        /// other channel is stored raw or compressed according to its already mapped compression,
        /// and any other type throws.
        /// </summary>
        private void CompressChannels(Dictionary<int, byte[]> a)
        {
            foreach(var b in this.channels)
            {
                var num = b.GetChannelId();
                if(num == -2 || num == -3)
                {
                    b.SetData(a[num]);
                }
                else
                {
                    var compression = b.GetCompression();
                    switch(compression)
                    {
                        case CompressionType3.Raw:
                            b.SetData(a[num]);
                            break;
                        case CompressionType3.RLE:
                            this.CompressRle(a[num], b);
                            break;
                        case CompressionType3.ZipWithPrediction:
                            this.CompressZip(a[num], b);
                            break;
                        default:
                            throw new NotSupportedException(ResourceStrings2.GetString(-923773128) + compression.ToString() + ResourceStrings2.GetString(-923768604));
                    }
                }
            }
        }

        /// <summary>
        /// 8-bit data uses ZipPredictionCompressor and deeper data PredictorStream, both sized to
        /// the source bounds; the channel is marked ZipWithPrediction afterwards.
        /// </summary>
        private void CompressZip(byte[] data, PsdChannelInfo b)
        {
            Rectangle rectangle = this.source.GetBounds();
            ChannelCompressor a;
            byte[] nullReal = null;
            if(this.bitDepth == 8)
            {
                a = new ZipPredictionCompressor(nullReal, rectangle.Size);
            }
            else
            {
                a = new PredictorStream(nullReal, rectangle.Size);
            }

            a.Compress(data);
            b.SetData(a.ExtractBytes());
            b.SetCompression(CompressionType3.ZipWithPrediction);
        }

        /// <summary>
        /// maxLength allows 2 bytes per row, doubled for version 2; example: 100 rows give 200 or
        /// 400. value is derived from row length and height and is doubled the same way. Sink a is
        /// copied to the stream before sink b, and the stream is disposed in finally even if
        /// encoding throws.
        /// </summary>
        private void CompressRle(byte[] data, PsdChannelInfo xmlFragment)
        {
            var stream = new StreamContainer(new System.IO.MemoryStream(), true);
            try
            {
                var bounds    = this.source.GetBounds();
                var rowLength = this.source.GetRowLength(this.bitDepth);
                int value     = RleEncoder2.Multiply(rowLength, bounds.Height);
                int maxLength = bounds.Height * 2;
                if(this.header.GetVersion() == 2)
                {
                    value     *= 2;
                    maxLength *= 2;
                }

                SpillBuffer.DataSink a;
                SpillBuffer.DataSink b;
                SpillBuffer.AllocateSinks(maxLength, value, out a, out b);
                var encoder = new RleEncoder2(value, rowLength, bounds.Height, bounds.Height, b, a, this.header.GetVersion() == 2);
                encoder.Encode(data, 0, data.Length);
                a.CopyTo(stream);
                b.CopyTo(stream);
                xmlFragment.SetData(stream.ToBytes(0L, stream.Length));
            }
            finally
            {
                ((IDisposable)stream).Dispose();
            }
        }

        /// <summary>
        /// Each packed int is split into bytes: bits 16-23, 8-15 and 0-7 feed the colour channels
        /// and bits 24-31 feed channel -1 when it exists. width is the buffer length divided by the
        /// point count, and num4 selects the last byte of each sample. Example: at 16 bits width is
        /// 2 and pixel 5 writes index 11, so only the second byte of each pair is set.
        /// </summary>
        private void WritePixels(int[] localPoints, Dictionary<int, byte[]> b)
        {
            Handler<byte[], double, int> action = ColorConverter2.GetPixelWriter(this.header.GetBitsPerChannel());
            var num = localPoints.Length;
            var width    = b[0].Length / num;
            var num3 = width - 1;
            for(int i = 0; i < num; i++)
            {
                var num4 = i * width + num3;
                int num5;
                var num6 = num5 = localPoints[i];
                var g = (byte)(num6 >> 16);
                var b2 = (byte)(num6 >> 8);
                var r = (byte)num6;
                switch(this.header.GetColorMode())
                {
                    case ColorModes.Rgb:
                        b[0][num4] = g;
                        b[1][num4] = b2;
                        b[2][num4] = r;
                        break;
                    case ColorModes.Cmyk:
                    case ColorModes.Multichannel:
                        this.WriteCmykPixel(b, g, b2, r, i, width, action);
                        break;
                    case ColorModes.Grayscale:
                    case ColorModes.Duotone:
                    {
                        // Equal components are copied; otherwise a weighted sum is used. Example:
                        // 255, 0, 0 gives round(0.2126 * 255) = 54.
                        var a = g == b2 && g == r ? g : (byte)Math.Round(0.2126 * g + 0.7152 * b2 + 0.0722 * r);
                        b[0][num4] = a;
                        break;
                    }
                    case ColorModes.Indexed:
                    {
                        // The whole packed int is matched against the palette and the index is
                        // truncated to one byte.
                        var nearestColorIndex = this.palette.GetNearestColorIndex(num5);
                        b[0][num4] = (byte)nearestColorIndex;
                        break;
                    }
                    case ColorModes.Lab:
                        // Converted through an intermediate space under D65, giving three Lab
                        // bytes for channels 0 to 2.
                        ColorConverter2.RgbToPelvilia(g, b2, r, out var num7, out var num8, out var num9, WhitePointIlluminant.D65);
                        ColorConverter2.PelviliaToLabBytes(num7, num8, num9, out byte b3, out byte b4, out byte b5, WhitePointIlluminant.D65);
                        b[0][num4] = b3;
                        b[1][num4] = b4;
                        b[2][num4] = b5;
                        break;
                    default:
                        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923768627), this.header.GetColorMode()));
                }

                if(b.ContainsKey(-1))
                {
                    var a2 = (byte)(num6 >> 24);
                    b[-1][num4] = a2;
                }
            }
        }

        /// <summary>
        /// c is the pixel index and expectedSize the offset given to the bit-depth writer. Channels
        /// hold 255 minus the ink amount. Example: 255, 0, 0 gives K = 0, C = 0, M = Y = 1, so 255,
        /// 0, 0 and K channel 255. Multichannel writes 0 to channel 3.
        /// </summary>
        private void WriteCmykPixel(Dictionary<int, byte[]> a, byte r, byte g, byte b, int c, int colorPaletteWidth, Handler<byte[], double, int> d)
        {
            double         num;
            var expectedSize = colorPaletteWidth * c;
            var num3    = r / 255.0;
            var num4    = g / 255.0;
            var num5    = b / 255.0;
            // K is one minus the largest RGB component. Pure black gives K = 1, and C, M and Y are
            // then 0.
            num = 1.0 - Math.Max(num3, Math.Max(num4, num5));
            // The guard avoids dividing by zero when K is 1.
            var num6 = num >= 1.0 ? 0.0 : (1.0 - num3 - num) / (1.0 - num);
            var num7 = num >= 1.0 ? 0.0 : (1.0 - num4 - num) / (1.0 - num);
            var num8 = num >= 1.0 ? 0.0 : (1.0 - num5 - num) / (1.0 - num);
            d(a[0], 255.0 - num6 * 255.0, expectedSize);
            d(a[1], 255.0 - num7 * 255.0, expectedSize);
            d(a[2], 255.0 - num8 * 255.0, expectedSize);
            if(this.header.GetColorMode() == ColorModes.Cmyk)
            {
                d(a[3], 255.0 - num * 255.0, expectedSize);
            }
            else
            {
                d(a[3], 0.0, expectedSize);
            }
        }

        /// <summary>
        /// Mask channels -2 and -3 reuse the source mask data, the last source channel with each id
        /// winning. Other channels get zeroed buffers of width x height x bytes per sample, e.g. 10
        /// x 10 at 16 bits is 200 bytes. Channel ids must be distinct because Dictionary.Add throws
        /// on a repeat.
        /// </summary>
        private Dictionary<int, byte[]> CreateChannelBuffers(Rectangle a)
        {
            PsdChannelInfo userMask     = null;
            PsdChannelInfo realUserMask = null;
            for(int i = 0; i < this.source.GetChannels().Length; i++)
            {
                var channel = this.source.GetChannels()[i];
                if(channel.GetChannelId() == -2)
                {
                    userMask = channel;
                }
                else if(channel.GetChannelId() == -3)
                {
                    realUserMask = channel;
                }
            }

            var dictionary = new Dictionary<int, byte[]>();
            for(int i = 0; i < this.channels.Length; i++)
            {
                var channel = this.channels[i];
                if(channel.GetChannelId() == -2)
                {
                    dictionary.Add(-2, userMask.GetData());
                }
                else if(channel.GetChannelId() == -3)
                {
                    dictionary.Add(-3, realUserMask.GetData());
                }
                else
                {
                    var array = MemoryUtility.AllocateArray((long)(a.Width * a.Height * (this.bitDepth / 8)));
                    if(array == null)
                    {
                        // A null allocation is reported as PsdImageException rather than failing
                        // later on a null buffer.
                        throw new PsdImageException(ResourceStrings2.GetString(-923768729));
                    }

                    dictionary.Add(channel.GetChannelId(), array);
                }
            }

            return dictionary;
        }

        /// <summary>
        /// The array holds one slot per negative-id source channel plus the colour channel count.
        /// Source channels with ids up to count - 1 are copied with mapped compression; remaining
        /// slots get ids above the highest one copied. Example: RGB with source ids -1, 0, 1 gives
        /// four slots and adds id 2. With no source channels the ids start at 0.
        /// </summary>
        private void CreateChannels()
        {
            var sourceChannels = this.source.GetChannels();
            int maskCount = 0;
            for(int i = 0; i < sourceChannels.Length; i++)
            {
                if(sourceChannels[i].GetChannelId() < 0)
                {
                    maskCount++;
                }
            }

            int colorChannelCount = this.GetColorChannelCount();
            this.channels = new PsdChannelInfo[maskCount + colorChannelCount];
            short maxId = 0;
            int index = 0;
            for(int i = 0; i < sourceChannels.Length; i++)
            {
                var sourceChannel = sourceChannels[i];
                short id = sourceChannel.GetChannelId();
                if(id <= colorChannelCount - 1)
                {
                    var channel = new PsdChannelInfo();
                    channel.SetChannelId(id);
                    channel.SetCompression(this.GetCompression(sourceChannel.GetCompression()));
                    this.channels[index++] = channel;
                    if(id > maxId)
                    {
                        maxId = id;
                    }
                }
            }

            for(; index < maskCount + colorChannelCount; index++)
            {
                short id;
                if(sourceChannels.Length == 0)
                {
                    id = maxId++;
                }
                else
                {
                    id = ++maxId;
                }

                var channel = new PsdChannelInfo();
                channel.SetChannelId(id);
                channel.SetCompression(this.GetCompression(CompressionType3.Raw));
                this.channels[index] = channel;
            }
        }

        /// <summary>
        /// Example: override -1, source RLE and 16 bits give ZipWithPrediction. Any numeric value
        /// above 1 first becomes RLE.
        /// </summary>
        private CompressionType3 GetCompression(CompressionType3 compression)
        {
            var result = (CompressionType3)(this.compressionOverride == -1 ? (short)compression : (short)this.compressionOverride);
            result = (short)result > 1 ? CompressionType3.RLE : result;
            return this.bitDepth >= 16 && result == CompressionType3.RLE ? CompressionType3.ZipWithPrediction : result;
        }

        /// <summary>
        /// The header channel count must lie in the range for the colour mode, which allows one
        /// channel beyond the colour channels: 3 to 4 for RGB and Lab, 4 to 5 for CMYK and
        /// Multichannel, 1 to 2 for Grayscale and Duotone. Indexed only rejects counts above 1, and
        /// other modes throw NotSupportedException.
        /// </summary>
        private int GetColorChannelCount()
        {
            short num = this.header.GetChannelCount();
            var colorMode = this.header.GetColorMode();
            int num2;
            switch(colorMode)
            {
                default:
                    throw new NotSupportedException(ResourceStrings2.GetString(-923768552) + colorMode.ToString() + ResourceStrings2.GetString(-923768126));
                case ColorModes.Rgb:
                case ColorModes.Lab:
                    if(num < 3 || num > 4)
                    {
                        throw new PsdImageException(ResourceStrings2.GetString(-923768748));
                    }

                    num2 = 3;
                    break;
                case ColorModes.Cmyk:
                case ColorModes.Multichannel:
                    if(num < 4 || num > 5)
                    {
                        throw new PsdImageException(ResourceStrings2.GetString(-923768338));
                    }

                    num2 = 4;
                    break;
                case ColorModes.Grayscale:
                case ColorModes.Duotone:
                    if(num < 1 || num > 2)
                    {
                        throw new PsdImageException(ResourceStrings2.GetString(-923768434));
                    }

                    num2 = 1;
                    break;
                case ColorModes.Indexed:
                    if(num > 1)
                    {
                        throw new PsdImageException(ResourceStrings2.GetString(-923768529));
                    }

                    num2 = 1;
                    break;
            }

            return num2;
        }
    }
}
