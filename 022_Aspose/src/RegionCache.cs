/*
 * Caches pixel data written for an owner's regions in entries keyed by bounds, and by pixel format
 * for raw bytes. Each write first picks a target rectangle through GetTargetBounds, then finds the
 * matching entry. The Write methods use only an existing entry. WriteIfChanged and the Update
 * methods create the entry when missing, and skip writing when the entry's kov check on the
 * rectangle is true while the dirty flag is set. Regions come from the image's frame-buffer size
 * when available, otherwise from three renderer-supplied rectangles.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

#pragma warning disable CS1591

internal sealed partial class RegionCache
{
    private readonly IObjectWithBounds owner;
    private readonly List<CacheEntry> entries;
    /// <summary>
    /// Candidate target rectangles, checked in order by GetTargetBounds; the constructor always
    /// fills it with one or three rectangles.
    /// </summary>
    private Rectangle[] regions;
    /// <summary>
    /// Read only by the conditional write methods, which skip writing when this is set and the
    /// entry's kov check is true.
    /// </summary>
    private bool dirty;

    /// <summary>
    /// Uses the image's frame-buffer size as the single region when it is available. Other owners,
    /// and images without positive dimensions, get the three renderer rectangles instead.
    /// </summary>
    public RegionCache(IObjectWithBounds a)
    {
        owner = a;
        entries = new List<CacheEntry>();

        Image img = a as Image;
        bool loaded = false;
        if (img != null)
        {
            loaded = TryLoadRegions(img);
        }
        if (!loaded)
        {
            regions = new Rectangle[]
            {
                new ColorRenderer().arlm(),
                new SolidRenderer().arlm(),
                new CurveRenderer2().arlm()
            };
        }
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void IsDirty(bool a)
    {
        dirty = a;
    }

    public IObjectWithBounds Source()
    {
        return owner;
    }

    /// <summary>
    /// Write methods never create an entry: if none matches the target bounds, the data is dropped.
    /// </summary>
    public void WriteInt32Region(Rectangle a, int[] b)
    {
        Int32Entry entry = GetInt32Entry(GetTargetBounds(), false);
        if (entry != null)
        {
            entry.kpd(a, b);
        }
    }

    public void WriteInt64Region(Rectangle a, long[] b)
    {
        Int64Entry entry = this.GetInt64Entry(GetTargetBounds(), false);
        if (entry != null)
        {
            entry.kpf(a, b);
        }
    }

    public void WriteRawData(byte[] a, Rectangle b, RawDataSettings c)
    {
        RawDataEntry entry = GetRawDataEntry(GetTargetBounds(), c, false);
        if (entry != null)
        {
            entry.kpb(a, b, c);
        }
    }

    /// <summary>
    /// Creates the entry on first use, then writes unless kov(a) is true while the cache is dirty.
    /// </summary>
    public void WriteIfChanged(Rectangle a, IList<int> b)
    {
        Int32Entry entry = GetInt32Entry(GetTargetBounds(), true);
        if (entry != null && (entry.kov(a) == false || IsDirty() == false))
        {
            entry.kpd(a, b);
        }
    }

    public void UpdateInt64Region(Rectangle a, long[] b)
    {
        Int64Entry entry = this.GetInt64Entry(GetTargetBounds(), true);
        if (entry != null && (entry.kov(a) == false || IsDirty() == false))
        {
            entry.kpg(a, b);
        }
    }

    public void UpdateRawData(byte[] a, Rectangle b, RawDataSettings c)
    {
        RawDataEntry entry = GetRawDataEntry(GetTargetBounds(), c, true);
        if (entry != null && (entry.kov(b) == false || IsDirty() == false))
        {
            // Passes the line size from c, where WriteRawData passes c itself.
            entry.kpb(a, c.LineSize, b);
        }
    }

    /// <summary>
    /// Succeeds only when both lookups return non-null and both frame-buffer dimensions are
    /// positive; the region then starts at the origin.
    /// </summary>
    private bool TryLoadRegions(Image a)
    {
        bool b = false;
        Object c = LicenseChecker.moy((Aspose.PSD.Image)a);
        if (c != null)
        {
            FrameBuffer g = LicenseChecker.aqbf(c);
            if (g != null)
            {
                int k = g.aeso;
                int l = g.aesp;
                if (k > 0 && l > 0)
                {
                    regions = new Rectangle[]
                    {
                        new Rectangle(0, 0, k, l)
                    };
                    b = true;
                }
            }
        }
        return b;
    }

    /// <summary>
    /// Returns the first region whose intersection with the owner's bounds equals the region
    /// itself, meaning it lies wholly inside. When none does, the owner's bounds are used.
    /// </summary>
    private Rectangle GetTargetBounds()
    {
        Rectangle a = owner.Bounds;
        foreach (Rectangle g in regions)
        {
            if (Rectangle.Intersect(owner.Bounds, g) == g)
            {
                a = g;
                break;
            }
        }
        return a;
    }

    /// <summary>
    /// Linear search matching the exact runtime type and equal bounds. With b true, a miss appends
    /// a new entry, so repeated calls with the same bounds reuse that one entry.
    /// </summary>
    private Int32Entry GetInt32Entry(Rectangle a, bool b)
    {
        Int32Entry c = null;
        foreach (CacheEntry g in entries)
        {
            if ((typeof(Int32Entry)) == g.GetType())
            {
                Int32Entry k = (Int32Entry)g;
                if (k.kov() == a)
                {
                    c = k;
                    break;
                }
            }
        }
        if (c == null)
        {
            if (b)
            {
                Int32Entry l = new Int32Entry(a);
                entries.Add(l);
                c = l;
            }
        }
        return c;
    }

    private Int64Entry GetInt64Entry(Rectangle a, bool b)
    {
        Int64Entry c = null;
        foreach (CacheEntry g in entries)
        {
            if ((typeof(Int64Entry)) == g.GetType())
            {
                Int64Entry k = (Int64Entry)g;
                if (k.kov() == a)
                {
                    c = k;
                    break;
                }
            }
        }
        if (c == null)
        {
            if (b)
            {
                Int64Entry l = new Int64Entry(a);
                entries.Add(l);
                c = l;
            }
        }
        return c;
    }

    /// <summary>
    /// Raw entries are also keyed by pixel format, so the same bounds can hold one entry per
    /// format.
    /// </summary>
    private RawDataEntry GetRawDataEntry(Rectangle a, RawDataSettings b, bool c)
    {
        RawDataEntry g = null;
        foreach (CacheEntry l in entries)
        {
            if ((typeof(RawDataEntry)) == l.GetType())
            {
                RawDataEntry k = (RawDataEntry)l;
                if (k.kpb() == b.PixelDataFormat && k.kov() == a)
                {
                    g = k;
                    break;
                }
            }
        }
        if (g == null)
        {
            if (c)
            {
                RawDataEntry m = new RawDataEntry(a, b.PixelDataFormat);
                entries.Add(m);
                g = m;
            }
        }
        return g;
    }

    private abstract partial class CacheEntry
    {
        private readonly Rectangle bounds;
        private readonly Dictionary<int, ChunkState> chunks = new Dictionary<int, ChunkState>();
        private Rectangle changedBounds = Rectangle.Empty;

        protected CacheEntry(Rectangle a)
        {
            bounds = a;
        }

        internal struct ChunkState
        {
            public bool IsDirty;
            public int[] Indices;
        }
    }

    private sealed partial class RawDataEntry : CacheEntry
    {
        private readonly byte[] data;
        private readonly PixelDataFormat pixelFormat;
        private readonly int stride;

        public RawDataEntry(Rectangle a, PixelDataFormat b) : base(a)
        {
            pixelFormat = b;
            int c;
            // Bytes per row, rounded up to whole bytes: 1 bit per pixel at width 10 gives (10+7)/8
            // = 2, and 24 bits at width 3 gives 9.
            c = (b.BitsPerPixel * a.Width + 7) / 8;
            stride = c;
            data = new byte[a.Height * c];
        }
    }

    private sealed partial class Int32Entry : ArrayEntry
    {
        private readonly int[] pixels;

        public Int32Entry(Rectangle a) : base(a)
        {
            // One int per pixel of the entry's bounds.
            pixels = new int[a.Width * a.Height];
        }
    }

    private sealed partial class Int64Entry : ArrayEntry
    {
        private readonly long[] pixels;

        public Int64Entry(Rectangle a) : base(a)
        {
            pixels = new long[a.Width * a.Height];
        }
    }

    private abstract class ArrayEntry : CacheEntry
    {
        public ArrayEntry(Rectangle a) : base(a)
        {
        }
    }
}
