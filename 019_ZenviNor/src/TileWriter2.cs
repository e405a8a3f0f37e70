/*
 * Writes a rectangle of content to an IBoundsAware target one tile at a time, shrinking the tiles
 * whenever memory runs short, and also defines a compound-document directory entry wrapper and a
 * plain field holder. WriteTiles and WriteBounded check the rectangle and build a work list,
 * either the rectangle itself or single rows in interlaced pass order. WriteMeasurable or
 * WriteSimple then walk that list through a TileIterator, calling SetBounds for each tile. When a
 * tile is refused or throws, the iterator first cuts the tile height, then switches to one-row
 * tiles and halves their width, and throws OutOfMemoryException once nothing smaller is left.
 * DirectoryEntryBase exposes an IRecordEntry's name, type, times and class id, and compares
 * entries through it. PixelDataInfo only stores values and reports the kind byte for 'H'.
 */
using System;
using System.Collections.Generic;

using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed partial class TileWriter2
{
    /// <summary>
    /// Cuts each rectangle, in list order, into sub-tiles of at most tileHeight rows by tileWidth
    /// columns. The tile size is shared by all rectangles and is not restored when moving on to the
    /// next one. Reset starts it at the largest height and width in the list.
    /// </summary>
    private sealed class TileIterator
    {
        private readonly Rectangle[] tiles;

        /// <summary>
        /// Set by FindTileSize and cleared by ClearSizeSearch. While it is set, a further
        /// FindTileSize call only shrinks the tile by one step instead of searching again.
        /// </summary>
        private bool sizeSearched;
        /// <summary>
        /// Once true, tiles are one row high and Advance steps along the columns of each row.
        /// </summary>
        private bool splitByWidth;
        /// <summary>
        /// Set when no smaller tile exists. The next ReduceTileSizeBy call then throws
        /// OutOfMemoryException.
        /// </summary>
        private bool exhausted;
        private int tileHeight;
        private int tileWidth;
        /// <summary>
        /// Index into tiles. A value equal to TileCount means every rectangle is done.
        /// </summary>
        internal int currentIndex;
        /// <summary>
        /// Offsets of the current tile inside tiles[currentIndex], in rows and columns from its
        /// top-left corner.
        /// </summary>
        private int rowOffset;
        private int columnOffset;

        public TileIterator(Rectangle a)
        {
            tiles = new Rectangle[] { a };

            Reset();
        }

        public TileIterator(IList<Rectangle> a)
        {
            tiles = new Rectangle[a.Count];
            MemoryUtility.CopyList(a, tiles, (long)tiles.Length);

            Reset();
        }

        public int TileCount()
        {
            return tiles.Length;
        }
        public bool IsFinished()
        {
            return currentIndex >= TileCount();
        }

        /// <summary>
        /// Clips the tile to what remains of the rectangle. For a rectangle 100 wide, with
        /// tileWidth 40 and columnOffset 80, the width is Min(20, 40) = 20.
        /// </summary>
        public Rectangle CurrentTile()
        {
            Rectangle r = tiles[currentIndex];
            return new Rectangle(r.Left + columnOffset, r.Top + rowOffset,
                Math.Min(r.Width - columnOffset, tileWidth), Math.Min(r.Height - rowOffset, tileHeight));
        }

        /// <summary>
        /// Returns false when iteration ends. In width mode only one row is stepped at a time,
        /// because tileHeight is 1 there. Example: width 100 and tileWidth 40 give column offsets
        /// 0, 40 and 80, then row + 1 at column 0.
        /// </summary>
        public bool Advance()
        {
            if (IsFinished()) return false;
            Rectangle r = tiles[currentIndex];

            if (splitByWidth)
            {
                columnOffset += tileWidth;

                if (columnOffset >= r.Width)
                {
                    rowOffset += 1;
                    columnOffset = 0;

                    if (rowOffset >= r.Height)
                    {
                        currentIndex += 1;
                        rowOffset = 0;

                        return !IsFinished();
                    }
                }
            }
            else
            {
                rowOffset += tileHeight;
                columnOffset = 0;

                if (rowOffset >= r.Height)
                {
                    currentIndex += 1;
                    rowOffset = 0;

                    return !IsFinished();
                }
            }
            return true;
        }

        public void ReduceTileSize() { ReduceTileSizeBy(1); }
        /// <summary>
        /// The argument is the new tile height, not an amount to subtract. It is halved only when
        /// it equals the current height: tileHeight 100 with a = 25 gives 25, and 25 with a = 25
        /// gives 12. A result of 1 or less switches to single-row tiles. In width mode the argument
        /// is ignored and the width is halved instead.
        /// </summary>
        public void ReduceTileSizeBy(int a)
        {
            TraceLog.
                WriteMessage(string.
                Format(ResourceStrings2.
                GetString(-923742701), a, tileWidth, a), typeof(TileWriter2));
            // When this is called from a caller's OutOfMemoryException handler, the throw leaves
            // that handler and ends the write loop.
            if (exhausted)
                throw new OutOfMemoryException();

            if (!splitByWidth)
            {
                a = tileHeight == a ? a / 2 : a;
                splitByWidth = a <= 1;
                tileHeight = Math.Max(1, a);
            }
            else
            {
                tileWidth /= 2;
                if (tileWidth <= 1)
                    exhausted = true;
            }
        }

        /// <summary>
        /// Divides the current tile height by the factor from the exception: a height of 64 with a
        /// factor of 4 requests 16 rows, and the result is never below 1.
        /// </summary>
        public void ReduceOnLimit(int a)
        {
            TraceLog.
                WriteMessage(string.
                Format(ResourceStrings2.
                GetString(-923742247), tileHeight, tileWidth, a, CurrentTile().Height), typeof(TileWriter2));
            int b = Math.Max(1, CurrentTile().Height / a);
            ReduceTileSizeBy(b);
        }
        /// <summary>
        /// Probes candidate sizes by halving the current tile: rows first, starting from its
        /// height, then columns once a single row is reached. It keeps the first candidate that
        /// both fits under the limit and passes the memory probe.
        /// </summary>
        public void FindTileSize(IBoundsMeasurable a)
        {
            // A second refusal for the same tile skips the search and takes one reduction step.
            if (sizeSearched)
            {
                ReduceTileSize();
                return;
            }

            Rectangle r = CurrentTile();
            // f is scaled by a row count and b by a column count below, so they act as the cost of
            // one row and of one column.
            ulong f = a.MeasureHeight(r);
            ulong b = a.MeasureArea();
            int c = r.Height;
            int d = r.Width;

            do
            {
                TraceLog.
                    WriteMessage(string.
                    Format(ResourceStrings2.
                    GetString(-923742387),
                    c,
                    d,
                    tileHeight,
                    tileWidth), typeof(TileWriter2));
                // Example: a height of 100 tries 50, 25, 12, 6, 3 and 1 in turn, stopping at the
                // first accepted value.
                if (c > 1)
                {
                    c /= 2;

                    ulong e = f * (ulong)c;

                    ulong ulimit = (ulong)a.GetData().cxcn(a);
                    // A positive limit takes precedence. The candidate must fit under the limit,
                    // and the probe is then asked about the candidate.
                    bool ismem = (ulimit == 0 || ulimit >= e) && AllocatorFactory.Get(MemoryProbe).__n0c276a5ae7d587b1c7588757(e);
                    // Inside a do-while, continue jumps to the loop condition, so the next halving
                    // is tried.
                    if (!ismem) continue;

                    tileHeight = c;
                    break;
                }
                // Rows are down to one and still refused, so tiles become single rows and the
                // search moves on to the width.
                if (!splitByWidth)
                {
                    tileHeight = 1;
                    splitByWidth = true;
                }

                if (d > 1)
                {
                    d /= 2;
                    ulong g;
                    bool val;
                    if (d >= 1)
                    {
                        g = b * (ulong)d;

                        // Here the probe runs before the limit check. Both must pass for the width
                        // to be kept.
                        val = AllocatorFactory.Get(MemoryProbe).__n0c276a5ae7d587b1c7588757(g);
                        if (val)
                        {
                            long h = a.GetData().cxcn(a);
                            if (h > 0 && (ulong)h < g) val = false;
                        }
                        if (!val) continue;

                        tileWidth = d;
                        break;
                    }
                    // No narrower width remains, so the next reduction will throw.
                    exhausted = true;
                    break;
                }
                exhausted = true;
                break;
            } while (c > 1 || d > 1);

            // Recorded so that a repeated refusal of the same tile does not repeat the search.
            sizeSearched = true;
        }

        /// <summary>
        /// Called after each written tile, so the next FindTileSize starts a fresh search.
        /// </summary>
        public void ClearSizeSearch()
        {
            sizeSearched = false;
        }

        private void Reset()
        {
            sizeSearched = false;
            splitByWidth = false;
            exhausted = false;
            tileHeight = 0;
            tileWidth = 0;

            foreach (Rectangle r in tiles)
            {
                if (r.Height > tileHeight)
                    tileHeight = r.Height;
                if (r.Width > tileWidth)
                    tileWidth = r.Width;
            }

            // The long multiplication cannot overflow int. A largest tile of 1x1 can never shrink.
            exhausted = (long)tileWidth * (long)tileHeight == 1;
            currentIndex = 0;
            rowOffset = 0;
            columnOffset = 0;
        }
    }

    /// <summary>
    /// Shared by every instance: the mode handed to AllocatorFactory.Get for each memory check in
    /// this class.
    /// </summary>
    public static ApproximationMode MemoryProbe;

    /// <summary>
    /// b and c are the full image width and height. The rectangle must fit inside them, and the
    /// rows written are b wide.
    /// </summary>
    public static void WriteBounded(Rectangle a, int b, int c, IBoundsAware d, IContentSource e)
    {
        if (a.Bottom > c)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923746074), ResourceStrings2.GetString(-923417484));
        if (a.Right > b)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923746069), ResourceStrings2.GetString(-923417548));

        WriteTiles(a, d, TileMode2.Interlaced, b, c, e);
    }

    public static void WriteTiles(Rectangle a, IBoundsAware b, IContentSource c)
    {
        WriteTiles(a, b, TileMode2.Normal, 0, 0, c);
    }

    /// <summary>
    /// d and e are used only in interlaced mode, as row width and full height.
    /// </summary>
    private static void WriteTiles(Rectangle a, IBoundsAware b, TileMode2 c, int d, int e, IContentSource f)
    {
        if (b == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923746064));

        if (a.Width <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923746107), ResourceStrings2.GetString(-923746102));
        if (a.Height <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923746168), ResourceStrings2.GetString(-923417202));
        if (a.Left < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923746147), ResourceStrings2.GetString(-923417264));
        if (a.Top < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923746206), ResourceStrings2.GetString(-923417324));

        List<Rectangle> g = new List<Rectangle>();

        // Rows are grouped into four passes: every 8th row from 0, every 8th from 4, every 4th
        // from 2, and every 2nd from 1. h is the deepest pass that holds any requested row.
        if (c == TileMode2.Interlaced)
        {
            int h = 0;
            int i = a.Bottom;

            // Any 8 consecutive rows include an odd row, so scanning them would give 4 anyway.
            if (a.Height >= 8)
            {
                h = 4;
            }
            else
            {
                // Odd rows set 4, rows at 2 mod 4 set 3, rows at 4 mod 8 set at least 2, and rows
                // at 0 mod 8 set at least 1.
                for (int j = a.Top; j < i; j++)
                {
                    if ((j) % 2 == 1)
                    {
                        h = 4;
                        break;
                    }

                    else if ((j) % 4 == 2)
                    {
                        h = 3;

                    }
                    else
                    {
                        int k = (j) % 8;
                        if (k == 4)
                        {
                            h = Math.Max(h, 2);
                        }
                        else if (k == 0)
                        {
                            h = Math.Max(h, 1);
                        }
                    }
                }
            }

            // Only the deepest pass is cut off at a.Bottom. Setting i to e afterwards makes every
            // earlier pass run to the full height.
            if (h == 4)
            {
                for (int l = 1; l < i; l += 2)
                {
                    g.Add(new Rectangle(0, l, d, 1));
                }

                i = e;
            }
            // Inserting at a running index puts this pass, in ascending row order, ahead of every
            // pass already in the list.
            if (h >= 3)
            {
                int m = 0;
                for (int n = 2; n < i; n += 4)
                {
                    g.Insert(m++, new Rectangle(0, n, d, 1));
                }

                i = e;
            }
            if (h >= 2)
            {
                int o = 0;
                for (int p = 4; p < i; p += 8)
                {
                    g.Insert(o++, new Rectangle(0, p, d, 1));
                }

                i = e;
            }
            if (h >= 1)
            {
                int q = 0;
                // Example: Top 4 and Height 1 give h = 2, so the list is rows 0, 8, 16 and so on
                // below e, followed by row 4.
                for (int r = 0; r < i; r += 8)
                {
                    g.Insert(q++, new Rectangle(0, r, d, 1));
                }
            }
        }
        else
        {
            g.Add(a);
        }

        // Targets that can measure their needs get pre-checked tiles. Others are only handled
        // after an exception.
        IBoundsMeasurable measurable = b as IBoundsMeasurable;
        if (measurable != null)
            WriteMeasurable(measurable, g, f);
        else
            WriteSimple(b, g, f);
    }

    /// <summary>
    /// Splits a rectangle in two when SetBounds runs out of memory: rows are halved first, and
    /// columns only once it is a single row. A 1x1 rectangle that fails rethrows.
    /// </summary>
    private static void WriteSplitting(Rectangle a, IBoundsAware b, List<Rectangle> c, IContentSource d)
    {
        Rectangle e = a;
        PathRasterizer2 f = PathRasterizer2.Create(c.Count, d);
        while (c.Count > 0)
        {
            ReaderCursor.TryApply((IRootProvider)f, default(PathCommand));
            int dif, wid;
            try
            {
                e = c[0];
                // The rectangle is removed before the attempt, so after a failure only its two
                // pieces are retried.
                c.RemoveAt(0);
                b.SetBounds(e);
            }
            catch (OutOfMemoryException)
            {
                wid = e.Width;
                do
                {
                    dif = e.Height;
                    if (dif > 1)
                    {
                        dif /= 2;
                        break;
                    }
                    else
                    {
                        if (wid == 1) throw;

                        wid /= 2;
                        break;
                    }
                } while (true);
                Rectangle fir = new Rectangle(e.Left, e.Top, wid, dif);
                Rectangle sec;
                // The second piece is the lower part when the height was split, otherwise the
                // right part. Example: 10x7 becomes 10x3 at Top and 10x4 below it, while a 9x1 row
                // becomes widths 4 and 5.
                do
                {
                    if (e.Height != dif)
                    {
                        int siz = e.Top + dif;
                        sec = new Rectangle(e.Left, siz, wid, e.Height - dif);
                        break;
                    }
                    int rec = e.Left + wid;
                    sec = new Rectangle(rec, e.Top, e.Width - wid, dif);
                    break;
                } while (true);
                // Both pieces go to the front in order, so they are tried next, before the rest of
                // the list.
                c.Insert(0, fir);
                c.Insert(1, sec);
            }
        }
    }
    /// <summary>
    /// Checks each tile's memory need before writing it, and shrinks the tile until the need fits
    /// or nothing smaller is left.
    /// </summary>
    private static void WriteMeasurable(IBoundsMeasurable a, IList<Rectangle> b, IContentSource c)
    {
        IToggleable d = AmbientContextHolder.GetCurrent();

        TileIterator e = new TileIterator(b);
        PathRasterizer2 g = PathRasterizer2.Create(b.Count, c);
        while (!e.IsFinished())
        {
            // The interruption check runs once per attempt, including retries of the same tile.
            if (d != null)
                if (d.__naded73396b90adad5f79411c())
                    throw new OperationInterruptedException(ResourceStrings2.GetString(-923699887));

            ReaderCursor.TryApply((IRootProvider)g, default(PathCommand));

            Rectangle h = e.CurrentTile();

            try
            {
                ulong i = a.MeasureWidth(h);

                ulong j = (ulong)a.GetData().cxcn(a);

                // A positive limit below the need rejects the tile without asking the probe.
                bool k = (j == 0 || j >= i) && AllocatorFactory.Get(MemoryProbe).__n0c276a5ae7d587b1c7588757(i);

                // After a successful write the size search is cleared, so the next refusal
                // searches again from the new tile's height.
                if (k)
                {
                    a.SetBounds(h);

                    e.Advance();
                    e.ClearSizeSearch();
                }
                else
                {
                    // No Advance here: the same position is retried with the smaller size.
                    e.FindTileSize(a);
                }

                // Runs after every attempt that did not throw, whether or not the tile was
                // written.
                a.GetData().cxde();
            }
            // Закончилась память - далее пробуем мелкими объемами
            catch (LimitMemoryException limitEx)
            {
                TraceLog.
                WriteMessage(string.
                Format(ResourceStrings2.
                GetString(-923746185), limitEx), typeof(TileWriter2));
                // The reduction is driven by the factor the exception carries.
                e.ReduceOnLimit((int)limitEx.ReduceMemoryFactor);
            }
            // Закончилась память - далее пробуем мелкими объемами
            catch (OutOfMemoryException)
            {
                TraceLog.
                    WriteMessage(string.
                    Format(ResourceStrings2.
                    GetString(-923746213)), typeof(TileWriter2));
                GC.Collect();
                // The new height is a quarter of the failed tile's height, so 40 becomes 10. Once
                // the iterator is exhausted, this call throws and ends the write.
                e.ReduceTileSizeBy(Math.Max(h.Height / 4, 1));
            }
        }

        // Runs only after every tile has been written.
        a.GetData().cxco(a);
    }

    /// <summary>
    /// Without any measurement, shrinking happens only after SetBounds throws. After a limit
    /// exception the tile is shrunk and retried. After OutOfMemoryException it is shrunk and the
    /// exception is rethrown, which ends the write.
    /// </summary>
    private static void WriteSimple(IBoundsAware a, IList<Rectangle> b, IContentSource c)
    {
        IToggleable d = AmbientContextHolder.GetCurrent();

        TileIterator e = new TileIterator(b);
        PathRasterizer2 g = PathRasterizer2.Create(b.Count, c);
        while (!e.IsFinished())
        {
            if (d != null)
                if (d.__naded73396b90adad5f79411c())
                    throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));

            ReaderCursor.TryApply((IRootProvider)g, default(PathCommand));

            Rectangle h = e.CurrentTile();

            try
            {
                a.SetBounds(h);

                e.Advance();
            }
            // Закончилась память - далее пробуем мелкими объемами
            catch (LimitMemoryException limitEx)
            {
                TraceLog.
                    WriteMessage(string.
                    Format(ResourceStrings2.
                    GetString(-923746246), limitEx), typeof(TileWriter2));
                e.ReduceOnLimit((int)limitEx.ReduceMemoryFactor);
            }
            // Закончилась память - далее пробуем мелкими объемами
            catch (OutOfMemoryException)
            {
                TraceLog.
                    WriteMessage(string.
                    Format(ResourceStrings2.
                    GetString(-923745820)), typeof(TileWriter2));
                GC.Collect();
                e.ReduceTileSizeBy(Math.Max(h.Height / 4, 1));
                throw;
            }
        }
    }
}
/// <summary>
/// Wraps an IRecordEntry set after construction. Ordering, equality and every property read or
/// write go through it.
/// </summary>
internal abstract class DirectoryEntryBase : IComparable<DirectoryEntryBase>
{
    private readonly CompoundDocument owner;
    /// <summary>
    /// Null until SetEntry is called. Until then every member that dereferences it throws, except
    /// ToString.
    /// </summary>
    private IRecordEntry entry;

