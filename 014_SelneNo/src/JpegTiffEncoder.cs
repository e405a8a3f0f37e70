/*
 * Compresses TIFF pixel data as JPEG. Rectangles of ARGB pixels arrive through WritePixels and are
 * either gathered into a single JpegImage or passed through TiffTileReader2, which reassembles
 * them into strips or tiles. Each finished JPEG is written into a reused MemoryStream and handed
 * to the buffer processor, followed by FinishRows with the JPEG height. When no tile reader is
 * needed, the image is saved once, as soon as the pixel countdown reaches zero. A separate planar
 * configuration is rejected in the constructor.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// The JPEG Encoder And Advanced Buffer Processes
/// </summary>
internal sealed class JpegTiffEncoder : DisposableObject
{
    private readonly IAdvancedBufferProcessor bufferProcessor;
    private int remainingPixels;
    private readonly JpegImage image;
    private readonly TiffTileReader2 tileReader;
    private readonly bool isTiled;
    private readonly int[] tileBuffer;
    private MemoryStream memoryStream;
    public JpegTiffEncoder(int width, int height, IAdvancedBufferProcessor bufferProcessor,
        SelneNo.ImageOptions.TiffOptions options, IDisposableRaster raster, NeverEqualComparer comparer)
    {
        if (options.PlanarConfiguration == SelneNo.FileFormats.Tiff.Enums.TiffPlanarConfigs.Separate)
        {
            throw new NotSupportedException(StringTable.GetString(1522758323));
        }
        this.bufferProcessor = bufferProcessor;
        // This counts down only on the path without a tile reader. The JPEG is saved only when the
        // count hits exactly zero, so the written rectangles must add up to width*height.
        remainingPixels = width * height;

        isTiled = options.IsTiled;
        // A tile reader is needed when the image exceeds one tile in either dimension (tiled
        // layout) or is taller than RowsPerStrip (stripped layout). In that case the JPEG and
        // tileBuffer are sized to one block from the reader.
        if (options.IsTiled ? (height > options.TileLength || width > options.TileWidth) : (height > options.RowsPerStrip))
        {
            tileReader = new TiffTileReader2(options, raster, true);
            width = tileReader.GetBlockWidth();
            height = tileReader.GetStripOrTileLength();
            tileBuffer = new int[width * height];
        }
        else if (options.IsTiled)
        {
            // A tiled image smaller than one tile is padded up to the full tile size. For example,
            // a 100x50 image with 256x256 tiles gives a 256x256 JPEG.
            width = (int)Math.Max((long)width, (long)options.TileWidth);
            height = (int)Math.Max((long)height, (long)options.TileLength);
        }

        var jpegOptions = new JpegTableOptions
        {
            ColorType = PhotometricMapper.ToColorType(options.Photometric),
            Quality = options.CompressedQuality
        };
        jpegOptions.SetQuantTables(options.Photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr ? NibbleRecord.CreateSet(options.YCbCrSubsampling) : null);
        jpegOptions.BitsPerChannel = (byte)options.BitsPerSample[0];

        // 8 bits per channel selects baseline JPEG, and any other depth selects lossless.
        jpegOptions.CompressionType = jpegOptions.BitsPerChannel == 8 ? SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline : JpegCompressionMode.Lossless;
        image = new JpegImage(jpegOptions, width, height);

        image.SetMemoryTracker(raster.GetMemoryTracker().CreateChild(0));
        image.SetComparer(comparer);
    }

    public void WritePixels(int[] pixels, Rectangle rectangle)
    {
        if (tileReader == null)
        {
            this.image.SaveArgb32Pixels(rectangle, pixels);
            this.remainingPixels -= rectangle.Width * rectangle.Height;
            if (this.remainingPixels == 0)
            {
                this.SaveJpeg(this.image);
                return;
            }
        }
        else
        {
            this.WriteTiledPixels(pixels, rectangle);
        }
    }

    private void WriteTiledPixels(int[] pixels, Rectangle rectangle)
    {
        /* Size of Jpeg generally corresponds to either
         - the rectangle size
         - or the page size (in case of stripped information for sections with short lines less than page width)
         - or the tile size
         */
        JpegImage jpeg = this.image;
        TiffTileReader2 reader = this.tileReader;
        // This compares areas rather than dimensions. A matching area, or a rectangle equal to the
        // reader's next tile, is saved directly.
        bool isWholeImage = rectangle.Width * rectangle.Height == jpeg.Width * jpeg.Height;
        bool isNextTile = reader != null && reader.PeekTile() == rectangle;
        if (isWholeImage || isNextTile)
        {
            if (isNextTile)
            {
                reader.DequeueTile();
                // A tile ending at the image's right edge finishes a row of tiles, so the reader's
                // decoded region is offset down by the tile height.
                if (rectangle.Right == reader.GetImageWidth())
                {
                    reader.GetDecodedRegion().Offset(0, rectangle.Height);
                }
            }
            // The JPEG holds only this block, so the pixels are placed at its origin.
            rectangle.Y = rectangle.X = 0;
            jpeg.SaveArgb32Pixels(rectangle, pixels);
            this.SaveJpeg(jpeg);
            return;
        }
        // Otherwise the pixels are collected in the reader. Each tile that becomes complete is
        // loaded into tileBuffer, written over the whole JPEG and saved.
        reader.WriteRegion(pixels, rectangle);
        Rectangle tile;
        while (reader.TryDequeueTile(out tile))
        {
            reader.CreateTileReader(tile).LoadPixels(this.tileBuffer);
            jpeg.SaveArgb32Pixels(jpeg.Bounds, this.tileBuffer);
            // In stripped mode the last strip can be shorter than the JPEG. It is cropped to the
            // strip height, with Y reset to 0 because the crop is relative to the JPEG, so padding
            // rows are not encoded.
            if (!this.isTiled && tile.Bottom == reader.GetImageLength() && tile.Height < jpeg.Height)
            {
                tile.Y = 0;
                jpeg.Crop(tile);
            }
            this.SaveJpeg(jpeg);
        }
    }

    protected override void ReleaseManagedResources()
    {
        JpegImage jpegImage = this.image;
        if (jpegImage != null && !jpegImage.Disposed)
        {
            jpegImage.Dispose();
            jpegImage = null;
        }
        if (this.tileReader != null)
        {
            this.tileReader.Dispose();
        }
        if (this.memoryStream != null)
        {
            this.memoryStream.Dispose();
        }
        base.ReleaseManagedResources();
    }

    private void SaveJpeg(JpegImage jpeg)
    {
        MemoryStream stream = this.GetMemoryStream(jpeg.Size);
        jpeg.Save(stream);

        var streamProcessor = bufferProcessor as IMemoryBufferProcessor;
        // Processors that implement IMemoryBufferProcessor receive the stream itself. Others
        // receive the underlying buffer with an explicit length, because GetBuffer can return more
        // bytes than were written.
        if (streamProcessor is object)
        {
            streamProcessor.ProcessStream(stream);
        }
        else
        {
            byte[] array = stream.GetBuffer();
            this.bufferProcessor.ProcessBuffer(array, (int)stream.Length);
        }

        this.bufferProcessor.FinishRows(jpeg.Height);
    }

    private MemoryStream GetMemoryStream(Size size)
    {
        // The same stream is reused for every saved JPEG; SetLength(0) discards the previous
        // contents.
        if (this.memoryStream != null)
        {
            this.memoryStream.SetLength(0L);
            return this.memoryStream;
        }
        // The first stream gets an initial capacity of width*height/6, for example 10922 bytes for
        // 256x256, and grows as needed.
        return this.memoryStream = new MemoryStream(size.Width * size.Height / 6);
    }
}
