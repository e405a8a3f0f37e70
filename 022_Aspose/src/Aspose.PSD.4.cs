/*
 * Groups several unrelated internal helpers for reading and rendering image data. DocumentReader
 * locates a start offset near the end of a stream, follows a chain of records from it, and then
 * indexes the descriptors those records hold. Other classes decode a gradient layer resource,
 * blend channels by linear burn, turn 8-bit gray into CMYK, apply an adjustment layer to a pixel
 * block, and decode JPEG-compressed TIFF tiles into a caller's loader. PagedMemoryStream stores
 * its bytes in fixed-size pages, optionally compressed. ArrayValue2 and SettingsBase are small
 * value and lookup holders.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads a structured document in two passes: first the chain of records starting at the offset
/// found in the trailer, then a walk over every record to index what they refer to.
/// </summary>
internal sealed class DocumentReader
{
    /// <summary>
    /// Passed to RecordReader.ReadRecord for each record.
    /// </summary>
    private TokenCharTables tokenTables;

    public DocumentReader()
    {
        this.tokenTables = new TokenCharTables();
    }

    public string ReadSignature(StreamContainer stream)
    {

        // The signature is read from the very start of the stream, whatever position earlier reads
        // left behind.
        stream.Position = 0;

        return StreamHelper2.ReadUntilDefaultEncoding(stream, StringTable.DecodeString(2109502555), false);
    }

    public ResourceRegistry ReadLayers(StreamContainer stream)
    {
        ResourceRegistry fileStructure = new ResourceRegistry(stream);
        // Reading starts at the offset parsed from the text near the end of the stream.
        long num = this.ReadStartOffset(stream);
        while (true)
        {
            // A null record ends the chain.
            ItemContainerBase item = RecordReader.ReadRecord(num, stream, this.tokenTables);
            if (item == null)
                break;
            fileStructure.AddItem(item);
            // Each record's owner names where the next record starts. The first key is checked
            // before the second, so when both are present the first one's offset is followed.
            if (item.GetOwner().GetEntries().ContainsKey(StringTable.DecodeString(2109491911)))
            {
                num = ((ColorSpaceType2)(object)item.GetOwner().GetEntries().GetEntry(StringTable.DecodeString(2109491911))).GetLongValue();
            }
            else
            {
                // With neither key present there is no next offset, so the chain ends after this
                // record.
                if (!item.GetOwner().GetEntries().ContainsKey(StringTable.DecodeString(2109491953)))
                    break;
                num = ((ColorSpaceType2)(object)item.GetOwner().GetEntries().GetEntry(StringTable.DecodeString(2109491953))).GetLongValue();
            }
        }
        // References are resolved only after every record in the chain has been added, so a lookup
        // can reach records that appear later in the stream.
        this.ResolveReferences(fileStructure, stream);
        return fileStructure;
    }

    private long ReadStartOffset(StreamContainer stream)
    {
        // The search begins 64 bytes before the end, so the marker must lie within the last 64
        // bytes.
        stream.Position = stream.Length - 64L;
        StreamHelper2.SeekToMarker(stream, StringTable.DecodeString(2109491964), false);
        // After the marker is found, the position steps back 30 bytes, skips forward past a second
        // delimiter, and then reads the text that ends at the first marker.
        stream.Position -= 30L;
        StreamHelper2.ReadUntilDefaultEncoding(stream, StringTable.DecodeString(2109491944), true);
        string str = StreamHelper2.ReadUntilDefaultEncoding(stream, StringTable.DecodeString(2109491964), false);
        long result;
        // Text that does not parse as a long, such as an empty or non-numeric field, raises
        // AiParseException instead of returning a default offset.
        if (!long.TryParse(str, out result))
            throw new AiParseException(StringTable.DecodeString(2109491736));
        return result;
    }

    /// <summary>
    /// Visits every row of every grid in every record. DimensionPair2 rows are added as records.
    /// ProfileBindingBase rows are registered under a key built from their subtype, and only the
    /// first row registered for a given key is kept.
    /// </summary>
    private void ResolveReferences(ResourceRegistry fileStructure, StreamContainer streamContainer)
    {
        for (int index1 = 0; index1 < fileStructure.GetItemCount(); ++index1)
        {
            ItemContainerBase fileBlock = fileStructure.GetItem(index1);
            for (int index2 = 0; index2 < fileBlock.GetItemCount(); ++index2)
            {
                ItemGridList grid = fileBlock.GetItem(index2);
                for (int index3 = 0; index3 < grid.GetRows(); ++index3)
                {
                    ProfileBase descInfo = grid.GetItem(index3);
                    if ((object)descInfo is DimensionPair2)
                    {
                        fileStructure.AddRecord((DimensionPair2)(object)descInfo);
                    }
                    else if ((object)descInfo is ProfileBindingBase)
                    {
                        string key = string.Empty;
                        if ((object)descInfo is BigEndianDescriptor)
                        {
                            BigEndianDescriptor descriptor = (BigEndianDescriptor)(object)descInfo;
                            // For this subtype the key joins the record count read at the
                            // descriptor's offset, a separator and the descriptor's index.
                            int num = LayerLoader.ReadRecordCount(descriptor.GetOffset(), streamContainer);
                            key = num.ToString() + StringTable.DecodeString(2109491798) + descriptor.GetIndex();
                        }
                        else if ((object)descInfo is IntPair)
                        {
                            IntPair pair = (IntPair)(object)descInfo;
                            // For this subtype, Width plus a suffix names an entry that must
                            // resolve to a ResourceSource. That source then maps Height to a block
                            // key, and the suffix is added again to form the key.
                            string str = pair.Width() + StringTable.DecodeString(2109503135);
                            ResourceSource source = (object)fileStructure.Resolve(str) as ResourceSource;
                            key = source.GetBlockKey(pair.Height()) + StringTable.DecodeString(2109503135);
                        }
                        // Duplicate keys are ignored, so the earliest matching descriptor in walk
                        // order stays registered.
                        if (!fileStructure.HasEntry(key))
                        {
                            fileStructure.Register(key, (ProfileBindingBase)(object)descInfo);
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// Feeds ARGB pixel blocks through an adjustment layer. When a region smaller than the block is
/// set, it adjusts only the part of the block inside that region.
/// </summary>
internal sealed class AdjustmentLayerPixelLoader : IPartialArgb32PixelLoader
{
    private readonly AdjustmentLayer adjustmentLayer;
    private Rectangle region;

    public AdjustmentLayerPixelLoader(AdjustmentLayer adjustmentLayer, Rectangle rectangle)
    {
        this.adjustmentLayer = adjustmentLayer;
        this.region = rectangle;
    }

    public AdjustmentLayerPixelLoader(AdjustmentLayer adjustmentLayer)
    {
        this.adjustmentLayer = adjustmentLayer;
        // Rectangle.Empty means no region, so every block is passed to the layer unchanged in
        // size.
        this.region = Rectangle.Empty;
    }

    public void Process(Rectangle rect, int[] data, Point position, Point size)
    {
        using (ExportScopeFactory.CreateScope())
        {
            // The sub-region path is taken only when the region is set and is strictly narrower
            // and strictly shorter than the incoming block. Otherwise the whole block is adjusted
            // in place.
            if (!this.region.IsEmpty && this.region.Width < rect.Width && this.region.Height < rect.Height)
            {
                try
                {
                    Rectangle rectangle = Rectangle.Intersect(rect, this.region);
                    // The scratch buffer is sized by the region rather than by the intersection,
                    // so it is at least large enough for the intersecting pixels.
                    int[] data1 = new int[this.region.Width * this.region.Height];
                    ImageBlender.CopySubRegion(data, rect, data1, rectangle);
                    Point position1 = new Point(rectangle.Left, rectangle.Top);
                    Point size1 = new Point(rectangle.Right, rectangle.Bottom);
                    this.adjustmentLayer.ApplyToPixels(rectangle, data1, position1, size1);
                    // The adjusted pixels are copied back into the caller's array at their place
                    // in the block.
                    ImageBlender.CopyIntersectingPixels(data, rect, data1, rectangle);
                    return;
                }
                catch (OutOfMemoryException)
                {
                    this.adjustmentLayer.ApplyToPixels(rect, data, position, size);
                    return;
                }
            }
            this.adjustmentLayer.ApplyToPixels(rect, data, position, size);
        }
    }
}

/// <summary>
/// Inherited is false, so a type deriving from a marked type does not carry the alias itself.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = false)]
internal sealed class TypeAliasAttribute : Attribute
{
    private string alias;

    public TypeAliasAttribute()
    {
    }

    public TypeAliasAttribute(string namespaceName)
    {
        this.alias = namespaceName;
    }

    public string Alias
    {
        get
        {
            return this.alias;
        }
        set
        {
            this.alias = value;
        }
    }
}

/// <summary>
/// Linear burn: backdrop plus source minus 255, clamped to 0..255. For example, 200 and 100 give
/// 45, while 100 and 100 give -55 and clamp to 0.
/// </summary>
internal sealed class LinearBurnBlend : BlendModeBase
{
    public LinearBurnBlend()
      : base(BlendMode.LinearBurn)
    {
    }

    public override byte Blend(byte backDrop, byte src, byte first, byte last, byte last1)
    {
        int val1 = (int)backDrop + (int)src - (int)byte.MaxValue;
        if (val1 < 0)
            val1 = 0;
        else if (val1 > (int)byte.MaxValue)
            val1 = (int)byte.MaxValue;
        byte result = (byte)val1;
        // The raw blend result is then mixed with the backdrop by ApplyOpacity, using the
        // remaining arguments in the order shown.
        return this.ApplyOpacity(backDrop, result, last, last1, first);
    }
}

/// <summary>
/// Parses a gradient layer resource from a big-endian stream, whose first eight bytes identify it.
/// </summary>
internal sealed class GradientResourceLoader2 : ILayerResourceLoader
{
    public GradientResourceLoader2()
    {
    }

    public bool CanLoad(StreamContainer streamContainer, int length)
    {
        // A stream shorter than eight bytes is rejected without comparing anything.
        bool flag = false;
        byte[] numArray = new byte[8];
        if (streamContainer.Read(numArray) == 8)
        {
            int num1 = BigEndianConverter.ReadInt32((IList<byte>)numArray, 0);
            int num2 = BigEndianConverter.ReadInt32((IList<byte>)numArray, 4);
            // Both big-endian 32-bit words must match fixed constants for this loader to accept
            // the data.
            flag = num1 == 943868237 && 1735550061 == num2;
        }
        return flag;
    }

    public LayerResource Load(StreamContainer streamContainer, int length)
    {
        // The block size sits right after the eight identifying bytes, so parsing restarts at
        // absolute offset 8 regardless of where CanLoad left the stream.
        byte offset = 8;
        streamContainer.Seek(offset, SeekOrigin.Begin);
        byte[] sizeBytes = PsdStringIO.ReadBytes(streamContainer, 4L);
        int size = BigEndianConverter.ReadInt32((IList<byte>)sizeBytes, 0);
        // A negative size, or a block that would run past the end of the stream, raises
        // InvalidDataException before any field is read.
        if (size < 0 || (long)offset + 4L + (long)size > streamContainer.Length)
            throw new System.IO.InvalidDataException();
        byte[] versionBytes = PsdStringIO.ReadBytes(streamContainer, 2L);
        int version = BigEndianConverter.ReadUInt16(versionBytes, 0L);
        GrdmResource gradientResource = new GrdmResource(version);
        gradientResource.Reverse = System.BitConverter.ToBoolean(PsdStringIO.ReadBytes(streamContainer, 1L), 0);
        gradientResource.Dither = System.BitConverter.ToBoolean(PsdStringIO.ReadBytes(streamContainer, 1L), 0);
        // The interpolation method field is present only for versions 3 and up. An undefined
        // numeric value falls back to Classic instead of failing.
        if ((int)gradientResource.PsdVersion >= 3)
        {
            uint uint32 = BigEndianConverter.ReadUInt32(PsdStringIO.ReadBytes(streamContainer, 4L), 0L);
            gradientResource.InterpolationMethod = System.Enum.IsDefined(typeof(InterpolationMethod), (object)uint32) ? (InterpolationMethod)uint32 : InterpolationMethod.Classic;
        }
        gradientResource.GradientName = PsdStringIO.ReadSwappedUnicodeString(streamContainer).Replace(StringTable.DecodeString(2109579731), string.Empty);
        byte[] numArray = PsdStringIO.ReadBytes(streamContainer, 2L);
        short num1 = BigEndianConverter.ReadInt16(numArray, 0);
        // Each color stop takes 20 bytes: 4 location, 4 midpoint, 2 color mode, four 2-byte
        // components and 2 skipped bytes. The count is checked against the bytes remaining. A
        // negative count passes the check and the loop then does not run.
        if ((long)num1 * 20L > streamContainer.Length - streamContainer.Position)
            throw new System.IO.InvalidDataException();
        List<IGradientColorPoint> colorPoints = PointListConverter.ToColorList((IGradientColorPoint[])null);
        // Indexing is 1-based, so the loop runs exactly num1 times. With a count of zero,
        // ColorPoints is not assigned here at all.
        for (int index = 1; index <= (int)num1; ++index)
        {
            GradientColorPoint gradientColorPoint = new GradientColorPoint()
            {
                RawColor = new Aspose.PSD.FileFormats.Psd.Core.RawColor.RawColor(PixelDataFormat.Rgba64Bpp, (short)0)
            };
            byte[] source1 = PsdStringIO.ReadBytes(streamContainer, 4L);
            gradientColorPoint.Location = BigEndianConverter.ReadInt32((IList<byte>)source1, 0);
            byte[] source2 = PsdStringIO.ReadBytes(streamContainer, 4L);
            gradientColorPoint.MedianPointLocation = BigEndianConverter.ReadInt32((IList<byte>)source2, 0);
            byte[] source3 = PsdStringIO.ReadBytes(streamContainer, 2L);
            gradientColorPoint.RawColor.ColorMode = BigEndianConverter.ReadInt16(source3, 0);
            // Components are stored in the order 1, 2, 3 and then 0, not in array order.
            gradientColorPoint.RawColor.Components[1].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
            gradientColorPoint.RawColor.Components[2].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
            gradientColorPoint.RawColor.Components[3].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
            gradientColorPoint.RawColor.Components[0].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
            colorPoints.Add(gradientColorPoint);
            // The array is rebuilt after every stop, so after the last pass it holds all stops.
            gradientResource.ColorPoints = colorPoints.ToArray();
            streamContainer.Seek(2L, SeekOrigin.Current);
        }
        byte[] numArray1 = PsdStringIO.ReadBytes(streamContainer, 2L);
        short num2 = BigEndianConverter.ReadInt16(numArray1, 0);
        // Each transparency stop takes 10 bytes: 4 location, 4 midpoint and 2 opacity.
        if ((long)num2 * 10L > streamContainer.Length - streamContainer.Position)
            throw new System.IO.InvalidDataException();
        List<IGradientTransparencyPoint> transparencyPoints = PointListConverter.ToTransparencyList((IGradientTransparencyPoint[])null);
        for (int index = 1; index <= (int)num2; ++index)
        {
            GradientTransparencyPoint transparencyPoint = new GradientTransparencyPoint();
            byte[] source1 = PsdStringIO.ReadBytes(streamContainer, 4L);
            transparencyPoint.Location = BigEndianConverter.ReadInt32((IList<byte>)source1, 0);
            byte[] source2 = PsdStringIO.ReadBytes(streamContainer, 4L);
            transparencyPoint.MedianPointLocation = BigEndianConverter.ReadInt32((IList<byte>)source2, 0);
            byte[] source3 = PsdStringIO.ReadBytes(streamContainer, 2L);
            transparencyPoint.Opacity = BigEndianConverter.ReadInt16(source3, 0);
            transparencyPoints.Add(transparencyPoint);
            gradientResource.TransparencyPoints = transparencyPoints.ToArray();
        }
        byte[] source4 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.ExpansionCount = BigEndianConverter.ReadInt16(source4, 0);
        byte[] numArray2 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.Interpolation = BigEndianConverter.ReadInt16(numArray2, 0);
        byte[] numArray3 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.SetReservedValue(BigEndianConverter.ReadInt16(numArray3, 0));
        byte[] source5 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.GradientMode = (GradientKind)BigEndianConverter.ReadInt16(source5, 0);
        byte[] source6 = PsdStringIO.ReadBytes(streamContainer, 4L);
        gradientResource.RndNumberSeed = BigEndianConverter.ReadInt32((IList<byte>)source6, 0);
        byte[] source7 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.ShowTransparency = BigEndianConverter.ReadInt16(source7, 0);
        byte[] source8 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.UseVectorColor = BigEndianConverter.ReadInt16(source8, 0);
        byte[] source9 = PsdStringIO.ReadBytes(streamContainer, 4L);
        gradientResource.Roughness = BigEndianConverter.ReadInt32((IList<byte>)source9, 0);
        byte[] source10 = PsdStringIO.ReadBytes(streamContainer, 2L);
        gradientResource.ColorModel = BigEndianConverter.ReadInt16(source10, 0);
        // The minimum and maximum colors use the same 1, 2, 3, 0 component order as the color
        // stops.
        gradientResource.MinimumColor.Components[1].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MinimumColor.Components[2].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MinimumColor.Components[3].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MinimumColor.Components[0].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MaximumColor.Components[1].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MaximumColor.Components[2].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MaximumColor.Components[3].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        gradientResource.MaximumColor.Components[0].Value = BigEndianConverter.ReadUInt16(PsdStringIO.ReadBytes(streamContainer, 2L), 0L);
        streamContainer.Seek(2L, SeekOrigin.Current);
        streamContainer.Seek(2L, SeekOrigin.Current);
        // The stream is left at the end of the block declared by size, whatever the fields above
        // consumed. For example, size 100 leaves the position at 8 + 4 + 100 = 112.
        streamContainer.Seek(offset + 4 + size, SeekOrigin.Begin);
        return (LayerResource)gradientResource;
    }
}

/// <summary>
/// Converts rows of one-byte gray samples into four-byte CMYK pixels.
/// </summary>
internal sealed class Cmyk8Converter : PixelConverterBase
{
    public Cmyk8Converter()
    {
    }

    protected override void ConvertRow(
      byte[] src,
      int srcOffset,
      int pixelStride,
      int w,
      int h,
      byte[] dest,
      int offset,
      int destStride)
    {
        // Each source row begins rowStride bytes after the previous one, while each destination
        // row begins destStride bytes after the previous one, at the given offset.
        for (int index1 = 0; index1 < h; ++index1)
        {
            int index2 = srcOffset + this.rowStride * index1;
            int num1 = index1 * destStride + offset;
            for (int index3 = 0; index3 < w; ++index3)
            {
                byte gray = src[index3 + index2];
                // All three channels start equal, so black equals 1 - gray/255 and after black
                // removal cyan, magenta and yellow are always 0: gray 0 gives 0,0,0,255 and gray
                // 255 gives 0,0,0,0.
                double yellow = 1d - gray / 255d;
                double cyan = 1d - gray / 255d;
                double magenta = 1d - gray / 255d;
                double black = Math.Min(Math.Min(Math.Min(1d, cyan), magenta), yellow);
                // A black value within 0.001 of full takes this branch, which avoids dividing by 1
                // - black when it is near zero.
                if (Math.Abs(black - 1d) < 0.001)
                {
                    cyan = 0d;
                    magenta = 0d;
                    yellow = 0d;
                }
                else
                {
                    cyan = (cyan - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    yellow = (yellow - black) / (1d - black);
                }
                // Each channel is scaled to 0..255 and clamped before the cast, so rounding error
                // cannot wrap a byte.
                dest[num1++] = (byte)Math.Max(0d, Math.Min(255d, 255d * cyan));
                dest[num1++] = (byte)Math.Max(0d, Math.Min(255d, 255d * magenta));
                dest[num1++] = (byte)Math.Max(0d, Math.Min(255d, 255d * yellow));
                dest[num1++] = (byte)Math.Max(0d, Math.Min(255d, 255d * black));
            }
        }
    }
}

/// <summary>
/// An in-memory stream whose bytes live in 65536-byte pages. Only one page at a time is held
/// expanded as currentPage. When compression is on, pages other than the current one are stored
/// encoded.
/// </summary>
internal sealed class PagedMemoryStream : System.IO.Stream
{
    private readonly bool compressPages;
    private long length;
    /// <summary>
    /// Grows as positions are touched. Entries stay null until their page is first left, so
    /// unwritten pages allocate nothing.
    /// </summary>
    private readonly List<byte[]> pages = new List<byte[]>();
    private byte[] currentPage;
    private long position;
    /// <summary>
    /// Position 70000, for example, falls in page 1 at page offset 70000 - 65536 = 4464.
    /// </summary>
    private long pageSize = 65536;
    /// <summary>
    /// Starts at -1 so that the first GetCurrentPage call always loads a page.
    /// </summary>
    private int currentPageIndex = -1;

    public PagedMemoryStream()
      : this((byte[])null, false)
    {
    }

    public PagedMemoryStream(byte[] buf)
      : this(buf, false)
    {
    }

    public PagedMemoryStream(bool compress)
      : this((byte[])null, compress)
    {
    }

    public PagedMemoryStream(byte[] buf, bool compress)
    {
        this.compressPages = compress;
        if (buf != null)
            this.Write(buf, 0, buf.Length);
        // Writing the initial buffer moves the position to its end, so it is reset to 0 for the
        // caller.
        this.Position = 0L;
    }

    private byte[] GetCurrentPage()
    {
        int index = (int)(this.Position / this.pageSize);
        // Pages are appended until the page at the position exists.
        while (this.pages.Count <= index)
            this.pages.Add((byte[])null);
        // Switching pages first stores the outgoing page back into the list, encoded when
        // compression is on. The latest bytes of the current page exist only in currentPage until
        // this happens.
        if (this.currentPageIndex != index)
        {
            if (this.compressPages)
            {
                if (this.currentPage != null)
                    this.pages[this.currentPageIndex] = CompressedStream.EncodeBytes(this.currentPage);
                // A page that was never stored starts as a fresh zero-filled array.
                this.currentPage = this.pages[index] != null ? CompressedStream.DecodeBytes(this.pages[index]) : new byte[this.pageSize];
            }
            else
            {
                if (this.currentPage != null)
                    this.pages[this.currentPageIndex] = this.currentPage;
                this.currentPage = this.pages[index] != null ? this.pages[index] : new byte[this.pageSize];
            }
            this.currentPageIndex = index;
        }
        return this.currentPage;
    }

    private int GetPageOffset()
    {
        return (int)(this.Position % this.pageSize);
    }

    public override bool CanRead => true;

    /// <summary>
    /// Seeking is reported as unsupported. Callers move through the stream by setting Position
    /// directly.
    /// </summary>
    public override bool CanSeek => false;

    public override bool CanWrite => true;

    public override long Length => this.length;

    public override long Position
    {
        get => this.position;
        set => this.position = value;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // The offset argument is taken as the stream position to read from. Data is copied into
        // the buffer starting at index 0.
        this.Position = (long)offset;
        // The count is clamped to the bytes left before Length, so reads near the end return fewer
        // bytes.
        count = (int)Math.Min((long)count, this.length - this.Position);
        int index = 0;
        do
        {
            // Each pass copies at most the rest of the current page, so a read that crosses a page
            // boundary is split into pieces.
            int num = (int)Math.Min((long)count, this.pageSize - (long)this.GetPageOffset());
            Buffer.BlockCopy((Array)this.GetCurrentPage(), this.GetPageOffset(), (Array)buffer, index, num);
            count -= num;
            index += num;
            this.Position += (long)num;
        }
        while (count > 0);
        return index;
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin) => throw new NotSupportedException();

    /// <summary>
    /// Changing the length does not allocate or clear pages. It only moves the end that reads
    /// respect.
    /// </summary>
    public override void SetLength(long value) => this.length = value;

    public override void Write(byte[] buffer, int offset, int count)
    {
        do
        {
            // Writes are split at page boundaries. For example, 100 bytes at position 65500 become
            // 36 bytes into page 0 and 64 bytes into page 1.
            int val1 = Math.Min(count, (int)(this.pageSize - (long)this.GetPageOffset()));
            // Length only grows here. Overwriting earlier bytes leaves it unchanged.
            this.SetLength(Math.Max(this.length, this.Position + (long)val1));
            Buffer.BlockCopy((Array)buffer, offset, (Array)this.GetCurrentPage(), this.GetPageOffset(), val1);
            count -= val1;
            offset += val1;
            this.Position += (long)val1;
        }
        while (count > 0);
    }

    public override int ReadByte()
    {
        int num;
        // At or past Length the result is -1, following the Stream convention for end of data.
        if (this.Position >= this.Length)
        {
            num = -1;
        }
        else
        {
            // The indexer reads through Read, which sets Position to the index and then advances
            // it by one, so Position ends just past the byte returned.
            num = (int)this[(int)this.Position];
        }
        return num;
    }

    public override void WriteByte(byte value)
    {
        this.SetLength(Math.Max(this.length, this.Position + 1L));
        // The current page is fetched after Length is updated. A single byte always fits within
        // one page.
        this.GetCurrentPage()[this.GetPageOffset()] = value;
        ++this.Position;
    }

    public override void Flush()
    {
    }

    public byte this[int index]
    {
        get
        {
            byte[] buffer = new byte[1];
            // The index is passed as Read's offset, which Read uses as the stream position.
            this.Read(buffer, index, 1);
            return buffer[0];
        }
    }

    /// <summary>
    /// Copies the whole stream from position 0 and then restores the caller's position.
    /// </summary>
    public byte[] ToArray()
    {
        long position = this.Position;
        this.Position = 0L;
        byte[] buffer = new byte[this.Length];
        this.Read(buffer, 0, (int)this.Length);
        this.Position = position;
        return buffer;
    }
}

/// <summary>
/// A descriptor of kind 11 that refers to one element of a possibly multi-dimensional Array, chosen
/// by its index array.
/// </summary>
internal sealed class ArrayValue2 : TypedDescriptorBase
{
    private Array array;
    private int[] indices;

    public ArrayValue2()
      : base(11)
    {
    }

    public Array GetArray() => this.array;

    public void SetArray(Array value) => this.array = value;

    public int[] GetIndices() => this.indices;

    public void SetIndices(int[] value) => this.indices = value;

    public override object GetValue2()
    {
        // Reads the element at the stored indices, so the index array needs one entry per
        // dimension of the array.
        return this.GetArray().GetValue(this.GetIndices());
    }

    public override void SetValue(object value)
    {
        this.GetArray().SetValue(value, this.GetIndices());
    }

    /// <summary>
    /// The copy refers to the same Array and the same index array. A SetValue through either
    /// descriptor changes the element seen by both.
    /// </summary>
    public override ValueNode2 Clone()
    {
        ArrayValue2 copy = new ArrayValue2();
        copy.SetArray(this.GetArray());
        copy.SetIndices(this.GetIndices());
        copy.ValueType(this.ValueType());
        copy.SetTag(this.GetTag());
        return (ValueNode2)copy;
    }

    public override ValueNode2 CopyFrom(ValueNode2 source)
    {
        this.SetTag(source.GetTag());
        // Only another kind-11 descriptor can be copied from. Any other kind raises
        // ArgumentOutOfRangeException.
        if (source.GetKind() != (byte)11)
            throw new ArgumentOutOfRangeException();
        ArrayValue2 other = (ArrayValue2)source;
        this.SetArray(other.GetArray());
        this.SetIndices(other.GetIndices());
        this.ValueType(other.ValueType());
        return (ValueNode2)this;
    }

    /// <summary>
    /// Compatible means the same Array instance, compared by reference, and equal index arrays. A
    /// non-ArrayValue2 argument fails at the cast.
    /// </summary>
    public override bool IsCompatible(TypedDescriptorBase other)
    {
        ArrayValue2 otherArray = (ArrayValue2)other;
        return (object)this.GetArray() == (object)otherArray.GetArray() && IntArrayComparer.ArraysEqual(this.GetIndices(), otherArray.GetIndices());
    }
}

/// <summary>
/// Loads a region of a tiled TIFF whose tiles are JPEG streams. Each tile is decoded on its own and
/// its pixels go to the shared loader at the tile's position in the image.
/// </summary>
internal sealed class TiffTileLoader3 : IRegionSetter, IRegionDataProvider, IInfoHolder
{
    private readonly RawDataSettings settings;
    private readonly RawDataSettings actualSettings;
    private readonly IPartialRawDataLoader loader;
    private readonly TiffStreamReader tiffStreamReader;
    /// <summary>
    /// When present, this supplies the Huffman and quantization tables shared by the tiles.
    /// </summary>
    private readonly byte[] abbreviatedStreamData;
    private readonly uint[] tileOffsets;
    private readonly TiffPhotometrics photometric;
    private readonly int tilesAcross;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private readonly IBinaryMetadata serverSideInterface;
    private readonly BlockKind loadOptions;

    public TiffTileLoader3(
      IBinaryMetadata serverSideInterface,
      TiffStreamReader tiffStreamReader,
      byte[] abbreviatedStreamData,
      RawDataSettings settings,
      RawDataSettings actual,
      IPartialRawDataLoader loader,
      BlockKind loadOptions)
    {
        this.serverSideInterface = serverSideInterface;
        this.tiffStreamReader = tiffStreamReader;
        this.abbreviatedStreamData = abbreviatedStreamData;
        this.settings = settings;
        this.actualSettings = actual;
        this.loader = loader;
        this.loadOptions = loadOptions;
        this.tileOffsets = serverSideInterface.GetTileOffsets();
        this.tilesAcross = serverSideInterface.GetTilesAcross();
        this.tileWidth = serverSideInterface.GetTileWidth();
        this.tileHeight = serverSideInterface.GetTileHeight();
        this.photometric = serverSideInterface.GetTiffOptions().Photometric;
    }

    public BlockKind Options() => this.loadOptions;

    public void Options(BlockKind value)
    {
    }

    public void SetRegion(Rectangle clipBox)
    {
        // TileRegionProcessor works out which tiles the clip box covers and calls GetRegionBytes
        // for each of them. The actual settings are used when given, otherwise the requested ones.
        new TileRegionProcessor(this.tilesAcross, this.tileWidth, this.tileHeight, this.loader, this.actualSettings != null ? this.actualSettings : this.settings, this.serverSideInterface.GetLoadOptions()).ProcessRegion(clipBox, (IRegionDataProvider)this);
    }

    public byte[] GetRegionBytes(int streamIndex, int column, int row, Rectangle bounds)
    {
        // A tile's pixel origin is its column and row times the tile size. For example, column 2
        // and row 1 with 256-pixel tiles give the point (512, 256).
        int x = column * this.tileWidth;
        int y = row * this.tileHeight;
        JpegLoadOptions fileLoadOptions = new JpegLoadOptions();
        fileLoadOptions.SetColorMode(PhotometricMapper.ToColorMode(this.photometric));
        JpegLoadOptions jpegOptions = fileLoadOptions;
        if (this.abbreviatedStreamData != null)
        {
            // Two separate readers over the same bytes let the Huffman and quantization table
            // readers each start from the beginning of the data.
            using (BigEndianStreamContainer huffmanReader = new BigEndianStreamContainer((System.IO.Stream)new System.IO.MemoryStream(this.abbreviatedStreamData), true))
            {
                using (BigEndianStreamContainer quantizationReader = new BigEndianStreamContainer((System.IO.Stream)new System.IO.MemoryStream(this.abbreviatedStreamData), true))
                {
                    EntropyTable[] huffmanTables = JpegScanDecoder.ReadHuffmanTables(huffmanReader);
                    QuantizationTable[] quantizationTables = JpegScanDecoder.ReadQuantTables(quantizationReader);
                    jpegOptions.SetEntropyTables(huffmanTables);
                    jpegOptions.SetQuantizationTables(quantizationTables);
                }
            }
        }
        // The tile index selects the tile's start offset in the TIFF stream.
        long index = this.tileOffsets[streamIndex];
        using (StreamContainer streamContainer = this.tiffStreamReader.ToStreamContainer(index))
        {
            object obj = (object)null;
            ProgressEventHandler progressEventHandler = (ProgressEventHandler)null;
            // The background color and progress handler are copied from the source's load options
            // only when such options exist. Otherwise both stay null.
            if (this.serverSideInterface.GetLoadOptions() != null)
            {
                obj = this.serverSideInterface.GetLoadOptions().GetBackgroundColorValue();
                progressEventHandler = this.serverSideInterface.GetLoadOptions().ProgressEventHandler;
            }
            jpegOptions.SetBackgroundColorValue(obj);
            jpegOptions.ProgressEventHandler = progressEventHandler;
            JpegImageInfo imageInfo = JpegLoader.ReadJpegContent(streamContainer, (LoadOptions)jpegOptions, this.Options());
            try
            {
                // Decoded pixels go to the loader through an OffsetRawDataLoader, so coordinates
                // relative to the tile become image coordinates.
                imageInfo.ColorModel().AttachSourceHolder((IImageSourceHolder)this.serverSideInterface);
                OffsetRawDataLoader partialRawDataLoader = new OffsetRawDataLoader(new Point(x, y), this.loader);
                imageInfo.ColorModel().LoadRawData(bounds, this.actualSettings != null ? this.actualSettings : this.settings, (IPartialRawDataLoader)partialRawDataLoader);
            }
            finally
            {
                // EXIF and JFIF thumbnails decoded with the tile are disposed even if loading the
                // pixels throws.
                if (imageInfo.ExifData() != null && imageInfo.ExifData().Thumbnail != null)
                    imageInfo.ExifData().Thumbnail.Dispose();
                if (imageInfo.JfifData() != null && imageInfo.JfifData().Thumbnail != null)
                    imageInfo.JfifData().Thumbnail.Dispose();
            }
        }
        // Pixels reach the caller through the loader, so the byte result is always null.
        return (byte[])null;
    }

    /// <summary>
    /// Wraps a loader and moves every rectangle and point it receives by a fixed offset.
    /// </summary>
    private sealed class OffsetRawDataLoader : IPartialRawDataLoader
    {
        private readonly Point offset;
        private readonly IPartialRawDataLoader dataLoader;

        public OffsetRawDataLoader(Point offset, IPartialRawDataLoader dataLoader)
        {
            this.offset = offset;
            this.dataLoader = dataLoader;
        }

        public void Process(Rectangle rect, byte[] data, Point position, Point size)
        {
            // The overload without load options forwards null for them.
            this.Process(rect, data, position, size, (LoadOptions)null);
        }

        public void Process(Rectangle rect, byte[] data, Point position, Point size, LoadOptions loadOptions)
        {
            // The rectangle and points of each call are moved by the tile offset into image
            // coordinates.
            rect.Offset(this.offset);
            position.Offset(this.offset);
            size.Offset(this.offset);
            this.dataLoader.Process(rect, data, position, size, loadOptions);
        }
    }
}

/// <summary>
/// Base for settings objects: an integer flag set, a property dictionary, and a list of bindings
/// that can be looked up by name.
/// </summary>
internal abstract class SettingsBase
{
    protected readonly List<BindingDescriptor> bindings = new List<BindingDescriptor>();
    private int flags;
    private Dictionary<string, object> properties;

    internal SettingsBase()
    {
        // Flags start as -1 and the property dictionary starts empty, so neither is null after
        // construction.
        this.SetFlags(-1);
        this.SetProperties(new Dictionary<string, object>());
    }

    internal int GetFlags() => this.flags;

    internal void SetFlags(int value) => this.flags = value;

    public Dictionary<string, object> GetProperties() => this.properties;

    public void SetProperties(Dictionary<string, object> value) => this.properties = value;

    /// <summary>
    /// Returns a copy of the list, so changing the returned array does not change the bindings.
    /// </summary>
    public BindingDescriptor[] GetEntries() => this.bindings.ToArray();

    /// <summary>
    /// A name matches a binding's first name or, if it has more than one, its second. The first
    /// matching binding's factory is invoked, and a null, empty or unmatched name yields null.
    /// </summary>
    internal object FindValue(string propertyName)
    {
        if (string.IsNullOrEmpty(propertyName))
            return (object)null;
        for (int index = 0; index < this.bindings.Count; ++index)
        {
            BindingDescriptor binding = this.bindings[index];
            if (binding.GetNames()[0] == propertyName || binding.GetNames().Length > 1 && binding.GetNames()[1] == propertyName)
                return binding.Factory().Invoke();
        }
        return (object)null;
    }
}
