/*
 * Caches rectangular blocks of pixel data for one object with bounds. Each block is keyed by its
 * rectangle and its element kind: int, long, or bytes of a given pixel format. Every public call
 * first maps the requested rectangle to a tile rectangle through FindTileBounds, then looks the
 * tile up under one shared lock. The Write methods create the tile when it is missing, while the
 * UpdateExisting methods use only a tile that already exists. Int and long writes copy from the
 * caller's buffer into the tile and record which parts are covered, and the int and long
 * UpdateExisting calls copy only covered parts back into the caller's buffer. Nothing here removes
 * a tile, so the list grows with each new rectangle and kind.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class BoundsTileCache
{
    /// <summary>
    /// Wraps the tracked object, which GetBoundsObject reads back through apby on every lookup, so
    /// FindTileBounds clips against whatever Bounds that returns at the time.
    /// </summary>
    private readonly ImageHolder<IObjectWithBounds> boundsHolder;

    /// <summary>
    /// All tiles of every kind in creation order; it is searched linearly and only read or changed
    /// while syncRoot is held.
    /// </summary>
    private readonly List<TileRegionBase> tiles = new List<TileRegionBase>(2);

    /// <summary>
    /// Candidate tile rectangles from GetTileRegions; when this is null, FindTileBounds falls back
    /// to one centered region built from the request.
    /// </summary>
    private readonly Rectangle[] tileRegions;

    private readonly object syncRoot = new object();

    /// <summary>
    /// Only stored and returned by the accessors below; nothing else in this class reads it.
    /// </summary>
    private bool dirtyFlag;

    /// <summary>
    /// Initializes new instance of <see cref="BoundsTileCache" /> class.
    /// </summary>
    /// <param name="a">The object whose bounds are tracked.</param>
    public BoundsTileCache(IObjectWithBounds a)
    {
        this.boundsHolder = new ImageHolder<IObjectWithBounds>(a);
        this.tileRegions = GetTileRegions(a);
    }

    /// <summary>
    /// Gets the stored flag value.
    /// </summary>
    public bool GetDirtyFlag()
    {
        return this.dirtyFlag;
    }

    /// <summary>
    /// Sets the stored flag value.
    /// </summary>
    public void SetDirtyFlag(bool a)
    {
        this.dirtyFlag = a;
    }

    /// <summary>
    /// Gets the object whose bounds are tracked.
    /// </summary>
    public IObjectWithBounds GetBoundsObject()
    {
        return this.boundsHolder.apby();
    }

    /// <summary>
    /// Fills b, laid out row-major over c, from an existing int tile but only over parts that were
    /// written before; with no matching tile, b is left unchanged.
    /// </summary>
    public void UpdateExistingIntTile(Rectangle a, int[] b, Rectangle c)
    {
        this.GetIntTile(this.FindTileBounds(a), false)?.CopyCoveredInts(c, b);
    }

    /// <summary>
    /// Same as the int case for long data: only an existing tile is used and only its covered parts
    /// reach b.
    /// </summary>
    public void UpdateExistingLongTile(Rectangle a, long[] b, Rectangle c)
    {
        this.GetLongTile(this.FindTileBounds(a), false)?.CopyCoveredLongs(c, b);
    }

    /// <summary>
    /// Looks up an existing byte tile for g's pixel format and runs WriteRawRows over its covered
    /// parts; nothing happens when no such tile exists.
    /// </summary>
    public void UpdateExistingRawTile(Rectangle a, byte[] b, Rectangle c, RawDataSettings g)
    {
        this.GetByteTile(this.FindTileBounds(a), g, false)?.WriteRawRows(b, c, g);
    }

    public void WriteIntTile(Rectangle a, int[] b, Rectangle c)
    {
        this.WriteIntListTile(a, (IList<int>)b, c);
    }

    /// <summary>
    /// Creates the int tile for the mapped rectangle if needed, then copies the part of b
    /// (row-major over c) that overlaps the tile and marks that part covered.
    /// </summary>
    public void WriteIntListTile(Rectangle a, IList<int> b, Rectangle c)
    {
        IntTile tile = this.GetIntTile(this.FindTileBounds(a), true);
        if (tile == null)
        {
            return;
        }

        tile.CopyIntoIntList(c, b);
    }

    public void WriteLongTile(Rectangle a, long[] b, Rectangle c)
    {
        // Creates the long tile if needed and copies the overlapping part of b, laid out over c,
        // into it, marking that part covered.
        this.GetLongTile(this.FindTileBounds(a), true)?.CopyIntoLongs(c, b);
    }

    public void WriteRawTile(Rectangle a, byte[] b, Rectangle c, RawDataSettings g)
    {
        // Creates the byte tile for g's pixel format if needed and passes b with g's line size, so
        // rows of b may be longer than the pixel data they carry.
        this.GetByteTile(this.FindTileBounds(a), g, true)?.WriteRawRegion(b, g.LineSize, c);
    }

    /// <summary>
    /// Obtains candidate rectangles from the shared script engine for the given object; the result
    /// is cast directly, so anything other than a Rectangle array or null throws
    /// InvalidCastException.
    /// </summary>
    private static Rectangle[] GetTileRegions(object a)
    {
        return (Rectangle[])ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "_Sa7.`5Ta!", a);
    }

    /// <summary>
    /// Clips a to the tracked bounds and returns the first candidate that lies wholly inside the
    /// clipped rectangle; if none does, the clipped rectangle itself becomes the tile key, so the
    /// same request maps to the same key while bounds and candidates stay the same.
    /// </summary>
    private Rectangle FindTileBounds(Rectangle a)
    {
        Rectangle rectangle = Rectangle.Intersect(a, this.GetBoundsObject().Bounds);
        Rectangle result = rectangle;
        // The fallback region is built from the unclipped request a, not from the clipped
        // rectangle.
        Rectangle[] obj = this.tileRegions ?? new Rectangle[1] { GetDefaultRegion(a) };
        foreach (Rectangle rectangle2 in obj)
        {
            // Intersecting gives back the candidate unchanged only when it lies inside the clipped
            // request: clipped (0,0,100,100) accepts (10,10,20,20) but not (90,90,20,20), whose
            // intersection is (90,90,10,10).
            if (Rectangle.Intersect(rectangle, rectangle2) == rectangle2)
            {
                result = rectangle2;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Builds one region centered in a. A large request gets the threshold size, or a square when
    /// one fits. A smaller request gets a square of its shorter side, stretched along any side long
    /// enough.
    /// </summary>
    private static Rectangle GetDefaultRegion(Rectangle a)
    {
        Rectangle region = a;
        if (RasterizerProvider.IsLargeImage(a))
        {
            region.Size = RasterizerProvider.LargeImageThreshold;
            // side comes from the longer dimension and replaces the threshold size only when it
            // fits inside both width and height.
            int side = GetTileSide(Math.Max(a.Width, a.Height));
            if (side <= a.Width && side <= a.Height)
            {
                region.Size = new Size(side, side);
            }
        }
        else
        {
            // Starts from a square of the shorter side before either side is stretched.
            int side = Math.Min(region.Width, region.Height);
            region.Height = side;
            region.Width = side;
            // GetTileSide exceeds the threshold width only through its 4% branch, so only very
            // long sides are replaced by 4% of their length.
            if (GetTileSide(a.Width) > RasterizerProvider.LargeImageThreshold.Width)
            {
                region.Width = GetTileSide(a.Width);
            }

            if (GetTileSide(a.Height) > RasterizerProvider.LargeImageThreshold.Width)
            {
                region.Height = GetTileSide(a.Height);
            }
        }

        // Centering example: if a = (0,0,300,100) takes the small branch with no stretching, the
        // region is 100x100 and X moves by (300-100)/2 = 100, giving (100,0,100,100).
        region.X += (a.Width - region.Width) / 2;
        region.Y += (a.Height - region.Height) / 2;
        return region;
    }

    /// <summary>
    /// Returns 4% of a once that reaches the threshold width, otherwise the threshold width once a
    /// reaches it, otherwise a itself; with a threshold width of 256, 10000 gives 400, 1000 gives
    /// 256 and 100 gives 100.
    /// </summary>
    private static int GetTileSide(int a)
    {
        if (a * 0.04 >= RasterizerProvider.LargeImageThreshold.Width)
        {
            return (int)(a * 0.04);
        }

        if (a >= RasterizerProvider.LargeImageThreshold.Width)
        {
            return RasterizerProvider.LargeImageThreshold.Width;
        }

        return a;
    }

    /// <summary>
    /// Returns the int tile whose bounds equal a, creating and registering one when b is true;
    /// search and add happen under one lock, so two callers cannot add two tiles for one key, and
    /// null comes back only when b is false and nothing matches.
    /// </summary>
    private IntTile GetIntTile(Rectangle a, bool b)
    {
        IntTile result = null;
        lock (this.syncRoot)
        {
            foreach (TileRegionBase item in this.tiles)
            {
                if (item is IntTile intTile && intTile.GetBounds() == a)
                {
                    result = intTile;
                    break;
                }
            }

            if (result == null && b)
            {
                IntTile intTile2 = new IntTile(a);
                result = intTile2;
                this.tiles.Add(intTile2);
            }
        }

        return result;
    }

    private LongTile GetLongTile(Rectangle a, bool b)
    {
        LongTile result = null;
        lock (this.syncRoot)
        {
            foreach (TileRegionBase item in this.tiles)
            {
                if (item is LongTile longTile && longTile.GetBounds() == a)
                {
                    result = longTile;
                    break;
                }
            }

            if (result == null && b)
            {
                LongTile longTile2 = new LongTile(a);
                result = longTile2;
                this.tiles.Add(longTile2);
            }
        }

        return result;
    }

    private ByteRasterTile GetByteTile(Rectangle a, RawDataSettings b, bool c)
    {
        ByteRasterTile result = null;
        lock (this.syncRoot)
        {
            foreach (TileRegionBase item in this.tiles)
            {
                // Byte tiles must also match the pixel format, so one rectangle can hold a
                // separate byte tile per format.
                if (item is ByteRasterTile byteTile && byteTile.GetPixelFormat() == b.PixelDataFormat && byteTile.GetBounds() == a)
                {
                    result = byteTile;
                    break;
                }
            }

            if (result == null && c)
            {
                ByteRasterTile byteTile2 = new ByteRasterTile(a, b.PixelDataFormat);
                result = byteTile2;
                this.tiles.Add(byteTile2);
            }
        }

        return result;
    }

    /// <summary>
    /// Holds packed pixel rows for one pixel format, with each row padded to whole bytes.
    /// </summary>
    private sealed class ByteRasterTile : TileRegionBase
    {
        private readonly byte[] data;

        private readonly PixelDataFormat pixelFormat;

        private readonly int stride;

        public ByteRasterTile(Rectangle a, PixelDataFormat b)
            : base(a)
        {
            pixelFormat = b;
            // Stride rounds bits up to bytes: 24 bpp over 5 pixels is 120 bits, giving 15 bytes,
            // and 1 bpp over 10 pixels gives (10+7)/8 = 2 bytes.
            int num2 = (stride = (b.BitsPerPixel * a.Width + 7) / 8);
            data = new byte[a.Height * num2];
        }

        public PixelDataFormat GetPixelFormat()
        {
            return pixelFormat;
        }

        /// <summary>
        /// Runs CopyBits once per covered part of b, with the caller's buffer a laid out by
        /// c.LineSize over b and the tile data laid out by stride over the tile bounds; parts never
        /// marked covered are skipped.
        /// </summary>
        public void WriteRawRows(byte[] a, Rectangle b, RawDataSettings c)
        {
            lock (this.tileLock)
            {
                foreach (Rectangle item in this.GetCoveredRects(b))
                {
                    CopyBits(a, c.LineSize, b, data, stride, this.GetBounds(), item, pixelFormat);
                }
            }
        }

        /// <summary>
        /// Runs CopyBits with the tile data as first buffer and the caller's buffer as second over
        /// their overlap, then marks that overlap covered; with no overlap it does nothing.
        /// </summary>
        public void WriteRawRegion(byte[] a, int b, Rectangle c)
        {
            Rectangle rectangle = Rectangle.Intersect(this.GetBounds(), c);
            if (rectangle.Width > 0 && rectangle.Height > 0)
            {
                lock (this.tileLock)
                {
                    CopyBits(data, stride, this.GetBounds(), a, b, c, rectangle, pixelFormat);
                    this.MarkCovered(rectangle);
                }
            }
        }

        /// <summary>
        /// Works in bit offsets so formats below 8 bpp fit: for each row of o it places a
        /// LineSizeCalculator over g at that row's bit position inside n, then calls BY10s4RgKHGjb
        /// with a, the matching bit position inside c, and the row width in bits.
        /// </summary>
        private static void CopyBits(byte[] a, int b, Rectangle c, byte[] g, int l, Rectangle n, Rectangle o, PixelDataFormat s)
        {
            long num3 = 0L;
            long num4 = 0L;
            int bitsPerPixel = s.BitsPerPixel;
            int num6 = (o.Left - n.Left) * bitsPerPixel;
            int num7 = (o.Left - c.Left) * bitsPerPixel;
            int num8 = o.Width * bitsPerPixel;
            LineSizeCalculator writer = new LineSizeCalculator(g);
            for (int i = 0; i < o.Height; i++)
            {
                // The product is taken in long so large buffers do not overflow int; for example
                // row 3 with a 15-byte stride starts at 3*15*8 = 360 bits, plus the column shift.
                num3 = (o.Top - n.Top + i) * (long)l * 8L;
                num3 += num6;
                num4 = (o.Top - c.Top + i) * (long)b * 8L;
                num4 += num7;
                writer.Position = num3;
                writer.BY10s4RgKHGjb(a, num4, num8);
            }
        }
    }

    /// <summary>
    /// Tracks which parts of the tile rectangle have been written, either the whole tile at once
    /// through coveredBounds or per row, as full or as a list of [left, right) spans.
    /// </summary>
    private abstract class TileRegionBase
    {
        /// <summary>
        /// spanBoundaries holds left/right pairs in ascending order and is null once isFull is set.
        /// </summary>
        internal struct RowSpanInfo
        {
            public bool isFull;

            public int[] spanBoundaries;
        }

        private readonly Rectangle bounds;

        /// <summary>
        /// Equals bounds only after one MarkCovered call with exactly the tile rectangle; rows
        /// filled one by one never set it.
        /// </summary>
        private Rectangle coveredBounds = Rectangle.Empty;

        /// <summary>
        /// Keyed by absolute y; a missing key means nothing in that row is covered yet.
        /// </summary>
        private readonly Dictionary<int, RowSpanInfo> rows = new Dictionary<int, RowSpanInfo>();

        /// <summary>
        /// Guards rows, coveredBounds and the subclass data; every caller of MarkCovered and
        /// GetCoveredRects here holds it.
        /// </summary>
        protected readonly object tileLock = new object();

        protected TileRegionBase(Rectangle a)
        {
            this.bounds = a;
        }

        public Rectangle GetBounds()
        {
            return this.bounds;
        }

        public bool IntersectsAny(Rectangle a)
        {
            lock (this.tileLock)
            {
                return this.GetCoveredRects(a).Count > 0;
            }
        }

        /// <summary>
        /// Records a as covered by merging [a.Left, a.Right) into the span list of each row from
        /// a.Top up to a.Bottom; a rectangle spanning the full tile width marks its rows full
        /// outright.
        /// </summary>
        protected void MarkCovered(Rectangle a)
        {
            if (this.coveredBounds == this.GetBounds())
            {
                return;
            }

            if (a == this.GetBounds())
            {
                this.coveredBounds = this.GetBounds();
                return;
            }

            int num = a.Left;
            Rectangle rectangle = this.GetBounds();
            bool flag;
            if (num == rectangle.Left)
            {
                int num2 = a.Right;
                rectangle = this.GetBounds();
                flag = num2 == rectangle.Right;
            }
            else
            {
                flag = false;
            }

            bool flag2 = flag;
            int left = a.Left;
            int right = a.Right;
            int top = a.Top;
            int bottom = a.Bottom;
            for (int i = top; i < bottom; i++)
            {
                RowSpanInfo value = default(RowSpanInfo);
                if (this.rows.ContainsKey(i))
                {
                    value = this.rows[i];
                }

                if (flag2)
                {
                    value.isFull = true;
                    value.spanBoundaries = null;
                }
                else if (!value.isFull)
                {
                    int[] array = value.spanBoundaries;
                    if (array == null)
                    {
                        array = new int[2] { left, right };
                    }
                    else
                    {
                        // Example: row [0,10] with new [5,20] searches to 1 and 2; num7 drops to
                        // 0, val2 becomes 0, no entries are kept on either side, and the row
                        // becomes [0,20]. With new [20,30] both search to 2, both old entries are
                        // kept as prefix, giving [0,10,20,30].
                        int num4 = Array.BinarySearch(array, left);
                        int num5 = Array.BinarySearch(array, right);
                        if (num4 < 0)
                        {
                            num4 = ~num4;
                        }

                        if (num5 < 0)
                        {
                            num5 = ~num5;
                        }

                        int num6 = num5;
                        if (num6 < array.Length && num5 % 2 == 0)
                        {
                            if (array[num6] == right)
                            {
                                num6++;
                            }
                            else if (num6 > 0)
                            {
                                num6--;
                            }
                        }

                        int num7 = num4;
                        if (num4 < array.Length && num4 % 2 != 0 && num4 > 0)
                        {
                            num7--;
                        }

                        int val = right;
                        if (num6 > 0 && num6 < array.Length)
                        {
                            val = Math.Max(array[num6], val);
                        }

                        int val2 = left;
                        if (num7 < array.Length)
                        {
                            val2 = Math.Min(array[num7], val2);
                        }

                        int num8 = 0;
                        if (num7 > 0)
                        {
                            num8 = num7;
                        }

                        int num9 = 0;
                        if (num6 > 0 && num6 < array.Length - 2)
                        {
                            num9 = array.Length - num6 - 1;
                        }
                        else if (num6 == 0)
                        {
                            num9 = array.Length;
                        }

                        // The new array is num8 leading entries kept from the old one, then the
                        // merged pair, then num9 trailing entries.
                        int[] array2 = new int[num8 + num9 + 2];
                        if (num8 > 0)
                        {
                            Array.Copy(array, 0, array2, 0, num8);
                        }

                        if (num9 > 0)
                        {
                            Array.Copy(array, array.Length - num9, array2, array2.Length - num9, num9);
                        }

                        array2[num8] = val2;
                        array2[num8 + 1] = val;
                        array = array2;
                        // A single span covering the tile's full width is collapsed into isFull.
                        if (array.Length == 2)
                        {
                            int num10 = array[0];
                            rectangle = this.GetBounds();
                            bool flag3;
                            if (num10 == rectangle.Left)
                            {
                                int num11 = array[1];
                                rectangle = this.GetBounds();
                                flag3 = num11 == rectangle.Right;
                            }
                            else
                            {
                                flag3 = false;
                            }

                            if (flag3)
                            {
                                array = null;
                                value.isFull = true;
                            }
                        }
                    }

                    value.spanBoundaries = array;
                }

                this.rows[i] = value;
            }
        }

        /// <summary>
        /// Returns the covered parts of a clipped to the tile: one rectangle when the whole tile is
        /// covered, otherwise one-row rectangles per full row or span, and an empty list when
        /// nothing in a was written.
        /// </summary>
        protected List<Rectangle> GetCoveredRects(Rectangle a)
        {
            List<Rectangle> list = new List<Rectangle>();
            Rectangle rectangle = Rectangle.Intersect(a, this.GetBounds());
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return list;
            }

            if (this.coveredBounds == this.GetBounds())
            {
                list.Add(rectangle);
                return list;
            }

            int num = rectangle.Left;
            int right = rectangle.Right;
            int top = rectangle.Top;
            int bottom = rectangle.Bottom;
            int num2 = right - num;
            for (int i = top; i < bottom; i++)
            {
                if (!this.rows.ContainsKey(i))
                {
                    continue;
                }

                RowSpanInfo row = this.rows[i];
                if (row.isFull)
                {
                    // A full row yields a strip across the clipped width of that row.
                    Rectangle rectangle2 = Rectangle.Intersect(new Rectangle(num, i, num2, 1), a);
                    if (rectangle2.Width > 0 && rectangle2.Height > 0)
                    {
                        list.Add(rectangle2);
                    }

                    continue;
                }

                int[] array = row.spanBoundaries;
                for (int j = 0; j < array.Length / 2; j++)
                {
                    int num3 = array[j * 2];
                    int num4 = array[j * 2 + 1];
                    Rectangle rectangle3 = Rectangle.Intersect(Rectangle.FromLeftTopRightBottom(num3, i, num4, i + 1), a);
                    if (rectangle3.Width > 0 && rectangle3.Height > 0)
                    {
                        list.Add(rectangle3);
                    }
                }
            }

            return list;
        }
    }

    /// <summary>
    /// Shared copy code for tiles backed by one row-major array whose row length is the tile width.
    /// </summary>
    private abstract class ArrayTileRegionBase : TileRegionBase
    {
        public ArrayTileRegionBase(Rectangle a)
            : base(a)
        {
        }

        /// <summary>
        /// Copies from the tile array c into the caller's array b, laid out over a, only where the
        /// tile is covered, so unwritten positions in b keep their values.
        /// </summary>
        protected void CopyCoveredRegion(Rectangle a, Array b, Array c)
        {
            lock (this.tileLock)
            {
                foreach (Rectangle item in this.GetCoveredRects(a))
                {
                    CopyRect(c, this.GetBounds(), b, a, item);
                }
            }
        }

        /// <summary>
        /// Copies the caller's array b, laid out over a, into the tile array c where they overlap,
        /// then marks that overlap covered.
        /// </summary>
        protected void CopyIntoRegion(Rectangle a, Array b, Array c)
        {
            Rectangle rectangle = Rectangle.Intersect(this.GetBounds(), a);
            if (rectangle.Width > 0 && rectangle.Height > 0)
            {
                lock (this.tileLock)
                {
                    CopyRect(b, a, c, this.GetBounds(), rectangle);
                    this.MarkCovered(rectangle);
                }
            }
        }

        /// <summary>
        /// Copies rectangle l row by row from a, laid out over b, to c, laid out over g, using each
        /// rectangle's width as its row stride; l = (11,11,2,1) inside b = (10,10,4,3) starts at
        /// index 1*4+1 = 5.
        /// </summary>
        private static void CopyRect(Array a, Rectangle b, Array c, Rectangle g, Rectangle l)
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int width = b.Width;
            int width2 = g.Width;
            num3 = l.Width;
            num = (l.Top - b.Top) * b.Width + (l.Left - b.Left);
            num2 = (l.Top - g.Top) * g.Width + (l.Left - g.Left);
            if (num3 > 0)
            {
                for (int i = l.Top; i < l.Bottom; i++)
                {
                    Array.Copy(a, num, c, num2, num3);
                    num += width;
                    num2 += width2;
                }
            }
        }
    }

    /// <summary>
    /// Tile storing one long per pixel in a row-major array the size of its bounds.
    /// </summary>
    private sealed class LongTile : ArrayTileRegionBase
    {
        private readonly long[] values;

        public LongTile(Rectangle a)
            : base(a)
        {
            values = new long[a.Width * a.Height];
        }

        public void CopyCoveredLongs(Rectangle a, long[] b)
        {
            this.CopyCoveredRegion(a, b, values);
        }

        public void CopyIntoLongs(Rectangle a, long[] b)
        {
            this.CopyIntoRegion(a, b, values);
        }
    }

    /// <summary>
    /// Tile storing one int per pixel; writes take any IList, while reads fill an int array.
    /// </summary>
    private sealed class IntTile : ArrayTileRegionBase
    {
        private readonly int[] values;

        public IntTile(Rectangle a)
            : base(a)
        {
            values = new int[a.Width * a.Height];
        }

        public void CopyCoveredInts(Rectangle a, int[] b)
        {
            this.CopyCoveredRegion(a, b, values);
        }

        public void CopyIntoIntList(Rectangle a, IList<int> b)
        {
            this.CopyIntoList(a, b, values);
        }

        /// <summary>
        /// Same row walk as CopyRect for IList buffers, with each row copied through
        /// ArrayCopier.CopyList using long offsets.
        /// </summary>
        private static void CopyListRect(IList<int> a, Rectangle b, IList<int> c, Rectangle g, Rectangle l)
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int width = b.Width;
            int width2 = g.Width;
            num3 = l.Width;
            num = (l.Top - b.Top) * b.Width + (l.Left - b.Left);
            num2 = (l.Top - g.Top) * g.Width + (l.Left - g.Left);
            if (num3 > 0)
            {
                for (int i = l.Top; i < l.Bottom; i++)
                {
                    ArrayCopier.CopyList<int>(a, (long)num, c, (long)num2, (long)num3);
                    num += width;
                    num2 += width2;
                }
            }
        }

        private void CopyIntoList(Rectangle a, IList<int> b, IList<int> c)
        {
            Rectangle rectangle = Rectangle.Intersect(this.GetBounds(), a);
            if (rectangle.Width > 0 && rectangle.Height > 0)
            {
                lock (this.tileLock)
                {
                    CopyListRect(b, a, c, this.GetBounds(), rectangle);
                    this.MarkCovered(rectangle);
                }
            }
        }
    }
}