    protected DirectoryEntryBase(CompoundDocument a)
    {
        owner = a;
    }

    protected CompoundDocument GetOwner()
    {
        return owner;
    }

    protected void ValidateLeaf()
    {
        if (GetOwner().dibj())
            throw new ylw(ResourceStrings2.GetString(-923276515));
    }

    internal IRecordEntry GetEntry()
    {
        return entry;
    }

    internal void SetEntry(IRecordEntry a)
    {
        entry = a;
    }

    internal int CompareToEntry(DirectoryEntryBase a)
    {
        return GetEntry().
            CompareTo(a.
            GetEntry());
    }
    /// <summary>
    /// The cast throws InvalidCastException for any object that is not a DirectoryEntryBase.
    /// </summary>
    public int CompareObject(object a)
    {
        return GetEntry().
            CompareTo(((DirectoryEntryBase)a).
            GetEntry());
    }

    /// <summary>
    /// Entries are equal when both references are the same or null, or when their entries compare
    /// as 0.
    /// </summary>
    public static bool operator ==(DirectoryEntryBase a, DirectoryEntryBase b)
    {
        if (ReferenceEquals(a, b)) return true;
        if (a is null || b is null) return false;

        return a.CompareToEntry(b) == 0;
    }
    public static bool operator !=(DirectoryEntryBase a, DirectoryEntryBase b)
    {
        return !(a == b);
    }

