using ZenviNor;
using System;
using System.Collections.Generic;

/// <summary>
/// Helper class for drawing operations and fills.
/// </summary>
internal sealed class RenderCache2
{
    /// <summary>
    /// Device.
    /// </summary>
    private readonly TypedWeakReference<IViewportMetrics> deviceReference;

    /// <summary>
    /// Drawn rectangles storage.
    /// </summary>
    private readonly List<CacheEntry> entries;

    /// <summary>
    /// Candidate bounds of the drawn storage.
    /// </summary>
    private readonly Rectangle[] candidateBounds;

    /// <summary>
    /// If set to true, already drawn areas are not stored again.
    /// </summary>
    private bool bypassCache;

    /// <summary>
    /// The device is held only through a weak reference; when the image buffer of the root parent
    /// has a positive size, that whole area is the only candidate bound, otherwise three fixed
    /// bounds are tried in order.
    /// </summary>
    public RenderCache2(IViewportMetrics device)
    {
        // GetSource can return null once the device has been collected, and FindBounds
        // dereferences it without a check.
        this.deviceReference = new TypedWeakReference<IViewportMetrics>(device);
        this.entries = new List<CacheEntry>();
        CadRasterImage2 image = device as CadRasterImage2;
        int width = -1;
        int height = -1;
        if (image != null)
        {
            ImageBuffer2 imageBuffer = HierarchyHelper.droq(HierarchyHelper.GetRootParent(image));
            if (imageBuffer != null)
            {
                width = imageBuffer.Width;
                height = imageBuffer.Height;
            }
        }

        if (width > 0 && height > 0)
        {
            this.candidateBounds = new Rectangle[] { new Rectangle(0, 0, width, height) };
        }
        else
        {
            // The order of these bounds matters: FindBounds takes the first one that lies wholly
            // inside the device bounds.
            this.candidateBounds = new Rectangle[] { new BufferSegment2().GetBounds(), new PageRecord2().GetBounds(), new BlockRecord4().GetBounds() };
        }
    }

    /// <summary>
    /// Gets a value indicating whether already drawn areas are kept when updating.
    /// </summary>
    /// <returns>
    /// true if already drawn areas are kept; false otherwise.
    /// </returns>
    public bool GetBypassCache()
    {
        return this.bypassCache;
    }

    /// <summary>
    /// Sets a value indicating whether already drawn areas are kept when updating.
    /// </summary>
    /// <param name="drawFromBegin">
    /// true if already drawn areas are kept; false otherwise.
    /// </param>
    public void SetBypassCache(bool drawFromBegin)
    {
        this.bypassCache = drawFromBegin;
    }

    /// <summary>
    /// Gets the device.
    /// </summary>
    /// <returns>
    /// The device.
    /// </returns>
    public IViewportMetrics GetSource()
    {
        return this.deviceReference.Get();
    }

    /// <summary>
    /// Copies the drawn parts of the integer array bitmap into the specified buffer.
    /// </summary>
    /// <param name="destRect">
    /// Destination rectangle of the image.
    /// </param>
    /// <param name="srcData">
    /// Raw 32-bpp image buffer.
    /// </param>
    public void WriteInts(Rectangle destRect, int[] srcData)
    {
        // Reading never creates a store; with nothing stored for these bounds the destination
        // buffer is left untouched.
        CacheEntry storage = this.GetIntEntry(this.FindBounds(), false);
        if (storage != null)
        {
            ((IntBufferEntry)storage).WriteIntRegion(destRect, srcData);
        }
    }

    /// <summary>
    /// Copies the drawn parts of the long array bitmap into the specified buffer.
    /// </summary>
    /// <param name="destRect">
    /// Destination rectangle of the image.
    /// </param>
    /// <param name="srcData">
    /// Raw image buffer.
    /// </param>
    public void WriteLongs(Rectangle destRect, long[] srcData)
    {
        CacheEntry storage = this.GetLongEntry(this.FindBounds(), false);
        if (storage != null)
        {
            ((Int64Entry)storage).WriteLongRegion(destRect, srcData);
        }
    }

