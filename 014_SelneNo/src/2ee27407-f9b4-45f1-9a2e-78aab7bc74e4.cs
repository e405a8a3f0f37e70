/*
 * Moves raster pixel data between callers and a backing stream, and adds helpers for GIF frames,
 * vector-masked fill layers and CMX gradient persistence. ChunkedRasterLoader splits a requested
 * region into horizontal bands whose byte size fits in an int. It passes each band to
 * SwitchOperationType and stops at the first band that yields a LoadOperation, which
 * RasterLoaderAdapter then turns into a thrown exception. Its read and write helpers seek into the
 * stream of the shared PixelBuffer3 by row and column. VectorFillLoader renders a fill layer into
 * a temporary image, masks it with a rasterized vector path cached by the path bytes, and then
 * delivers the requested rectangle. CmxGradientSerializer writes a gradient behind a presence flag
 * and reads the same fields back in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;
using Newtonsoft.Json;

internal abstract partial class ChunkedRasterLoader<T0>
{
    protected readonly bool _isDataReplicationRequired;
    /// <summary>
    /// Supplies the DataStreamContainer, the image width used for row offsets and the fill colour;
    /// every read and write helper here seeks into that one stream.
    /// </summary>
    protected readonly PixelBuffer3<T0> _loader;
    /// <summary>
    /// Bytes per pixel, used in all stream offsets and byte counts.
    /// </summary>
    protected readonly int _pixelSizeAsLayerTarget;
    public abstract void LoadPixelRows(Rectangle rectangle, T0[] pixels);
    protected abstract LoadOperation CreateLoadOperation(IPartialArgb32PixelLoader partialArgb32PixelsLoader, Rectangle rectangle, IEnumerable chunks);
    public ChunkedRasterLoader(bool isDataReplicationRequired, PixelBuffer3<T0> loader)
    {
        _isDataReplicationRequired = isDataReplicationRequired;
        _loader = loader;
        // Only long gets 8 bytes per pixel; any other T0, not just int, gets 4.
        if (typeof(T0) == typeof(long))
        {
            _pixelSizeAsLayerTarget = 8;
        }
        else
        {
            _pixelSizeAsLayerTarget = 4;
        }
    }
    /// <summary>
    /// Both factories return a new adapter over this same loader, because the adapter implements
    /// the 32-bit and 64-bit interfaces alike.
    /// </summary>
    public IRasterImageArgb32PixelLoader CreateArgb32Loader()
    {
        return new RasterLoaderAdapter(this);
    }
    public IRasterImageArgb64PixelLoader CreateArgb64Loader()
    {
        return new RasterLoaderAdapter(this);
    }
    /// <summary>
    /// Returns null when no band produced a LoadOperation; otherwise returns the first one found,
    /// and later bands are not visited.
    /// </summary>
    public LoadOperation LoadInChunks(Rectangle region, IPartialArgb32PixelLoader partialArgb32PixelsLoader)
    {
        LoadOperation access = null;
        // Access with checking the buffer size to avoid memory limit exceeding
        foreach (Rectangle rect in this.SplitIntoChunks(region, this._pixelSizeAsLayerTarget))
        {
            access = SwitchOperationType(rect, partialArgb32PixelsLoader);
            if (access != null)
            {
                break;
            }
        }
        return access;
    }
    /// <summary>
    /// Returns the region unchanged when it fits, else full-width bands of equal height plus a
    /// remainder band. E.g. 100000 x 10000 at 4 bytes is 4e9 bytes; one pass sets the band count to
    /// 8, so rows = 1250 and each band is 5e8 bytes, with no remainder.
    /// </summary>
    protected List<Rectangle> SplitIntoChunks(Rectangle region, int pixelSize)
    {
        // This is an int product, so a negative value means Width * Height overflowed int.
        int maxColumnLength = region.Width * region.Height;
        long h = (long)region.Width * (long)region.Height * pixelSize;
        // This is the starting band count. The first loop pass doubles it, so a split region gets
        // eight bands, or one per row when it has fewer rows.
        int c = Math.Min(4, region.Height);
        int segmentsCountsOfDevidedPieces = region.Height;
        int segmentsCountsOfDevidedPiece_widthOfPixelsMap = region.Width;
        int segmentedPixelsHeightCount = segmentsCountsOfDevidedPieces;
        bool g = false;
        var list = new List<Rectangle>();
        // Use a simple heuristic
        while (maxColumnLength < 0 || h > 2147483647L) // int.MaxValue
        {
            // The flag records that at least one split happened, so the region is not returned
            // whole.
            g = true;
            c *= 2;
            // The band count is clamped to the row count, so rows per band never drops below one.
            c = Math.Min(c, segmentsCountsOfDevidedPieces);
            // Integer division; any rows left over are collected below as the remainder band.
            segmentedPixelsHeightCount = segmentsCountsOfDevidedPieces / c;
            maxColumnLength = segmentsCountsOfDevidedPiece_widthOfPixelsMap * segmentedPixelsHeightCount;
            h = (long)segmentsCountsOfDevidedPiece_widthOfPixelsMap * (long)segmentedPixelsHeightCount * pixelSize;
        }

        if (g)
        {
            // Generate list segmentedPixelsRects_toProccess
            int remainSe;
            // Bands are stacked top to bottom from region.Y, each with the region's X and width.
            for (int k = 0; k < c; k++)
            {
                Rectangle r = new Rectangle(region.X, region.Y + k * segmentedPixelsHeightCount,
                    segmentsCountsOfDevidedPiece_widthOfPixelsMap, segmentedPixelsHeightCount);
                list.Add(r);
            }

            // Remain rectangle
            remainSe = segmentsCountsOfDevidedPieces - segmentedPixelsHeightCount * c;
            // E.g. 10 rows in 8 bands gives 1 row each and a 2-row remainder band starting at
            // region.Y + 8.
            if (remainSe > 0)
            {
                Rectangle rr = new Rectangle(region.X, region.Y + segmentedPixelsHeightCount * c,
                    segmentsCountsOfDevidedPiece_widthOfPixelsMap, remainSe);
                list.Add(rr);
            }
        }
        else
        {
            list.Add(region);
        }
        return list;
    }
    protected void WriteBlock(T0[] data0,
        int pixelCount, int topLeftColumIndex, int topLineRowIndex)
    {
        // The scratch buffer is capped at 1048576 bytes, and larger blocks pass through it in
        // pieces.
        var buffer = new byte[Math.Min(1048576, pixelCount)];
        long offset = ((long)topLineRowIndex * (long)topLeftColumIndex * _pixelSizeAsLayerTarget);
        _loader.DataStreamContainer.Seek(offset, SelneNo.SeekOrigin.Begin);
        int q = 0;
        while (pixelCount > 0)
        {
            int c = Math.Min(1048576, pixelCount);
            // Buffer.BlockCopy counts in bytes, so pixelCount and q act as byte counts into data0.
            // E.g. 3000000 is written as 1048576, 1048576 and 902848.
            Buffer.BlockCopy(data0, q, buffer, 0, c);
            _loader.DataStreamContainer.Write(buffer, 0, c);
            q += c;
            pixelCount -= c;
        }
    }
    /// <summary>
    /// Writes rectHeight rows of originalPixelSize pixels, seeking to each row separately because
    /// rows of a sub-rectangle are not contiguous in the stream.
    /// </summary>
    protected void WriteRows(T0[] data0,
        int topLeftColumIndex, int topLineRowIndex, int originalPixelSize, int rectHeight)
    {
        // The buffer holds one row in bytes, and it is reused for every row.
        var buffer = new byte[originalPixelSize * _pixelSizeAsLayerTarget];
        int e = 0;
        while (e < rectHeight)
        {
            Buffer.BlockCopy(data0, e * originalPixelSize * _pixelSizeAsLayerTarget, buffer, 0, buffer.Length);

            // Row-major offset: with width 1000, column 10, row 5, e = 2 and 4-byte pixels, this
            // is (7 * 1000 + 10) * 4 = 28040.
            long offset = ((long)(topLineRowIndex + e) * (long)_loader.GetWidth() + topLeftColumIndex) * _pixelSizeAsLayerTarget;
            _loader.DataStreamContainer.Seek(offset, SelneNo.SeekOrigin.Begin);
            _loader.DataStreamContainer.Write(buffer, 0, buffer.Length);

            e++;
        }
    }

    /// <summary>
    /// Reads a contiguous span into data0 through the 1 MiB buffer; as in WriteBlock, pixelCount is
    /// consumed as a byte count.
    /// </summary>
    protected void ReadBlock(T0[] data0, int pixelCount, int topLeftColumIndex,
        int topLineRowIndex, ref LoadOperation access)
    {
        int totalRead;
        int offset;
        var buffer = new byte[Math.Min(1048576, pixelCount)];
        StreamContainer _2;
        long offset_ = ((long)topLineRowIndex * (long)topLeftColumIndex * _pixelSizeAsLayerTarget);
        _2 = _loader.DataStreamContainer;
        _2.Seek(offset_, SelneNo.SeekOrigin.Begin);
        totalRead = 0;
        while (pixelCount > 0)
        {
            offset = Math.Min(1048576, pixelCount);
            int read = _2.Read(buffer, 0, offset);
            // A zero-length read means the stream has ended, and the unread part is filled below.
            if (read == 0)
            {
                break;
            }
            Buffer.BlockCopy(buffer, 0, data0, totalRead, read);
            totalRead += read;
            pixelCount -= read;
        }
        if (pixelCount > 0)
        {
            // Byte counts are converted back to T0 indices so the unread tail becomes default(T0).
            // E.g. with 4-byte pixels, 400 bytes read and 200 missing fills 50 elements starting
            // at index 100.
            ArrayUtils2.FillRange(data0, default(T0), totalRead / _pixelSizeAsLayerTarget, pixelCount / _pixelSizeAsLayerTarget);
        }
    }
    /// <summary>
    /// Reads rectHeight rows at their row-major stream offsets into consecutive rows of data0.
    /// </summary>
    protected void ReadRows(T0[] data0, int topLeftColumIndex,
        int topLineRowIndex, int pixelSize, int rectHeight, ref LoadOperation access)
    {
        var buffer = new byte[pixelSize * _pixelSizeAsLayerTarget];
        StreamContainer dataStreamContainer = _loader.DataStreamContainer;
        int totalRead = 0; // Count of read pixel bytes from stream.
        for (int rowOffset = 0; rowOffset < rectHeight; rowOffset++)
        {
            long offset = ((long)(topLineRowIndex + rowOffset) * (long)_loader.GetWidth() + topLeftColumIndex) * _pixelSizeAsLayerTarget;
            dataStreamContainer.Seek(offset, SelneNo.SeekOrigin.Begin);
            int read = dataStreamContainer.Read(buffer, 0, buffer.Length);
            // The buffer is reused across rows, so a row that reads nothing would otherwise copy
            // the previous row's bytes. Clearing them makes a row past the stream end come out as
            // zeros.
            if (read == 0
                && totalRead > default(int))
            {
                ArrayUtils2.ClearArray(buffer, 0, totalRead);
            }
            // Each row is placed at its own byte offset in data0, so rows are packed without gaps.
            Buffer.BlockCopy(buffer, 0, data0, rowOffset * pixelSize*_pixelSizeAsLayerTarget, buffer.Length);
            // This keeps the previous row's byte count for the clearing check on the next row.
            totalRead = read;
        }
    }

    /// <summary>
    /// Delivers a rectangle of the buffer's fill colour to a 32-bit partial loader in one Process
    /// call, from the rectangle's Location to its Right/Bottom corner.
    /// </summary>
    private void FillPixelArea(int pixelCount, Rectangle rectangle,
        IPartialArgb32PixelLoader partialArgb32PixelsLoader)
    {
        IConvertible filledColorAsConvertableInterface = _loader.FillColor as IConvertible;
        if (filledColorAsConvertableInterface is int)
        {
            int defaultColorAsARGB = (int)filledColorAsConvertableInterface;
            int[] buffer = new int[pixelCount];
            // A new array is already all zeros, so a fill colour of zero needs no fill.
            if (defaultColorAsARGB != default(int))
            {
                ArrayUtils2.FillRange(buffer, defaultColorAsARGB, 0, -1);
            }

            partialArgb32PixelsLoader.Process(rectangle, buffer, rectangle.Location,
                new Point(rectangle.Right, rectangle.Bottom));
            return;
        }

        // A fill colour of any type other than int is rejected, with that type's name appended to
        // the message.
        throw new ArgumentException(StringDecoder.DecodeString(312990228)
            + (this._loader.FillColor.GetType()).Name);
    }
    /// <summary>
    /// This is the 64-bit counterpart of FillPixelArea: it needs a long fill colour and a loader
    /// that also implements IPartialArgb64PixelLoader.
    /// </summary>
    private void FillPixelsWithColorArgb64pleCore(int pixelCount, Rectangle rectangle,
        IPartialArgb32PixelLoader partialArgb32PixelsLoader)
    {
        IConvertible filledColorAsConvertableInterface = _loader.FillColor as IConvertible;
        if (filledColorAsConvertableInterface is long)
        {
            long defaultColorAsARGB = (long)filledColorAsConvertableInterface;
            // Further down, the cast to IPartialArgb64PixelLoader throws InvalidCastException if
            // the given loader does not implement it.
            long[] buffer = new long[pixelCount];
            if (defaultColorAsARGB != default(long))
            {
                ArrayUtils2.FillRange(buffer, defaultColorAsARGB, 0, -1);
            }

            ((IPartialArgb64PixelLoader)partialArgb32PixelsLoader)
                .Process64(rectangle, buffer, rectangle.Location,
                    new Point(rectangle.Right, rectangle.Bottom));
            return;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312990310)
            + (this._loader.FillColor.GetType()).Name);
    }

    /// <summary>
    /// Exposes the chunked loader through the image pixel-loader interfaces. Raw data is not
    /// offered, and any LoadOperation returned by LoadInChunks is raised as an exception.
    /// </summary>
    protected sealed class RasterLoaderAdapter : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IRasterImageArgb64PixelLoader
    {
        private readonly ChunkedRasterLoader<T0> _layerLoaderForScopeTwo;
        public RasterLoaderAdapter(ChunkedRasterLoader<T0> layerLoaderForScopeTwo)
        {
            this._layerLoaderForScopeTwo = layerLoaderForScopeTwo;
        }
        public bool IsRawDataAvailable
        {
            get { return false; }
        }
        /// <summary>
        /// Callers must check IsRawDataAvailable first, because reading this property always
        /// throws.
        /// </summary>
        public RawDataSettings RawDataSettings
        {
            get { throw new NotSupportedException(); }
        }
        public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialArgb32PixelsLoader)
        {
            // A null result is success. A non-null one is raised through ThrowError, which throws
            // in every case.
            LoadOperation accessToken = this._layerLoaderForScopeTwo.LoadInChunks(rectangle, partialArgb32PixelsLoader);
            // If required data provided -> null
            if (accessToken != null)
            {
                accessToken.ThrowError();
            }
        }
        public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings,
            IPartialRawDataLoader partialRawDataLoader)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The 64-bit loader is passed on as an IPartialArgb32PixelLoader, and failure is handled
        /// the same way as in the 32-bit path.
        /// </summary>
        public void LoadPartialArgb64Pixels(Rectangle rectangle, IPartialArgb64PixelLoader partialArgb32PixelsLoader)
        {
            LoadOperation accessToken =
                this._layerLoaderForScopeTwo.LoadInChunks(rectangle, partialArgb32PixelsLoader);
            // If required data provided -> null
            if (accessToken != null)
            {
                accessToken.ThrowError();
            }
        }
    }
    /// <summary>
    /// Carries a message and a scope for a load failure so that it can be thrown later, or at once
    /// when lockImmediately is true.
    /// </summary>
    public sealed class LoadOperation
    {
        private readonly String _origin;
        private readonly LoadMode _scope;
        public LoadOperation(String origin, LoadMode scope, bool lockImmediately)
        {
            this._origin = origin;
            this._scope = scope;
            if (lockImmediately)
            {
                ThrowError();
            }
        }
        /// <summary>
        /// This method never returns normally: Local gives an ImageException, and any other scope
        /// gives an OutOfMemoryException, both using the stored message.
        /// </summary>
        public void ThrowError()
        {
            if (_scope == LoadMode.Local)
            {
                throw new ImageException(_origin);
            }
            throw new OutOfMemoryException(_origin);
        }
        public enum LoadMode
        {
            Global,
            Local
        }
    }
}

/// <summary>
/// Stateless helpers for GIF frames: palette lookup and fallback, transparency index, packed-flag
/// bits and frame or canvas bounds.
/// </summary>
[Api]
internal static class GifFrameHelper
{
    [Api]
    public static IColorPalette GetPalette(GifFrameBlock frame)
    {
        // A frame whose palette getter throws GifImageException is reported as having no palette
        // (null), not as an error.
        IColorPalette palette;
        try
        {
            palette = frame.Palette;
        }
        catch (GifImageException)
        {
            palette = null;
        }
        return palette;
    }
    /// <summary>
    /// The local palette wins when present. If both are null, a GifImageException is raised through
    /// the factory lambda.
    /// </summary>
    public static IColorPalette ResolvePalette(IColorPalette localPalette, IColorPalette globalPalette)
    {
        IColorPalette palette = localPalette ?? globalPalette;
        ExceptionHelper.RequireNotNull(palette,
            new ResultProvider<Exception>(() => new GifImageException(StringDecoder.DecodeString(312986130))));
        return palette;
    }
    /// <summary>
    /// Returns null when the frame has no control block or the block marks no transparent colour.
    /// </summary>
    [Api]
    public static int? GetTransparentIndex(GifFrameBlock frame)
    {
        byte index;
        if (TryGetTransparentIndex(frame.ControlBlock, out index))
        {
            return index;
        }
        return null;
    }
    [Api]
    public static bool TryGetTransparentIndex(GifGraphicsControlBlock controlBlock, out byte index)
    {
        // A null control block counts as no transparency, and index is set to 0 whenever false is
        // returned.
        bool hasTransparentColor = controlBlock?.HasTransparentColor ?? false;
        index = hasTransparentColor ? controlBlock.TransparentColorIndex : (byte)0;
        return hasTransparentColor;
    }
    [Api]
    public static bool HasLocalColorTable(byte flags)
    {
        // Bit 7 (0x80) of the GIF image descriptor's packed field is the local colour table flag.
        return (flags & 128) != 0;
    }
    [Api]
    public static bool HasInterlace(byte flags)
    {
        // Bit 6 (0x40) of the same packed field is the interlace flag.
        return (flags & 64) != 0;
    }
    [Api]
    public static void SetFrameBounds(GifImage image, Rectangle bounds)
    {
        foreach (GifFrameBlock frame in image.GetFrameBlocks())
        {
            frame.SetCanvasBounds(bounds);
        }
    }
    /// <summary>
    /// Sets every frame's canvas bounds to Rectangle.Empty.
    /// </summary>
    [Api]
    public static void ClearFrameBounds(GifImage image)
    {
        SetFrameBounds(image, Rectangle.Empty);
    }
    /// <summary>
    /// Grows the bounds by 7.5% of their size, scales them with rounding and clips the result to
    /// clip, which may leave an empty rectangle.
    /// </summary>
    [Api]
    public static Rectangle ScaleAndClipBounds(Rectangle bounds, Rectangle clip, double scaleX, double scaleY)
    {
        Rectangle inflated = bounds;
        // The amounts are truncated, e.g. a width of 200 and a height of 100 give 15 and 7.
        inflated.Inflate((int)(inflated.Width * 0.075), (int)(inflated.Height * 0.075));
        // Adding 0.5 before the int cast rounds the value. E.g. X 85 at scaleX 0.5 gives (int)43.0
        // = 43, and width 230 gives (int)115.5 = 115.
        int x = (int)(inflated.X * scaleX + 0.5);
        int y = (int)(inflated.Y * scaleY + 0.5);
        int width = (int)(inflated.Width * scaleX + 0.5);
        int height = (int)(inflated.Height * scaleY + 0.5);
        Rectangle result = new Rectangle(x, y, width, height);
        result.Intersect(clip);
        return result;
    }
    /// <summary>
    /// Makes a frame cover its whole canvas. A frame smaller or offset from the canvas is drawn
    /// onto a canvas-sized image filled with palette colour 0, and that image replaces the frame.
    /// </summary>
    [Api]
    public static void ApplyFrameBlend(GifFrameBlock frame)
    {
        Rectangle canvasBounds = frame.GetCanvasBounds();
        Rectangle frameBounds = frame.GetFrameRectangle();
        if (frameBounds != canvasBounds)
        {
            MemoryCachedImage canvas = new MemoryCachedImage(canvasBounds.Width, canvasBounds.Height, null, null, null);
            // The background is palette entry 0 of the frame's effective palette, not its
            // transparent index.
            canvas.FillBackground(frame.GetEffectivePalette().GetColor(0));
            canvas.Blend(frameBounds.Location, frame, 255);
            frame.ReplaceImage(canvas, canvasBounds.Size);
            // Once the frame rectangle matches the canvas, a second call leaves the frame
            // unchanged.
            frame.SetFrameRectangle(canvasBounds);
        }
    }
}

/// <summary>
/// Produces 32-bit pixels for a fill layer, optionally masked by the layer's vector path. Only the
/// layer and the mask cache are serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class VectorFillLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    [JsonProperty]
    private FillLayer fillLayer;
    /// <summary>
    /// This field is serialized along with the layer, so a rasterized mask is kept across
    /// serialization.
    /// </summary>
    [JsonProperty]
    private VectorPathCache vectorPathDataCache = new VectorPathCache();
    [JsonConstructor]
    private protected VectorFillLoader()
    {
    }
    public VectorFillLoader(FillLayer fillLayer)
    {
        this.fillLayer = fillLayer;
    }
    public bool IsRawDataAvailable
    {
        get { return false; }
    }
    /// <summary>
    /// No raw data is offered. This returns null rather than throwing, unlike the chunked adapter.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get { return null; }
    }
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader)
    {
        throw new NotImplementedException();
    }
    public void LoadPartialArgb32Pixels(Rectangle rectangle,
        IPartialArgb32PixelLoader partialArgb32PixelsLoader)
    {
        // The working image spans the layer's full bounds, not just the requested rectangle.
        Argb32PixelLoader fillOperationRasterImage =
            new Argb32PixelLoader(this.fillLayer.Bounds);
        IRegionInvalidator fillResult = fillLayer.CreateRenderer(fillOperationRasterImage,
            rectangle);
        // The renderer is run over the whole working image before masking.
        TileProcessor.Process(fillOperationRasterImage.Bounds, fillResult, null);
        ApplyVectorPathMask(fillOperationRasterImage, rectangle);
        // Only the requested rectangle is handed to the caller, after masking.
        fillOperationRasterImage.LoadPartialArgb32Pixels(rectangle, partialArgb32PixelsLoader);
    }
    private void ApplyVectorPathMask(Argb32PixelLoader fillImage, Rectangle rectangle)
    {

        var vectorPathTyped = (VectorPathDataBase)this.fillLayer.GetResourceByType(typeof(VectorPathDataBase));
        // A layer without a vector path resource is left unmasked.
        if (vectorPathTyped == null)
        {
            return;
        }
        // The mask is rasterized at the container's width and height, not at the layer bounds.
        Pair<Rectangle, byte[]> cacheResult = vectorPathDataCache.GetMaskData(vectorPathTyped,
            this.fillLayer.Container.Width,
            this.fillLayer.Container.Height);
        IPartialArgb32PixelLoader[] partialLoaders = new IPartialArgb32PixelLoader[2];
        // The mask loader covers a rectangle at the origin with the mask bounds' size.
        partialLoaders[0] = new PartialArgbLoader3(cacheResult.Second(),
            new Rectangle(Point.Empty, cacheResult.First().Size)
        );
        partialLoaders[1] = new PartialArgbPixelLoader(fillImage);
        CompositePixelLoader2 complexRasterDataLoader = new CompositePixelLoader2(partialLoaders);
        PartialPixelLoader2 maskFillRenderFillResult =
            new PartialPixelLoader2(fillImage, complexRasterDataLoader);
        // The composite of the mask loader and a loader over fillImage is run only over the
        // requested rectangle, with its output bound to fillImage.
        TileProcessor.Process(rectangle, maskFillRenderFillResult, null);
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed class VectorPathCache
    {
        [JsonProperty]
        private byte[][] cachedPathData;
        [JsonProperty]
        private byte[] cachedMaskData;
        [JsonProperty]
        private Rectangle boundsOfCachedMaskData;
        /// <summary>
        /// Re-rasterizes only when the path bytes differ from the cached ones; otherwise it returns
        /// the stored bounds and mask. Container size is not part of the comparison.
        /// </summary>
        public Pair<Rectangle, byte[]> GetMaskData(VectorPathDataBase vectorPath, int containerWidth, int containerHeight)
        {
            // cachedPathData starts as null, so the first call always rasterizes, even for an
            // empty path list.
            if (!IsCachedPathDataMatch(vectorPath.Paths))
            {
                CachePathData(vectorPath.Paths);
                VectorPathRasterizer rasterizer =
                    new VectorPathRasterizer(vectorPath, containerWidth, containerHeight);
                this.cachedMaskData = rasterizer.RasterizeMask(true);
                this.boundsOfCachedMaskData = rasterizer.GetMaskBounds();
            }


            return new Pair<Rectangle, byte[]>(this.boundsOfCachedMaskData, this.cachedMaskData);
        }
        private bool IsCachedPathDataMatch(VectorPathRecord[] paths)
        {
            // A different path count, or an empty cache, means no match without comparing any
            // bytes.
            if (this.cachedPathData == null || this.cachedPathData.Length != paths.Length)
            {
                return false;
            }


            for (int i = 0; i < paths.Length; i++)
            {
                // Each path is compared through its ToByteArray form, byte by byte.
                byte[] value = paths[i].ToByteArray();
                byte[] cachedValue = this.cachedPathData[i];
                if (value.Length != cachedValue.Length)
                {
                    return false;
                }


                for (int j = 0; j < value.Length; j++)
                {
                    if (value[j] != cachedValue[j])
                    {
                        return false;
                    }
                }
            }


            return true;
        }
        /// <summary>
        /// Stores one byte array per path, in path order, as the key for later comparisons.
        /// </summary>
        private void CachePathData(VectorPathRecord[] paths)
        {
            this.cachedPathData = new byte[paths.Length][];
            for (Int32 i = 0; i < paths.Length; i++)
            {
                VectorPathRecord path = paths[i];
                this.cachedPathData[i] = path.ToByteArray();
            }
        }
    }
}

/// <summary>
/// Serializes a CmxGradient as a presence flag followed by its fields in a fixed order. ReadObject
/// must read in exactly the order WriteObject writes.
/// </summary>
internal sealed class CmxGradientSerializer : IBinarySerializer
{
    public void WriteObject(object o, BinaryWriter bw)
    {
        // The flag comes first, so null is stored as a single false byte.
        bw.Write(o != null);
        if (o == null)
            return;


        CmxGradient r = (CmxGradient)o;
        bw.Write(r.Angle);
        bw.Write(r.CenterXOffset);
        bw.Write(r.CenterYOffset);
        // Colors and Offsets are written by the serializers registered for their array types, so
        // their layout is defined there.
        ConverterRegistry.Resolve(typeof(CmxColor[])).WriteObject(r.Colors, bw);
        bw.Write(r.EdgeOffset);
        bw.Write(r.Mode);
        ConverterRegistry.Resolve(typeof(float[])).WriteObject(r.Offsets, bw);
        bw.Write(r.RateMethod);
        bw.Write(r.RateValue);
        bw.Write(r.Screen);
        bw.Write(r.Steps);
        // Type is stored as an Int32 and cast back to GradientTypes when read.
        bw.Write((Int32)r.Type);
    }
    public object ReadObject(BinaryReader br)
    {
        // A false flag means null was written, so no further data is read.
        if (!br.ReadBoolean())
        {
            return null;
        }


        // The reader types (Single, UInt32, UInt16, Int32) must match the property types used by
        // the BinaryWriter.Write overloads in WriteObject.
        Single angle = br.ReadSingle();
        UInt32 xOffset = br.ReadUInt32();
        UInt32 yOffset = br.ReadUInt32();
        CmxColor[] colors =
            (CmxColor[])ConverterRegistry.Resolve(typeof(CmxColor[])).ReadObject(br);
        UInt16 edgeOffset = br.ReadUInt16();
        UInt16 mode = br.ReadUInt16();
        float[] offsets = (float[])ConverterRegistry.Resolve(typeof(float[])).ReadObject(br);
        UInt16 rateMethod = br.ReadUInt16();
        UInt16 rateValue = br.ReadUInt16();
        UInt16 screen = br.ReadUInt16();
        UInt16 steps = br.ReadUInt16();
        GradientTypes type = (GradientTypes)br.ReadInt32();
        CmxGradient result =
            new CmxGradient
            {
                Angle = angle,
                CenterXOffset = xOffset,
                CenterYOffset = yOffset,
                Colors = colors,
                EdgeOffset = edgeOffset,
                Mode = mode,
                Offsets = offsets,
                RateMethod = rateMethod,
                RateValue = rateValue,
                Screen = screen,
                Steps = steps,
                Type = type,
            };
        return result;
    }
}
