/*
 * Base for DICOM pixel loaders. CreateForTransferSyntax picks a concrete loader from the
 * compression kind, and subclasses fill pagesInfo while loading pages. Callers read pixel regions
 * through LoadPartial, which chooses raw or ARGB loading from IsRawDataSupported. LoadPageInto
 * connects a loaded page to the target image's buffer pool and stores that pool in MemoryMgr.
 * CalculateStripHeight gives subclasses a strip height that keeps buffer sizes bounded.
 */
using SelneNo;
using SelneNo.FileFormats.Dicom;
using System;
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class ImageBase : DisposableObject, IPixelSource, ICloneable
{
    #region Fields

    /// <summary>
    /// Indexed by page index and filled by subclasses. Entries may be null, and the dispose paths
    /// skip null entries.
    /// </summary>
    [JsonProperty]
    protected PageInfo[] pagesInfo = null;

    private BufferPool2 memoryMgr;

    private readonly DicomImageInfo imageInfo;

    #endregion

    #region Constructors and Destructors

    [global::Newtonsoft.Json.JsonConstructor]
    protected ImageBase(DicomImageInfo imageInfo)
    {
        this.imageInfo = imageInfo;
    }

    #endregion

    #region Public Properties

    [JsonProperty]
    public BufferPool2 MemoryMgr { get => memoryMgr; set => memoryMgr = value; }

    [JsonProperty]
    public DicomImageInfo ImageInfo => imageInfo;

    #endregion

    public abstract void Load(Stream stream);

    protected abstract void LoadPage(SelneNo.Image image, Stream stream, int pageIndex, LoadOptions loadOptions);

    protected abstract void LoadPartialArgb32(Rectangle sourceRectangle, int pageIndex, IPartialArgb32PixelLoader loader);

    protected abstract void LoadPartialRawData(Rectangle sourceRectangle, int pageIndex, IPartialRawDataLoader rawDataLoader);

    /// <summary>
    /// Only the four listed compression kinds get a loader. Any other kind falls through to
    /// NotSupportedException.
    /// </summary>
    public static ImageBase CreateForTransferSyntax(DicomImageInfo descriptor)
    {
        switch (descriptor.TransferSyntax.CompressorType)
        {
            case CompressorKind.Uncompressed:
                return new DicomImageLoader(descriptor);
            case CompressorKind.Rle:
                return new RleImage(descriptor);
            case CompressorKind.Jpeg:
                return new MultiPageLoader(descriptor);
            case CompressorKind.Jpeg2000:
                return new DicomRasterImage(descriptor);
        }

        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312611244), descriptor.TransferSyntax.Name));
    }

    public virtual bool IsRawDataSupported
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// IsRawDataSupported decides which loader argument is required. The other one is ignored and
    /// may be null.
    /// </summary>
    public void LoadPartial(Rectangle sourceRectangle, int pageIndex, IPartialArgb32PixelLoader loader, IPartialRawDataLoader rawDataLoader)
    {
        if (this.IsRawDataSupported)
        {
            if (rawDataLoader is null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312611138));
            }
            LoadPartialRawData(sourceRectangle, pageIndex, rawDataLoader);
        }
        else
        {
            if (loader == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312611161));
            }
            this.LoadPartialArgb32(sourceRectangle, pageIndex, loader);
        }
    }

    public void DisposePage(int pageIndex)
    {
        pagesInfo[pageIndex]?.Dispose();
    }

    /// <summary>
    /// LoadPage must leave an entry at pagesInfo[pageIndex] first. If that page's data is an Image,
    /// it receives a child of the target's pool; otherwise MemoryMgr falls back to the target's own
    /// pool.
    /// </summary>
    public void LoadPageInto(SelneNo.Image dicomImage, Stream stream, int pageIndex, LoadOptions loadOptions)
    {
        this.LoadPage(dicomImage, stream, pageIndex, loadOptions);

        var pageImage = pagesInfo[pageIndex].Data as SelneNo.Image;
        SelneNo.Image source = null;

        if (pageImage != null)
        {
            source = pageImage;

            source.SetBufferPool(dicomImage.GetBufferPool().CreateChild(0));
        }

        MemoryMgr = source?.GetBufferPool() ?? dicomImage.GetBufferPool();
    }

    #region Methods

    protected override void ReleaseManagedResources()
    {
        if (pagesInfo != null)
        {
            foreach (var pageInfo in pagesInfo)
            {
                pageInfo?.Dispose();
            }
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// BitConverter decodes the four bytes in the machine's byte order. A short read throws
    /// EndOfStreamException instead of returning a partial value.
    /// </summary>
    protected int ReadInt32(Stream stream)
    {
        var intData = new byte[4];
        if (StreamHelpers2.ReadFully(stream, intData, 0, intData.Length) < intData.Length)
        {
            throw new EndOfStreamException();
        }
        return BitConverter.ToInt32(intData, 0);
    }

    protected static void SeekTo(long position, Stream stream)
    {
        // A position equal to the stream length is allowed, which leaves the stream at its end.
        if (position > stream.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312611180), StringDecoder.DecodeString(312611171));
        }

        stream.Position = position;
    }

    /// <summary>
    /// A worked case with a buffer limit: width 1000, height 10000 and 4 bytes per pixel give
    /// 40,000,000 bytes. The cap is 16777216 bytes, so 16777216/4/1000 = 4194 rows. That rounds up
    /// to 4208, and 4208 is returned.
    /// </summary>
    protected static int CalculateStripHeight(BufferPool2 memoryMgr, Rectangle sourceRectangle, int bytesPerPixel)
    {
        var byteCount = (long)sourceRectangle.Width * sourceRectangle.Height * bytesPerPixel;

        int stripHeight = sourceRectangle.Height;

        // Strips are computed only under a buffer limit or above about 1.6 GB. Otherwise the whole
        // height comes back in one strip.
        if (memoryMgr.HasBufferLimit() || byteCount > int.MaxValue * 0.75)
        {
            long maxPixelBytes = 16777216;

            // Without a limit the cap triples to 50331648 bytes.
            if (!memoryMgr.HasBufferLimit())
                maxPixelBytes *= 3;

            maxPixelBytes = Math.Min(maxPixelBytes, byteCount);

            if (byteCount > maxPixelBytes)
            {
                int optimalHeight = (int)((maxPixelBytes / bytesPerPixel) / sourceRectangle.Width);

                // Rounding up to a multiple of 16 rows can push a strip slightly over the byte
                // cap.
                int rem = optimalHeight % 16;

                if (rem != 0)
                {
                    optimalHeight += (16 - rem);
                }

                stripHeight = optimalHeight;
            }
        }

        return Math.Min(sourceRectangle.Height, stripHeight);
    }

    #endregion

    public object Clone()
    {
        // This is a shallow copy, so the clone shares the pagesInfo array and its pages. Disposing
        // either instance disposes pages the other still refers to.
        return this.MemberwiseClone();
    }
}