    /// <summary>
    /// Copies the drawn parts of the packed image into the specified buffer.
    /// </summary>
    /// <param name="srcData">
    /// Raw packed pixel data.
    /// </param>
    /// <param name="destRect">
    /// Destination image rectangle.
    /// </param>
    /// <param name="palette">
    /// Color palette information.
    /// </param>
    public void WritePacked(byte[] srcData, Rectangle destRect, RenderOptions6 palette)
    {
        CacheEntry storage = this.GetPackedEntry(this.FindBounds(), palette, false);
        if (storage != null)
        {
            ((PackedBitmapEntry)storage).WriteRegion(srcData, destRect, palette);
        }
    }

    /// <summary>
    /// Stores the integer array bitmap.
    /// </summary>
    /// <param name="destRect">
    /// Destination rectangle of the image.
    /// </param>
    /// <param name="srcData">
    /// Source raw 32-bpp image.
    /// </param>
    public void UpdateInts(Rectangle destRect, IList<int> srcData)
    {
        // A store is created on first update for the found bounds.
        CacheEntry storage = this.GetIntEntry(this.FindBounds(), true);
        if (storage != null)
        {
            // With bypass on, a rectangle that already has any drawn pixel is not stored again;
            // with bypass off every update overwrites.
            if (!(storage.HasPixelsIn(destRect)) || !(this.GetBypassCache()))
            {
                ((IntBufferEntry)storage).UpdateIntRegion(destRect, srcData);
            }
        }
    }

    /// <summary>
    /// Stores the long array bitmap.
    /// </summary>
    /// <param name="destRect">
    /// Destination rectangle of the image.
    /// </param>
    /// <param name="srcData">
    /// Source raw image.
    /// </param>
    public void UpdateLongs(Rectangle destRect, long[] srcData)
    {
        CacheEntry storage = this.GetLongEntry(this.FindBounds(), true);
        if (storage != null)
        {
            if (!(storage.HasPixelsIn(destRect)) || !(this.GetBypassCache()))
            {
                ((Int64Entry)storage).UpdateLongRegion(destRect, srcData);
            }
        }
    }

    /// <summary>
    /// Stores the packed image.
    /// </summary>
    /// <param name="srcData">
    /// Raw packed pixel data.
    /// </param>
    /// <param name="destRect">
    /// Destination image rectangle.
    /// </param>
    /// <param name="palette">
    /// Color palette information.
    /// </param>
    public void UpdatePacked(byte[] srcData, Rectangle destRect, RenderOptions6 palette)
    {
        CacheEntry storage = this.GetPackedEntry(this.FindBounds(), palette, true);
        if (storage != null)
        {
            if (!(storage.HasPixelsIn(destRect)) || !(this.GetBypassCache()))
            {
                ((PackedBitmapEntry)storage).WriteRegionInPlace(srcData, palette.GetChannelCount(), destRect);
            }
        }
    }

    /// <summary>
    /// Finds the image bounds for drawing.
    /// </summary>
    /// <returns>
    /// Found bounds.
    /// </returns>
    private Rectangle FindBounds()
    {
        // Falls back to the device bounds themselves when no candidate fits wholly inside them.
        Rectangle bounds = this.GetSource().__n18bb25ccec122b23cebc0db1();
        for (int directionIndex = 0; directionIndex < this.candidateBounds.Length; ++directionIndex)
        {
            Rectangle direction = this.candidateBounds[directionIndex];
            // A candidate fits only when intersecting it with the device bounds leaves it
            // unchanged, that is, it is fully contained.
            if (Rectangle.Intersect(this.GetSource().__n18bb25ccec122b23cebc0db1(), direction) == direction)
            {
                bounds = direction;
                break;
            }
        }

        return bounds;
    }

