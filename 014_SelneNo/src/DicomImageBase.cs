/*
 * Base class for DICOM pixel loaders. CreateForFormat picks a concrete loader from the image
 * info's compression entry. Callers then load a whole frame through LoadImage or a region through
 * LoadPartial, and both defer to abstract methods of the subclass. Loaded frames live in the
 * serialized frames array, indexed by frame number, and LoadImage reads the slot that LoadCore is
 * expected to fill. Frames are disposed one at a time through DisposeFrame, or all together when
 * managed resources are released. The helpers read integers, seek with a bounds check and size the
 * row chunks used for partial loads.
 */
using System;
using System.IO;

[Configuration(FormatKind.Fields)]
internal abstract class DicomImageBase : SelneNo.DisposableObject, IDisposableRaster, ICloneable
{
    [Serialized]
    protected FrameEntry[] frames;

    private MemoryTracker pixelSource;

    /// <summary>
    /// Set once in the constructor. Clone copies the reference, so clones share the same info
    /// object.
    /// </summary>
    private readonly SelneNo.FileFormats.Dicom.DicomImageInfo info;

    public abstract void Load(Stream stream);

    protected abstract void LoadCore(SelneNo.Image image, Stream stream, int frameIndex, SelneNo.LoadOptions loadOptions);

    protected abstract void LoadPartialArgb32(SelneNo.Rectangle rectangle, int frameIndex, SelneNo.IPartialArgb32PixelLoader loader);

    protected abstract void LoadPartialRaw(SelneNo.Rectangle rectangle, int frameIndex, SelneNo.IPartialRawDataLoader loader);

    [DefaultConstructor]
    protected DicomImageBase(SelneNo.FileFormats.Dicom.DicomImageInfo info)
    {
        this.info = info;
    }

    /// <summary>
    /// Chooses which loader LoadPartial requires. This base returns false, which selects the ARGB32
    /// path unless a subclass overrides it.
    /// </summary>
    public virtual bool RequiresRawLoader()
    {
        return false;
    }

    [Serialized]
    public MemoryTracker PixelSource
    {
        get { return pixelSource; }
        set { pixelSource = value; }
    }

    [Serialized]
    public SelneNo.FileFormats.Dicom.DicomImageInfo Info
    {
        get { return info; }
    }

    public static DicomImageBase CreateForFormat(SelneNo.FileFormats.Dicom.DicomImageInfo info)
    {
        KeyValueEntry compression = info.CompressionEntry;
        // Each supported compression kind maps to exactly one concrete loader. Any other kind
        // throws NotSupportedException, with the entry's value formatted into the message.
        switch (compression.GetKind())
        {
            case PhotometricKind.Jpeg:
                return new DicomLoadOptions(info);
            case PhotometricKind.Jpeg2000:
                return new DicomImageLoader(info);
            case PhotometricKind.Rle:
                return new DicomPartialLoader(info);
            case PhotometricKind.Uncompressed:
                return new DicomRawDataLoader(info);
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1523010927), compression.GetValue()));
        }
    }

    public void LoadPartial(SelneNo.Rectangle rectangle, int frameIndex, SelneNo.IPartialArgb32PixelLoader argbLoader, SelneNo.IPartialRawDataLoader rawLoader)
    {
        // Only the loader matching RequiresRawLoader is checked for null. The other loader
        // argument may be null.
        if (RequiresRawLoader())
        {
            if (rawLoader == null)
                throw new ArgumentNullException(StringTable.GetString(1523010865));
            LoadPartialRaw(rectangle, frameIndex, rawLoader);
            return;
        }

        if (argbLoader == null)
            throw new ArgumentNullException(StringTable.GetString(1523010874));
        LoadPartialArgb32(rectangle, frameIndex, argbLoader);
    }

    public void DisposeFrame(int frameIndex)
    {
        frames[frameIndex]?.Dispose();
    }

    public void LoadImage(SelneNo.Image image, Stream stream, int frameIndex, SelneNo.LoadOptions loadOptions)
    {
        // LoadCore must run first because it fills frames[frameIndex], which the following lines
        // read.
        LoadCore(image, stream, frameIndex, loadOptions);
        SelneNo.Image frameImage = frames[frameIndex].Payload as SelneNo.Image;
        // The frame image gets a child of the target image's tracker. PixelSource then points at
        // that child, or at the image's own tracker when the frame payload is not an Image.
        frameImage?.SetMemoryTracker(image.GetMemoryTracker().CreateChild(0));
        PixelSource = frameImage?.GetMemoryTracker() ?? image.GetMemoryTracker();
    }

    protected override void ReleaseManagedResources()
    {
        // Null slots are skipped. The base release runs only after every frame has been disposed.
        if (frames != null)
        {
            foreach (FrameEntry frame in frames)
            {
                if (frame != null)
                    frame.Dispose();
            }
        }
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Reads 4 bytes in the machine's byte order.
    /// </summary>
    protected int ReadInt32(Stream stream)
    {
        byte[] buffer = new byte[4];
        // If the stream yields fewer than four bytes, an EndOfStreamException is thrown instead of
        // returning a partial value.
        if (StreamHelpers2.ReadFully(stream, buffer, 0, buffer.Length) < buffer.Length)
            throw new EndOfStreamException();
        return BitConverter.ToInt32(buffer, 0);
    }

    protected static void SeekStream(long position, Stream stream)
    {
        // A position equal to the stream length is accepted; only a position beyond it throws.
        if (position > stream.Length)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523010863), StringTable.GetString(1523010832));
        stream.Position = position;
    }

    /// <summary>
    /// Returns how many rows of the rectangle to load per chunk. The whole height is used unless
    /// the tracker is limited or the total byte size exceeds the threshold. In those cases a chunk
    /// holds at most 16777216 bytes, or three times that when the tracker is not limited. The row
    /// count is rounded up to a multiple of 16, then capped at the rectangle height. For example, a
    /// limited tracker with width 1000, height 10000 and 4 bytes per pixel gives a total of
    /// 40000000. Then 16777216 / 4 / 1000 = 4194 rows, which rounds up to 4208.
    /// </summary>
    protected static int ComputeChunkHeight(MemoryTracker tracker, SelneNo.Rectangle rectangle, int bytesPerPixel)
    {
        long totalSize = (long)rectangle.Width * rectangle.Height * bytesPerPixel;
        int chunkHeight = rectangle.Height;
        if (tracker.IsLimited() || totalSize > 1610612735.25)
        {
            int chunkSize = 16777216;
            if (!tracker.IsLimited())
                chunkSize *= 3;
            chunkSize = (int)Math.Min(chunkSize, totalSize);
            if (totalSize > chunkSize)
            {
                // Because of the round-up, a chunk can slightly exceed chunkSize bytes.
                chunkHeight = chunkSize / bytesPerPixel / rectangle.Width;
                int remainder = chunkHeight % 16;
                if (remainder != 0)
                    chunkHeight += 16 - remainder;
            }
        }
        return Math.Min(rectangle.Height, chunkHeight);
    }

    public object Clone()
    {
        // MemberwiseClone makes a shallow copy, so the clone shares the frames array and the pixel
        // source with this object.
        return MemberwiseClone();
    }
}