    public override bool Equals(object a)
    {
        return a != null && CompareObject(a) == 0;
    }

    public override int GetHashCode()
    {
        return GetEntry().
            GetLabel().
            GetHashCode();
    }

    /// <summary>
    /// A null or empty label yields an empty string. Otherwise trailing NUL padding is removed.
    /// </summary>
    public string GetName()
    {
        string a = GetEntry().
            GetLabel();

        if (string.IsNullOrEmpty(a))
            return string.Empty;

        return a.
            TrimEnd('\0');
    }
    public long GetSize()
    {
        return GetEntry().
            GetTimestamp();
    }
    public bool IsStorage()
    {
        return
            GetEntry().
            GetCreator() ==
            StorageType.StgStorage;
    }
    public bool IsStream()
    {
        return
            GetEntry().
            GetCreator() ==
            StorageType.StgStream;
    }
    public bool IsRoot()
    {
        return
            GetEntry().
            GetCreator() ==
            StorageType.StgRoot;
    }
    /// <summary>
    /// Reads the first 8 bytes of the header as a file time and converts it to local time. The
    /// header must hold at least 8 bytes.
    /// </summary>
    public DateTime GetCreationTime()
    {
        return DateTime.
            FromFileTime(BitConverter.
            ToInt64(GetEntry().
            GetHeader(), 0));
    }
    /// <summary>
    /// Stream and root entries are rejected. The value is stored as its file-time ticks in 8 bytes.
    /// </summary>
    public void SetCreationTime(DateTime a)
    {
        if (GetEntry().
            GetCreator() == StorageType.StgStream ||
            GetEntry().
            GetCreator() == StorageType.StgRoot)
            throw new eul(ResourceStrings2.GetString(-923276115));

        GetEntry().
            SetHeader(BitConverter.
            GetBytes(a.ToFileTime()));
    }
    public DateTime GetModifiedTime()
    {
        return DateTime.
            FromFileTime(BitConverter.
            ToInt64(GetEntry().
            GetPayload(), 0));
    }
    /// <summary>
    /// Same rules as SetCreationTime, but stored in the payload bytes.
    /// </summary>
    public void SetModifiedTime(DateTime a)
    {
        if (GetEntry().
            GetCreator() == StorageType.StgStream ||
            GetEntry().
            GetCreator() == StorageType.StgRoot)
            throw new eul(ResourceStrings2.GetString(-923276186));

        GetEntry().
            SetPayload(BitConverter.
            GetBytes(a.ToFileTime()));
    }
    public Guid GetClsid()
    {
        return GetEntry().
            GetIdentifier();
    }
    /// <summary>
    /// Only stream entries are rejected, so root entries may take a class id.
    /// </summary>
    public void SetClsid(Guid a)
    {
        if (GetEntry().
            GetCreator() == StorageType.StgStream)
            throw new eul(ResourceStrings2.GetString(-923276207));

        GetEntry().
            SetIdentifier(a);
    }