    /// <summary>
    /// Gets the bitmap drawing store for the specified bounds.
    /// </summary>
    /// <param name="destRect">
    /// Destination bounds.
    /// </param>
    /// <param name="create">
    /// true to create a new one when not exists.
    /// </param>
    /// <returns>
    /// Found generic storage or null.
    /// </returns>
    private IntBufferEntry GetIntEntry(Rectangle destRect, bool create)
    {
        IntBufferEntry genericStorage = null;
        for (int storageIndex = 0; storageIndex < this.entries.Count; ++storageIndex)
        {
            CacheEntry storage = this.entries[storageIndex];
            if (!(storage is IntBufferEntry))
            {
                continue;
            }

            IntBufferEntry iimStorage = (IntBufferEntry)storage;
            // Stores are matched by exact bounds, so each distinct bound gets its own store and
            // the list grows by one per new bound.
            if (!(iimStorage.GetBounds() == destRect))
            {
                continue;
            }

            genericStorage = iimStorage;
            break;
        }

        if (genericStorage == null && create)
        {
            IntBufferEntry data = new IntBufferEntry(destRect);
            this.entries.Add(data);
            genericStorage = data;
        }

        return genericStorage;
    }

    /// <summary>
    /// Gets the draw store for the specified bounds.
    /// </summary>
    /// <param name="destRect">
    /// Destination bounds.
    /// </param>
    /// <param name="create">
    /// true to create a new one when not exists.
    /// </param>
    /// <returns>
    /// Found generic storage or null.
    /// </returns>
    private Int64Entry GetLongEntry(Rectangle destRect, bool create)
    {
        Int64Entry genericStorage = null;
        for (int storageIndex = 0; storageIndex < this.entries.Count; ++storageIndex)
        {
            CacheEntry storage = this.entries[storageIndex];
            if (!(storage is Int64Entry))
            {
                continue;
            }

            Int64Entry iimStorage = (Int64Entry)storage;
            if (!(iimStorage.GetBounds() == destRect))
            {
                continue;
            }

            genericStorage = iimStorage;
            break;
        }

        if (genericStorage == null && create)
        {
            Int64Entry data = new Int64Entry(destRect);
            this.entries.Add(data);
            genericStorage = data;
        }

        return genericStorage;
    }

    /// <summary>
    /// Gets the draw store for the specified bounds and palette.
    /// </summary>
    /// <param name="destRect">
    /// Destination bounds.
    /// </param>
    /// <param name="palette">
    /// Draw palette.
    /// </param>
    /// <param name="create">
    /// true to create a new one when not exists.
    /// </param>
    /// <returns>
    /// Found generic storage or null.
    /// </returns>
    private PackedBitmapEntry GetPackedEntry(Rectangle destRect, RenderOptions6 palette, bool create)
    {
        PackedBitmapEntry genericStorage = null;
        for (int storageIndex = 0; storageIndex < this.entries.Count; ++storageIndex)
        {
            CacheEntry storage = this.entries[storageIndex];
            if (!(storage is PackedBitmapEntry))
            {
                continue;
            }

            PackedBitmapEntry iimStorage = (PackedBitmapEntry)storage;
            // Packed stores must match both the pixel format and the bounds; the same bounds with
            // another format get a separate store.
            if (!(iimStorage.GetFormat() == palette.GetExportSettings()) || !(iimStorage.GetBounds() == destRect))
            {
                continue;
            }

            genericStorage = iimStorage;
            break;
        }

        if (genericStorage == null && create)
        {
            PackedBitmapEntry data = new PackedBitmapEntry(destRect, palette.GetExportSettings());
            this.entries.Add(data);
            genericStorage = data;
        }

        return genericStorage;
    }

    /// <summary>
    /// Represents the buffering store for bitmap drawing.
    /// </summary>
    private abstract class CacheEntry
    {
        /// <summary>
        /// Destination bounds.
        /// </summary>
        private readonly Rectangle bounds;

        /// <summary>
        /// Tracing of drawn pixels.
        /// </summary>
        private readonly Dictionary<int, RowState> rows = new Dictionary<int, RowState>();

        /// <summary>
        /// Last drawn destination bounds.
        /// </summary>
        private Rectangle lastDrawn = Rectangle.Empty;

        /// <summary>
        /// Each entry tracks drawn pixels per row: a row is either fully drawn or holds a sorted
        /// array of left/right pairs of drawn spans.
        /// </summary>
        protected CacheEntry(Rectangle destRect)
        {
            this.bounds = destRect;
        }

