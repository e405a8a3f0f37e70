/*
 * Gathers pixel rows for a rectangle in the pixel format from the settings and hands them to a
 * caller-supplied partial raw data loader. Process passes each incoming block to the base
 * ScanlineWriter through WriteBlock. The overrides size a row buffer, copy bits from a source
 * block into a target block, and pass a finished block to the wrapped loader. Setup and release
 * both go through a bridge invoker with an embedded resource stream.
 */
using System.IO;
using SelneNo;

internal class RawDataPartialLoader3 : ScanlineWriter<byte[]>, SelneNo.IPartialRawDataLoader
{
    private readonly SelneNo.RawDataSettings settings;
    private SelneNo.IPartialRawDataLoader loader;

    public RawDataPartialLoader3(
        SelneNo.RasterImage image,
        SelneNo.RawDataSettings settings,
        SelneNo.Rectangle rectangle,
        SelneNo.IPartialRawDataLoader loader,
        bool flag = false,
        int mode = 0)
        : base(image, rectangle, null, flag, mode)
    {
        // Initialize runs before settings is stored, so code it calls into cannot see
        // this.settings yet.
        Initialize(image, rectangle, loader, settings);
        this.settings = settings;
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
    {
        WriteBlock(rectangle, data);
    }

    /// <summary>
    /// The load options are ignored, so this overload behaves like the four-argument one.
    /// </summary>
    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions)
    {
        Process(rectangle, data, start, end);
    }

    protected override void ReleaseManagedResources()
    {
        object[] args = new object[] { this };
        BridgeInvoker invoker = Resources.GetBridgeInvoker();
        System.IO.Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "/i#7@1,CW8", args);
    }

    protected override void CopyPixelRows(SelneNo.Rectangle sourceRect, byte[] source, SelneNo.Rectangle targetRect, byte[] target)
    {
        // Source blocks must arrive in row order: each must start at the writer's current row, or
        // a FrameworkException is thrown.
        if (GetCurrentRow() != sourceRect.Y)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312914701));
        }

        int row;
        long bitsPerPixel;
        BitUtils reader;
        long sourceStride, targetStride, readPosition, writePosition;
        SelneNo.Rectangle clip = clipRect;
        bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        // Strides are kept in bits (bytes per row times 8), so positions can address pixels
        // narrower than a byte. Target rows use the clip width, which matches the row size
        // CreateRowBuffer allocates.
        targetStride = BitUtils
            .BitsToBytes(clip.Width * bitsPerPixel) * 8L;
        reader = new BitUtils(source);
        sourceStride = BitUtils
            .BitsToBytes(sourceRect.Width * bitsPerPixel) * 8L;
        SelneNo.Rectangle intersection = SelneNo.Rectangle
            .Intersect(sourceRect, targetRect);
        // Only the overlap of source and target is copied. Each row's bit position is its row
        // index within the rectangle times the stride, plus its column offset times bits per
        // pixel. For example, an overlap starting 2 pixels into the source at 4 bits per pixel
        // begins 8 bits into that row.
        for (row = intersection.Y; row < intersection.Bottom; row++)
        {
            readPosition = (row - sourceRect.Y) * sourceStride + (intersection.X - sourceRect.X) * bitsPerPixel;
            reader.Position = readPosition;
            writePosition = (row - targetRect.Y) * targetStride + (intersection.X - targetRect.X) * bitsPerPixel;
            reader.CopyBits(target, writePosition, intersection.Width * bitsPerPixel);
        }
    }

    protected override void WriteRow(SelneNo.Rectangle rectangle, byte[] data)
    {
        loader.Process(rectangle, data, rectangle.Location, rectangle.GetEndPoint());
    }

    /// <summary>
    /// Holds rectangle.Height rows, each the byte size of the clip width in the settings' pixel
    /// format.
    /// </summary>
    protected override byte[] CreateRowBuffer(SelneNo.Rectangle rectangle)
    {
        return new byte[BitUtils
            .BitsToBytes(clipRect.Width * settings.PixelDataFormat.BitsPerPixel) *
                rectangle.Height];
    }

    private void Initialize(
        SelneNo.RasterImage image,
        SelneNo.Rectangle rectangle,
        SelneNo.IPartialRawDataLoader loader,
        SelneNo.RawDataSettings settings)
    {
        object[] args = new object[5];
        args[0] = this;
        args[1] = image;
        args[2] = (object)rectangle;
        args[3] = loader;
        args[4] = settings;
        BridgeInvoker invoker
            = Resources.GetBridgeInvoker();
        System.IO.Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "rA$2e1,CW8", args);
    }
}