    int IComparable<DirectoryEntryBase>.CompareTo(DirectoryEntryBase a)
    {
        return GetEntry().
            CompareTo(a.
            GetEntry());
    }
    /// <summary>
    /// Pieces of the entry are joined with separator strings. Without an entry the result is empty.
    /// </summary>
    public override string ToString()
    {
        if (GetEntry() != null)
            return ResourceStrings2.GetString(-923276259) +

        GetEntry().
            GetRecordType() +
            ResourceStrings2.GetString(-923330500) +

        GetEntry().
            GetCount() +
            ResourceStrings2.GetString(-923330500) +

        GetEntry().
            __nbbaba5ee53ae69cbf93e374a() +
            ResourceStrings2.GetString(-923275803) +

        GetEntry().
            GetLabel();
        
        return string.Empty;
    }
}
/// <summary>
/// Holds decoded values through plain getters and setters, with no checks or derived state.
/// </summary>
internal sealed class PixelDataInfo : StyledElement
{
    private int version;
    private float[] coefficients;
    private float[] offsets;
    private float scale;
    private byte flags;
    private byte mode;
    private byte depth;
    private ushort count;
    private int size;
    private int stride;
    private int rows;
    private int columns;
    private int offset;
    private int length;
    private int checksum;

    internal int GetVersion()
    {
        return version;
    }
    internal void SetVersion(int a)
    {
        version = a;
    }