        /// <summary>
        /// Gets the image bounds.
        /// </summary>
        /// <returns>
        /// Image destination rectangle.
        /// </returns>
        public Rectangle GetBounds()
        {
            return this.bounds;
        }

        /// <summary>
        /// Determines whether any part of the specified rectangle has been drawn.
        /// </summary>
        /// <param name="rectangle">
        /// Source rectangle.
        /// </param>
        /// <returns>
        /// true if some part is drawn; otherwise, false.
        /// </returns>
        public bool HasPixelsIn(Rectangle rectangle)
        {
            return this.GetVisibleParts(rectangle).Count > 0;
        }

        /// <summary>
        /// Notifies about last drawn actions.
        /// </summary>
        /// <param name="rect">
        /// The last drawn rectangle.
        /// </param>
        protected void MarkDirty(Rectangle rect)
        {
            // Once the whole bounds have been drawn, further tracking is skipped, since every
            // query then reports the full area.
            if (this.lastDrawn == this.bounds)
            {
                return;
            }

            // shortcut for last drawn rect
            if (rect == this.bounds)
            {
                this.lastDrawn = this.bounds;
                return;
            }

            // checking if last drawn matches by width current
            bool fullWidthDrawn = (rect.Left == this.bounds.Left)
                    && (rect.Right == this.bounds.Right);
            // A rectangle spanning the full width marks each of its rows fully drawn and drops the
            // span array.
            int rectangleLeft = rect.Left;
            int rectangleRight = rect.Right;
            for (int m = rect.Top; m < rect.Bottom; m++)
            {
                RowState data = default(RowState);
                if (this.rows.ContainsKey(m))
                {
                    data = this.rows[m];
                }

                if (fullWidthDrawn)
                {
                    // no need to track region
                    data.FullyDrawn = true;
                    data.Regions = null;
                }
                else if (!(data.FullyDrawn))
                {
                    // we need to track the drawn regions of the row
                    int[] regions = data.Regions;
                    if (regions == null)
                    {
                        // no regions drawn
                        regions = new int[] { rectangleLeft, rectangleRight };
                    }
                    else
                    {
                        #region Retained region rebuilding
                        // Spans are stored flat as [left0, right0, left1, right1, ...] in
                        // ascending order; an even index is a left edge and an odd index a right
                        // edge.
                        int indexLeft = System.Array.BinarySearch(regions, rectangleLeft);
                        int indexRight = System.Array.BinarySearch(regions, rectangleRight);

                        // converting indexes from binary search
                        if (indexLeft < 0)
                        {
                            indexLeft = ~indexLeft;
                        }

                        if (indexRight < 0)
                        {
                            indexRight = ~indexRight;
                        }

                        int indexOutputLeft = indexLeft;
                        // A left edge landing inside an existing span (odd index) is widened back
                        // to that span's start, so overlapping spans merge.
                        if (indexLeft < regions.Length && indexLeft % 2 == 1 && indexLeft > 0)
                        {
                            indexOutputLeft--;
                        }

                        int indexOutputRight = indexRight;
                        if (indexOutputRight < regions.Length && indexOutputRight % 2 == 0)
                        {
                            if (regions[indexOutputRight] == rectangleRight)
                            {
                                indexOutputRight++;
                            }
                            else if (indexOutputRight > 0)
                            {
                                indexOutputRight--;
                            }
                        }

                        // For example, spans [0, 10, 20, 30] plus a new span 5 to 25 are meant to
                        // merge into the single span [0, 30].
                        int rightValue = rectangleRight;
                        if (indexOutputRight > 0 && indexOutputRight < regions.Length)
                        {
                            rightValue = Math.Max(regions[indexOutputRight], rightValue);
                        }

                        int leftValue = rectangleLeft;
                        if (indexOutputLeft < regions.Length)
                        {
                            leftValue = Math.Min(regions[indexOutputLeft], leftValue);
                        }

                        int countLeft = 0;
                        if (indexOutputLeft > 0)
                        {
                            countLeft = indexOutputLeft;
                        }

                        int countRight = 0;
                        if (indexOutputRight > 0 && indexOutputRight < (regions.Length - 2))
                        {
                            countRight = regions.Length - indexOutputRight - 1;
                        }
                        else if (indexOutputRight == 0)
                        {
                            countRight = regions.Length;
                        }

                        int[] newArray = new int[countLeft + countRight + 2];
                        if (countLeft > 0)
                        {
                            System.Array.Copy(regions, 0, newArray, 0, countLeft);
                        }

                        if (countRight > 0)
                        {
                            System.Array.Copy(regions, regions.Length - countRight, newArray, newArray.Length - countRight, countRight);
                        }

                        newArray[countLeft] = leftValue;
                        newArray[countLeft + 1] = rightValue;
                        regions = newArray;
                        // A row whose merged span equals the full bound width becomes fully drawn
                        // and stops keeping spans.
                        if (regions.Length == 2 && regions[0] == this.bounds.Left && regions[1] == this.bounds.Right)
                        {
                            regions = null;
                            data.FullyDrawn = true;
                        }

                        #endregion

                    }

                    data.Regions = regions;
                }

                this.rows[m] = data;
            }
        }

