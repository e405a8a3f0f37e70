/*
 * Encodes TIFF page pixels as JPEG data and passes the bytes to a page source. The constructor
 * rejects secondary entries, decides whether incoming blocks need a Tiler, and sets up the
 * JpegImage from the source's photometric, quality, subsampling and precision. Write either draws
 * into the JPEG directly and flushes once all pixels have arrived, or goes through WriteTiled,
 * which flushes once per finished block or tile. Flush saves the JPEG into one reused MemoryStream
 * and hands the result to the page source.
 */
namespace Aspose.Drawing.Imaging.TiffImage
{
    using System.IO;

    internal sealed class ImageEncoder2 : DisposableBase
    {
        #region Variable

        private readonly IPageSource pageSource;
        private int remainingPixels;
        private readonly JpegImage image;
        private readonly Tiler tiler;
        private readonly bool isTiled;
        private readonly int[] tileBuffer;
        private MemoryStream stream;

        #endregion

        #region constructor

        public ImageEncoder2(int width, int height, IPageSource pageSource, ImageSource source, IHasSource owner, LoadOptions options)
        {
            if (source.GetEntryKind() == DirectoryEntryKind.Secondary)
            {
                throw new System.NotSupportedException(StringTable.Get(2013437480));
            }

            this.pageSource = pageSource;
            this.remainingPixels = width * height;
            this.isTiled = source.IsTiled();
            // A tiler is needed when the image is larger than one tile in either direction or, for
            // strips, taller than the rows per strip; for example, 64 rows against 16 rows per
            // strip qualifies.
            if (source.IsTiled() ? height > source.GetTileLength() || width > source.GetTileWidth() : height > source.GetRowsPerStrip())
            {
                this.tiler = new Tiler(source, owner, true);
                width = this.tiler.GetTileWidth();
                height = this.tiler.GetTileHeight();
                this.tileBuffer = new int[width * height];
            }
            else if (source.IsTiled())
            {
                // A tiled image that fits in one tile still gets a JPEG at least as large as a
                // full tile.
                width = (int)System.Math.Max(width, source.GetTileWidth());
                height = (int)System.Math.Max(height, source.GetTileLength());
            }

            ImageSettings settings = new ImageSettings();
            settings.SetColorSpace(ColorSpaceMap.FromPhotometric(source.GetPhotometric()));
            settings.SetQuality(source.GetQuality());
            // Subsampling settings apply only to YCbCr data. Precision 8 selects baseline
            // processing, and any other precision selects lossless.
            settings.SetSamples(source.GetPhotometric() == Photometric.Ycbcr ? SubsamplingInfo.CreateDefaults(source.GetSubsampling()) : null);
            settings.SetPrecision((byte)source.GetBitsPerSample()[0]);
            ImageSettings configured = settings;
            configured.SetSamplingFactors(configured.GetPrecision() == 8 ? ProcessMode.Baseline : ProcessMode.Lossless);
            this.image = new JpegImage(configured, width, height);
            this.image.SetBufferPool(owner.GetSource().CreateChild(0));
            this.image.ApplyLoadOptions(options);
        }

        #endregion

        #region Methods
        public void Write(int[] pixels, BlockRegion region)
        {
            if (this.tiler == null)
            {
                this.image.WritePixels(region, pixels);
                this.remainingPixels -= region.GetWidth() * region.GetHeight();
                // The flush happens only when the written areas add up to exactly width times
                // height.
                if (this.remainingPixels == 0)
                {
                    this.Flush(this.image);
                }
            }
            else
            {
                this.WriteTiled(pixels, region);
            }
        }

        private void WriteTiled(int[] pixels, BlockRegion region)
        {
            JpegImage target = this.image;
            Tiler currentTiler = this.tiler;
            bool isWhole = region.GetWidth() * region.GetHeight() == target.GetWidth() * target.ReadInt();
            bool isCurrent = currentTiler != null && currentTiler.GetCurrentRegion() == region;
            // A block as large as the whole JPEG, or the tiler's current block, is written at the
            // origin and flushed at once.
            if (isWhole | isCurrent)
            {
                if (isCurrent)
                {
                    currentTiler.Complete();
                    // A block that ends at the tiler's right edge moves the tiler's position down
                    // by the block height, to the next row of blocks.
                    if (region.GetRight() == currentTiler.GetTotalWidth())
                    {
                        currentTiler.GetPosition().Offset(0, region.GetHeight());
                    }
                }

                region.SetY(0);
                region.SetX(0);
                target.WritePixels(region, pixels);
                this.Flush(target);
            }
            else
            {
                currentTiler.AddPixels(pixels, region);
                BlockRegion tile;
                // Each tile that becomes ready is copied into the shared tile buffer, written over
                // the whole JPEG and flushed on its own.
                while (currentTiler.TryGetReady(out tile))
                {
                    currentTiler.GetTile(tile).CopyTo(this.tileBuffer);
                    target.WritePixels(target.Bounds(), this.tileBuffer);
                    // For strips, a short final strip is cropped: a total height of 100 with
                    // 16-row strips leaves a last strip at y 96 that is only 4 rows high.
                    if (!this.isTiled && tile.GetBottom() == currentTiler.GetTotalHeight() && tile.GetHeight() < target.ReadInt())
                    {
                        tile.SetY(0);
                        target.CropTo(tile);
                    }

                    this.Flush(target);
                }
            }
        }

        protected override void ReleaseResources()
        {
            JpegImage current = this.image;
            if (current != null && !current.IsDisposed())
            {
                current.Dispose();
                current = null;
            }

            if (this.tiler != null)
            {
                this.tiler.Dispose();
            }

            this.stream?.Dispose();

            base.ReleaseResources();
        }

        private void Flush(JpegImage source)
        {
            MemoryStream buffer = this.GetStream(source.Bounds());
            source.Save(buffer);
            IStreamTarget streamTarget = this.pageSource as IStreamTarget;
            if (streamTarget != null)
            {
                streamTarget.WriteStream(buffer);
            }
            else
            {
                // GetBuffer returns the whole backing array, which can be longer than the data, so
                // Length limits the write.
                byte[] bytes = buffer.GetBuffer();
                this.pageSource.WriteBytes(bytes, (int)buffer.Length);
            }

            this.pageSource.Skip(source.ReadInt());
        }

        private MemoryStream GetStream(Bitmap3 size)
        {
            if (this.stream != null)
            {
                // The stream is reused across flushes and emptied by resetting its length. Only
                // the first call sets its capacity, to width times height divided by six, which is
                // 10922 bytes for 256 by 256.
                this.stream.SetLength(0L);
                return this.stream;
            }

            return this.stream = new MemoryStream(size.GetWidth() * size.GetHeight() / 6);
        }

        #endregion

    }
}