    internal float[] GetCoefficients()
    {
        return coefficients;
    }
    internal void SetCoefficients(float[] a)
    {
        coefficients = a;
    }

    internal float[] GetOffsets()
    {
        return offsets;
    }
    internal void SetOffsets(float[] a)
    {
        offsets = a;
    }

    internal float GetScale()
    {
        return scale;
    }
    internal void SetScale(float a)
    {
        scale = a;
    }

    internal byte GetFlags()
    {
        return flags;
    }
    internal void SetFlags(byte a)
    {
        flags = a;
    }

    internal byte GetMode()
    {
        return mode;
    }
    internal void SetMode(byte a)
    {
        mode = a;
    }

    internal byte GetDepth()
    {
        return depth;
    }
    internal void SetDepth(byte a)
    {
        depth = a;
    }

    internal ushort GetCount()
    {
        return count;
    }
    internal void SetCount(ushort a)
    {
        count = a;
    }

    internal int GetSize()
    {
        return size;
    }
    internal void SetSize(int a)
    {
        size = a;
    }

    internal int GetStride()
    {
        return stride;
    }
    internal void SetStride(int a)
    {
        stride = a;
    }

    internal int GetRows()
    {
        return rows;
    }
    internal void SetRows(int a)
    {
        rows = a;
    }

    internal int GetColumns()
    {
        return columns;
    }
    internal void SetColumns(int a)
    {
        columns = a;
    }

    internal int GetOffset()
    {
        return offset;
    }
    internal void SetOffset(int a)
    {
        offset = a;
    }

    internal int GetLength()
    {
        return length;
    }
    internal void SetLength(int a)
    {
        length = a;
    }

    internal int GetChecksum()
    {
        return checksum;
    }
    internal void SetChecksum(int a)
    {
        checksum = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        // Convert.ToByte('H') is 72.
        return Convert.ToByte('H');
    }
}