        /// <summary>
        /// Gets the drawn parts of the specified rectangle.
        /// </summary>
        /// <param name="source">
        /// Source rectangle.
        /// </param>
        /// <returns>
        /// Drawn areas.
        /// </returns>
        protected List<Rectangle> GetVisibleParts(Rectangle source)
        {
            int n = default(int);
            int row;
            List<Rectangle> areas = new List<Rectangle>();
            int[] regions;
            int xIndex;
            RowState data;
            // The query is clipped to the entry bounds first; an empty clip returns an empty list.
            Rectangle rectangle = Rectangle.Intersect(source, this.bounds);
            if (rectangle.Width <= 0)
            {
                return areas;
            }

            if (rectangle.Height <= 0)
            {
                return areas;
            }

            if (this.lastDrawn == this.bounds)
            {
                // all area is drawn
                areas.Add(rectangle);
                return areas;
            }

            int rectangleLeft = rectangle.Left;
            int rectangleRight = rectangle.Right;
            int top = rectangle.Top;
            // Rows with no recorded state are treated as not drawn and add nothing; the result
            // holds one rectangle per drawn row segment, each one pixel high.
            for (n = top; n < rectangle.Bottom; n++)
            {
                row = n;
                if (this.rows.ContainsKey(row))
                {
                    // we have information about this line draw
                    data = this.rows[row];
                    if (data.FullyDrawn)
                    {
                        // the whole line is drawn
                        Rectangle area = Rectangle.Intersect(new Rectangle(rectangleLeft, row, rectangleRight - rectangleLeft, 1), source);
                        if (area.Width > 0 && area.Height > 0)
                        {
                            areas.Add(area);
                        }
                    }
                    else
                    {
                        // only the drawn regions of the line
                        regions = data.Regions;
                        for (xIndex = 0; xIndex < regions.Length / 2; xIndex++)
                        {
                            int areaLeft = regions[xIndex * 2];
                            int areaRight = regions[xIndex * 2 + 1];
                            Rectangle area = Rectangle.Intersect(Rectangle.FromLeftTopRightBottom(areaLeft, row, areaRight, row + 1), source);
                            if (area.Width > 0 && area.Height > 0)
                            {
                                areas.Add(area);
                            }
                        }
                    }
                }
            }

            return areas;
        }

        internal struct RowState
        {
            public bool FullyDrawn;

            public int[] Regions;
        }
    }

    /// <summary>
    /// Represents the buffering store for bitmap drawing.
    /// </summary>
    private sealed class PackedBitmapEntry : RenderCache2.CacheEntry
    {
        /// <summary>
        /// Drawn storage.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Image palette.
        /// </summary>
        private readonly ColorValue palette;

