/*
 * Holds one list of curve points per channel, where an empty list marks the channel unused, and
 * turns the lists into two binary records and into 256-entry lookup tables. AddPoint starts a
 * curve with endpoint points and keeps it sorted by X, and RemovePoint empties a curve left with
 * fewer than two points. GetWidth and GetHeight size the byte arrays that GetHeaderBytes and
 * GetDataBytes fill, both counting only non-empty channels. SetRowBytes reads the GetHeaderBytes
 * layout back, and GetChannelTables mirrors each curve and interpolates it.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class ToneCurve : PixelPacker
{
    private List<List<Point>> palette;

    public ToneCurve(int number) : base(number)
    {
        // One empty list per channel, so every channel starts unused.
        palette = new List<List<Point>>();
        for (int i = 0; i < number; i++)
        {
            palette.Add(new List<Point>());
        }
    }

    internal override int GetWidth()
    {
        // 6 bytes cover the 2-byte version and 4-byte mask; each used channel adds a 2-byte count
        // and 4 bytes per point, e.g. one channel with 3 points gives 6 + 2 + 12 = 20.
        int sum = 6;
        for (int i = 0; i < palette.Count; i++)
        {
            if (GetBitFlag(i))
            {
                sum += palette[i].Count * 4 + 2;
            }
        }
        return sum;
    }

    internal override int GetHeight()
    {
        // 10 bytes cover the 4-byte tag, 2-byte value and 4-byte channel count; each used channel
        // adds 4 bytes for index and count plus 4 per point, e.g. one channel with 3 points gives
        // 10 + 4 + 12 = 26.
        int bytes = 10 + this.GetNumberOfUsedEntries() * 4;
        for (int i = 0; i < palette.Count; i++)
        {
            if (GetBitFlag(i))
            {
                bytes += palette[i].Count * 4;
            }
        }
        return bytes;
    }

    public void SetPoint(int index, int idx, byte r, byte g)
    {
        // Replaces the point in place without the duplicate check or re-sort that AddPoint
        // applies.
        palette[index][idx] = new Point(r, g);
    }

    public void AddPoint(int index, byte j, byte i)
    {
        var list = palette[index];
        for(int k = 0; k < list.Count; k++)
        {
            if(list[k].X == j)
            {
                throw new PsdFormatException2("X coordinate must be unique.");
            }
        }
        // The first point on an empty curve also brings (0,0) and (255,255) unless it sits at that
        // X itself, e.g. AddPoint(c, 128, 100) gives (0,0), (128,100), (255,255), while
        // AddPoint(c, 0, 40) gives (0,40), (255,255) after sorting.
        if(list.Count == 0)
        {
            if(j != 0)
            {
                list.Add(new Point(0, 0));
            }
            if(j != 255)
            {
                list.Add(new Point(255, 255));
            }
        }
        list.Add(new Point(j, i));
        SortList(index);
    }

    public Point GetPoint(int index, int idx)
    {
        return palette[index][idx];
    }

    public int GetPointCount(int index)
    {
        return palette[index].Count;
    }

    public void RemovePoint(int index, int idx)
    {
        List<Point> list = palette[index];
        list.RemoveAt(idx);
        // A single remaining point cannot form a curve, so the list is emptied and the channel
        // becomes unused.
        if(list.Count < 2)
        {
            list.Clear();
        }
    }

    internal override byte[] GetHeaderBytes()
    {
        int recordSize = 6;
        var rawRecord = new byte[this.GetWidth()];
        byte[] version = BigEndianConverter.GetBytesBigEndianInt16(1);
        Array.Copy(version, 0, rawRecord, 0, version.Length);
        // The 32-bit mask goes at offset 2; SetRowBytes reads it from there and tests bit i for
        // channel i.
        byte[] mask = BigEndianConverter.GetBytesBigEndianInt32(this.BuildBitMask());
        Array.Copy(mask, 0, rawRecord, 2, mask.Length);

        int b = 0;
        // b is the running offset past the 6-byte header; each used channel writes its 2-byte
        // point count followed by its points as Convert lays them out.
        for(int a = 0; a < palette.Count; a++)
        {
            if (GetBitFlag(a))
            {
                var list = palette[a];
                short entries = (short)list.Count;
                byte[] topIndex = BigEndianConverter.GetBytesBigEndianInt16(entries);
                byte[] item = new byte[topIndex.Length + entries * 4];
                Array.Copy(topIndex, 0, item, 0, topIndex.Length);
                byte[] bytes = Convert(list);
                Array.Copy(bytes, 0, item, 2, bytes.Length);
                Array.Copy(item, 0, rawRecord, recordSize + b, item.Length);
                b += item.Length;
            }
        }
        return rawRecord;
    }

    internal override byte[] GetDataBytes()
    {
        const string colPal = "RIFF";
        var colPalBytes = EncodingHelper.GetEncodingByName("ASCII").GetBytes(colPal);
        // size is 10, where channel blocks start: 4 tag bytes, the 2-byte value 4 and the 4-byte
        // used-channel count.
        int size = colPalBytes.Length + 2 + 4;
        var rawRecord = new byte[this.GetHeight()];
        Array.Copy(colPalBytes, 0, rawRecord, 0, colPalBytes.Length);
        byte[] recordSize = BigEndianConverter.GetBytesBigEndianInt16(4);
        Array.Copy(recordSize, 0, rawRecord, colPalBytes.Length, recordSize.Length);
        // Number of record entries
        byte[] paletteEntriesCount = BigEndianConverter.GetBytesBigEndianInt32(GetNumberOfUsedEntries());
        Array.Copy(paletteEntriesCount, 0, rawRecord, colPalBytes.Length + recordSize.Length, paletteEntriesCount.Length);

        int b = 0;
        for(short a = 0; a < palette.Count; a++)
        {
            if (GetBitFlag(a))
            {
                var list = palette[a];
                short entries = (short)list.Count;
                // Each block holds the channel index, the point count, then the points, so channel
                // numbers survive when earlier channels are skipped.
                byte[] item = new byte[4 + entries * 4];
                byte[] topIndex = BigEndianConverter.GetBytesBigEndianInt16(a);
                Array.Copy(topIndex, 0, item, 0, topIndex.Length);
                byte[] bottomIndex = BigEndianConverter.GetBytesBigEndianInt16(entries);
                Array.Copy(bottomIndex, 0, item, 2, bottomIndex.Length);
                byte[] bytes = Convert(list);
                Array.Copy(bytes, 0, item, 4, bytes.Length);
                Array.Copy(item, 0, rawRecord, size + b, item.Length);
                b += item.Length;
            }
        }
        return rawRecord;
    }

    internal override byte[][] GetChannelTables()
    {
        // Channels with fewer than two points keep the table CreateIdentityTables returned for
        // them.
        var palWmf = PixelPacker.CreateIdentityTables(this.GetBitDepth());
        SplineInterpolator interpolator = new SplineInterpolator();
        for(int i = 0; i < this.GetBitDepth(); i++)
        {
            int _paletteEntriesCount = (palette[i]).Count;

            Point[] array = palette[i].ToArray();
            Point[] buffer = new Point[array.Length];

            // Reverses the point order and maps each point to (255 - X, 255 - Y), so sorted input
            // stays ascending in X, e.g. (0,0), (128,100), (255,255) becomes (0,0), (127,155),
            // (255,255).
            for(int h = array.Length - 1; h >= 0; h--)
            {
                buffer[array.Length - (1 + h)] = new Point(255 - array[h].X,
                    255 - array[h].Y);
            }

            array = buffer;

            if(_paletteEntriesCount >= 2)
            {
                byte[] record = new byte[256];
                // Exactly two points give a straight line through GetGamma instead of a spline
                // fit.
                if(_paletteEntriesCount == 2)
                {
                    for(int k = 0; k < 256; k++)
                    {
                        record[k] = this.GetGamma(array[0], array[1], k);
                    }

                    palWmf[i] = record;
                    continue;
                }

                interpolator.Fit(array);

                for(int l = 0; l < 256; l++)
                {
                    double yVal = interpolator.Evaluate(l);
                    // Spline values are clamped to 0..255 first, since Convert.ToByte rounds and
                    // throws outside that range.
                    record[l] = System.Convert.ToByte(Math.Max(0d, Math.Min(255d, yVal)));
                }

                palWmf[i] = record;
            }
        }

        return palWmf;
    }

    private byte GetGamma(Point a, Point b, int k)
    {
        // Integer linear interpolation clamped between 0 and the larger Y, e.g. a = (0,0), b =
        // (255,200), k = 128 gives 200 * 128 / 255 = 100.
        return (byte)Math.Max(0, Math.Min(Math.Max(a.Y, b.Y),
            a.Y + (((b.Y - a.Y) * (k - a.X)) / (b.X - a.X))));
    }

    internal override void SetRowBytes(byte[] rawData)
    {
        if (rawData == null || rawData.Length < 6)
        {
            throw new PsdFormatException2("Curves data is too short.");
        }

        // Skips the 2-byte version and reads the 32-bit channel mask; channel data starts at
        // offset 6.
        int x = BigEndianConverter.ReadBigEndianInt32(rawData, 2);
        int itr = 6;
        // Only channels within both the bit depth and the list count are read, so mask bits beyond
        // either are ignored.
        int channels = Math.Min(this.GetBitDepth(), this.palette.Count);
        for(int i = 0; i < channels; i++)
        {
            if (PixelPacker.TestBit(x, i))
            {
                if (itr + 2 > rawData.Length)
                {
                    throw new PsdFormatException2("Curves data is too short.");
                }

                short len = BigEndianConverter.ReadBigEndianInt16(rawData, itr);
                // A negative count, or one whose points would run past the array, throws before
                // any point of this channel is added; channels read earlier keep their points.
                if (len < 0 || itr + 2 + len * 4 > rawData.Length)
                {
                    throw new PsdFormatException2("Curve point count exceeds data length.");
                }

                for(int j = 0; j < len; j++)
                {
                    // Each point is stored Y first, then X, matching Convert; points are appended
                    // to whatever the list already holds, without sorting.
                    short green = BigEndianConverter.ReadBigEndianInt16(rawData, (itr + 2) + j * 4);
                    short red = BigEndianConverter.ReadBigEndianInt16(rawData, (itr + 2) + j * 4 + 2);
                    this.palette[i].Add(new Point(red, green));
                }

                // Moves past the count and the points, e.g. 3 points at offset 6 move the cursor
                // to 6 + 2 + 12 = 20.
                itr += 2 + len * 4;
            }
        }
    }

    protected override bool GetBitFlag(int index)
    {
        return palette[index].Count > 0;
    }

    protected override int GetBitCount()
    {
        return palette.Count;
    }

    private byte[] Convert(List<Point> list)
    {
        // Four bytes per point: Y as a big-endian 16-bit value, then X.
        byte[] rgb = new byte[list.Count * 4];
        for(int i = 0; i < list.Count; i++)
        {
            byte[] red = BigEndianConverter.GetBytesBigEndianInt16((short)list[i].X);
            byte[] green = BigEndianConverter.GetBytesBigEndianInt16((short)list[i].Y);
            Array.Copy(green, 0, rgb, i * 4, 2);
            Array.Copy(red, 0, rgb, i * 4 + 2, 2);
        }
        return rgb;
    }

    private int GetNumberOfUsedEntries()
    {
        int sum = 0;
        for(int i = 0; i < this.GetBitCount(); i++)
        {
            if (GetBitFlag(i))
            {
                sum++;
            }
        }
        return sum;
    }

    private void SortList(int index)
    {
        this.palette[index].Sort(GreaterThan);
    }

    private int GreaterThan(Point point1, Point point2)
    {
        // Orders points by ascending X; the subtraction stays small because coordinates come from
        // byte or 16-bit values.
        return point1.X - point2.X;
    }
}