        /// <summary>
        /// Stride (length of drawn row in bytes).
        /// </summary>
        private readonly int stride;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackedBitmapEntry"/> class.
        /// </summary>
        /// <param name="destRect">
        /// Destination bounds.
        /// </param>
        /// <param name="palette">
        /// Palette.
        /// </param>
        public PackedBitmapEntry(Rectangle destRect, ColorValue palette)
            : base(destRect)
        {
            this.palette = palette;
            // Stride is the row size in whole bytes, rounded up; for example 4 bits per pixel over
            // 5 pixels gives (20 + 7) / 8 = 3 bytes.
            int stride = (palette.GetComponentSum() * destRect.Width + 7) / 8;
            this.stride = stride;
            this.data = new byte[destRect.Height * stride];
        }

        /// <summary>
        /// Gets the source palette.
        /// </summary>
        /// <returns>
        /// The palette.
        /// </returns>
        public ColorValue GetFormat()
        {
            return this.palette;
        }

        /// <summary>
        /// Copies the drawn parts into the specified image.
        /// </summary>
        /// <param name="srcData">
        /// Image data.
        /// </param>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="palette">
        /// Color palette.
        /// </param>
        public void WriteRegion(byte[] srcData, Rectangle destRect, RenderOptions6 palette)
        {
            foreach (Rectangle subRect in this.GetVisibleParts(destRect))
            {
                // Copies from this store into the caller's buffer, one drawn sub-rectangle at a
                // time, so undrawn pixels in the caller's buffer are kept.
                CopyBits(srcData, palette.GetChannelCount(), destRect, this.data, this.stride, this.GetBounds(), subRect, this.palette);
            }
        }

        /// <summary>
        /// Stores the specified image.
        /// </summary>
        /// <param name="srcData">
        /// Source data.
        /// </param>
        /// <param name="srcStride">
        /// Source stride.
        /// </param>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        public void WriteRegionInPlace(byte[] srcData, int srcStride, Rectangle destRect)
        {
            Rectangle a = Rectangle.Intersect(this.GetBounds(), destRect);
            if (a.Width <= 0 || a.Height <= 0)
            {
                return;
            }

            // Here the store is the destination and the caller's buffer the source; the drawn area
            // is recorded only after the bits are copied.
            CopyBits(this.data, this.stride, this.GetBounds(), srcData, srcStride, destRect, a, this.palette);
            this.MarkDirty(a);
        }

        /// <summary>
        /// Copies the bits of the specified rectangle.
        /// </summary>
        /// <param name="dest">
        /// Destination bitmap data.
        /// </param>
        /// <param name="destStride">
        /// Destination stride.
        /// </param>
        /// <param name="destRect">
        /// Destination bounding rectangle.
        /// </param>
        /// <param name="source">
        /// Source bitmap data.
        /// </param>
        /// <param name="srcStride">
        /// Source stride.
        /// </param>
        /// <param name="srcRect">
        /// Source bounding rectangle.
        /// </param>
        /// <param name="rect">
        /// Rectangle to copy.
        /// </param>
        /// <param name="palette">
        /// Image palette.
        /// </param>
        private static void CopyBits(byte[] dest, int destStride, Rectangle destRect, byte[] source, int srcStride, Rectangle srcRect, Rectangle rect, ColorValue palette)
        {
            long sourceBuffer;
            int srcIndex, destIndex;

            int srcBitsPerPixel = palette.GetComponentSum();
            int n, bitLeft, left, mask;

            // Offsets are in bits, because a pixel need not fill whole bytes; x and y are byte
            // offsets into each row.
            int offset = rect.Left * srcBitsPerPixel;
            int width = rect.Width * srcBitsPerPixel;
            int x = (rect.Left - destRect.Left) * srcBitsPerPixel / 8;
            int destOffset = (rect.Top - destRect.Top) * destStride + x;
            int y = (rect.Left - srcRect.Left) * srcBitsPerPixel / 8;
            int srcOffset = (rect.Top - srcRect.Top) * srcStride + y;
            for (n = rect.Top; n < rect.Bottom; n++)
            {
                srcIndex = srcOffset;
                destIndex = destOffset;
                bitLeft = 0;
                sourceBuffer = 0;
                int num = offset % 8;
                left = width;
                // When the row starts in the middle of a byte, the high bits already in the
                // destination byte are kept and only the low bits come from the source.
                if (num != 0)
                {
                    byte existing = dest[destIndex];
                    int shift = 8 - num;
                    mask = ~((1 << shift) - 1);
                    sourceBuffer = existing & mask;

                    mask = ~mask;
                    sourceBuffer |= (uint)(source[srcIndex++] & mask);
                    sourceBuffer <<= 24;
                    bitLeft = 8;
                    left -= 8 - num;
                    if (left < 0)
                    {
                        bitLeft += left;
                    }
                }

                while (left > 0)
                {
                    do
                    {
                        // Bits are collected in the top 32 bits of the buffer and moved out a byte
                        // at a time from bit 24 down.
                        sourceBuffer |= (uint)(source[srcIndex++] << (24 - bitLeft));
                        left -= 8;
                        bitLeft += 8;
                        if (left < 0)
                        {
                            bitLeft += left;
                        }
                    }
                    while (bitLeft <= 24 && left > 0);

                    while (bitLeft >= 8)
                    {
                        dest[destIndex++] = (byte)(sourceBuffer >> 24);
                        sourceBuffer = sourceBuffer << 8;
                        bitLeft -= 8;
                    }
                }

                // A partial last byte is merged so the destination's low bits past the row end are
                // kept.
                if (bitLeft > 0)
                {
                    mask = (1 << (8 - bitLeft)) - 1;
                    byte b = (byte)(dest[destIndex] & mask);
                    mask = ~mask;
                    sourceBuffer = (sourceBuffer >> 24) & mask;
                    sourceBuffer = (sourceBuffer | b);
                    dest[destIndex] = (byte)sourceBuffer;
                }

                destOffset += destStride;
                srcOffset += srcStride;
            }
        }
    }

    /// <summary>
    /// Represents the buffering store for bitmap drawing.
    /// </summary>
    private sealed class Int64Entry : RenderCache2.ArrayEntry
    {
        /// <summary>
        /// Drawn storage.
        /// </summary>
        private readonly long[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="Int64Entry"/> class.
        /// </summary>
        /// <param name="destRect">
        /// Destination bounds.
        /// </param>
        public Int64Entry(Rectangle destRect)
            : base(destRect)
        {
            // One long per pixel, in row-major order over the bounds.
            this.data = new long[destRect.Width * destRect.Height];
        }

        /// <summary>
        /// Copies the drawn parts into the specified image.
        /// </summary>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="srcData">
        /// Image data.
        /// </param>
        public void WriteLongRegion(Rectangle destRect, long[] srcData)
        {
            this.WriteRegionRows(destRect, srcData, this.data);
        }

        /// <summary>
        /// Stores the specified image.
        /// </summary>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="srcData">
        /// Source data.
        /// </param>
        public void UpdateLongRegion(Rectangle destRect, long[] srcData)
        {
            this.CopyRegion(destRect, srcData, this.data);
        }
    }

    /// <summary>
    /// Represents the buffering store for bitmap drawing.
    /// </summary>
    private sealed class IntBufferEntry : RenderCache2.ArrayEntry
    {
        /// <summary>
        /// Drawn storage.
        /// </summary>
        private readonly int[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntBufferEntry"/> class.
        /// </summary>
        /// <param name="destRect">
        /// Destination bounds.
        /// </param>
        public IntBufferEntry(Rectangle destRect)
            : base(destRect)
        {
            this.data = new int[destRect.Width * destRect.Height];
        }

        /// <summary>
        /// Copies the drawn parts into the specified image.
        /// </summary>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="srcData">
        /// Image data.
        /// </param>
        public void WriteIntRegion(Rectangle destRect, int[] srcData)
        {
            this.WriteRegionRows(destRect, srcData, this.data);
        }

        /// <summary>
        /// Stores the specified image.
        /// </summary>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="srcData">
        /// Source data.
        /// </param>
        public void UpdateIntRegion(Rectangle destRect, IList<int> srcData)
        {
            this.UpdateRegion(destRect, srcData, this.data);
        }

        private void UpdateRegion(Rectangle destRect, IList<int> sourceList, IList<int> destList)
        {
            Rectangle a = Rectangle.Intersect(this.GetBounds(), destRect);
            if (a.Width <= 0 || a.Height <= 0)
            {
                return;
            }

            CopyListRows(sourceList, destRect, destList, this.GetBounds(), a);
            this.MarkDirty(a);
        }

        /// <summary>
        /// Works like CopyRows, but on lists, so a source given as IList&lt;int&gt; can be copied
        /// without first turning it into an array.
        /// </summary>
        private static void CopyListRows(IList<int> source, Rectangle sourceRect, IList<int> dest, Rectangle destRect, Rectangle targetRectangle)
        {
            int sourceIndex, destIndex, y;
            int sourceStride = sourceRect.Width;
            int destStride = destRect.Width;
            int x = targetRectangle.Width;

            sourceIndex = (targetRectangle.Top - sourceRect.Top) * sourceRect.Width +
                                   (targetRectangle.Left - sourceRect.Left);
            destIndex = (targetRectangle.Top - destRect.Top) * destRect.Width +
                        (targetRectangle.Left - destRect.Left);
            if (x > 0)
            {
                for (y = targetRectangle.Top; y < targetRectangle.Bottom; y++)
                {
                    MemoryUtility.daul<int>(source, (long)sourceIndex, dest, (long)destIndex, (long)x);
                    sourceIndex += sourceStride;
                    destIndex += destStride;
                }
            }
        }
    }

    /// <summary>
    /// Base for stores holding one array element per pixel; the row strides equal the rectangle
    /// widths.
    /// </summary>
    private abstract class ArrayEntry : RenderCache2.CacheEntry
    {
        protected ArrayEntry(Rectangle destRect)
            : base(destRect)
        {
        }

        /// <summary>
        /// Copies the drawn parts into the specified image.
        /// </summary>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="sourceList">
        /// Image data that receives the drawn parts.
        /// </param>
        /// <param name="destList">
        /// Drawn storage.
        /// </param>
        protected void WriteRegionRows(Rectangle destRect, System.Array sourceList, System.Array destList)
        {
            foreach (Rectangle subRect in this.GetVisibleParts(destRect))
            {
                CopyRows(destList, this.GetBounds(), sourceList, destRect, subRect);
            }
        }

        /// <summary>
        /// Stores the specified image.
        /// </summary>
        /// <param name="destRect">
        /// Destination rectangle.
        /// </param>
        /// <param name="source">
        /// Source data.
        /// </param>
        /// <param name="dest">
        /// Destination data.
        /// </param>
        protected void CopyRegion(Rectangle destRect, System.Array source, System.Array dest)
        {
            Rectangle a = Rectangle.Intersect(this.GetBounds(), destRect);
            if (a.Width <= 0 || a.Height <= 0)
            {
                return;
            }

            // Copies the intersection with the bounds, then marks it drawn, so later reads return
            // these pixels.
            CopyRows(source, destRect, dest, this.GetBounds(), a);
            this.MarkDirty(a);
        }

        private static void CopyRows(System.Array source, Rectangle sourceRect, System.Array dest, Rectangle destRect, Rectangle targetRectangle)
        {
            int sourceIndex, destIndex, y;
            int sourceStride = sourceRect.Width;
            int destStride = destRect.Width;
            int x = targetRectangle.Width;

            sourceIndex = (targetRectangle.Top - sourceRect.Top) * sourceRect.Width +
                                    (targetRectangle.Left - sourceRect.Left);
            destIndex = (targetRectangle.Top - destRect.Top) * destRect.Width +
                        (targetRectangle.Left - destRect.Left);
            if (x > 0)
            {
                for (y = targetRectangle.Top; y < targetRectangle.Bottom; y++)
                {
                    System.Array.Copy(source, sourceIndex, dest, destIndex, x);
                    sourceIndex += sourceStride;
                    destIndex += destStride;
                }
            }
        }
    }
}
