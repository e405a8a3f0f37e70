/*
 * Holds five independent classes: a settings holder that copies itself field by field, a line
 * rasterizer that groups points by row, a byte-backed value, a layout node with a bit mask, and a
 * record builder that lays out a header body. The rasterizer does all its work in its constructor,
 * so PointsOnRow and Draw only read lists that are already built. The header builder writes its
 * strings through BinaryCodec's length-prefixed writers, so the size it computes must match what
 * those writers emit.
 */
using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Settings are exposed as getter and setter method pairs with the same name. Visible, enabled and
/// modified start true, depth and offset start at -1, and every other field starts at its default.
/// </summary>
internal sealed class ParseState2
{
    private bool verbose;

    private bool strict;

    private bool recursive;

    private bool visible = true;

    private bool enabled = true;

    private bool modified = true;

    private bool compact;

    /// <summary>
    /// Has no accessor pair; it is read and written directly and copied by CopyFrom.
    /// </summary>
    internal string[] names;

    private string label;

    private string[] tags;

    private bool[] flags;

    private int depth = -1;

    private int offset = -1;

    private int[] indexes;

    private object[] values;

    internal bool locked;

    public ParseState2()
    {
    }

    public bool Verbose()
    {
        bool flag;

        flag = this.verbose;

        return flag;
    }

    public void Verbose(bool value)
    {
        this.verbose = value;
    }

    public bool Recursive()
    {
        bool flag;

        flag = this.recursive;

        return flag;
    }

    public void Recursive(bool value)
    {
        this.recursive = value;
    }

    public bool Visible()
    {
        bool flag;

        flag = this.visible;

        return flag;
    }

    public void Visible(bool value)
    {
        this.visible = value;
    }

    public bool Enabled()
    {
        bool flag;

        flag = this.enabled;

        return flag;
    }

    public void Enabled(bool value)
    {
        this.enabled = value;
    }

    public bool Modified()
    {
        bool flag;

        flag = this.modified;

        return flag;
    }

    public void Modified(bool value)
    {
        this.modified = value;
    }

    public bool Compact()
    {
        bool flag;

        flag = this.compact;

        return flag;
    }

    public void Compact(bool value)
    {
        this.compact = value;
    }

    public string Label()
    {
        string text;

        text = this.label;

        return text;
    }

    public void Label(string value)
    {
        this.label = value;
    }

    public string[] Tags()
    {
        string[] textArray;

        textArray = this.tags;

        return textArray;
    }

    public void Tags(string[] value)
    {
        this.tags = value;
    }

    public bool[] Flags()
    {
        bool[] flagArray;

        flagArray = this.flags;

        return flagArray;
    }

    public void Flags(bool[] value)
    {
        this.flags = value;
    }

    public int Depth()
    {
        int number;

        number = this.depth;

        return number;
    }

    public void Depth(int value)
    {
        this.depth = value;
    }

    public int Offset()
    {
        int number;

        number = this.offset;

        return number;
    }

    public void Offset(int value)
    {
        this.offset = value;
    }

    public int[] Indexes()
    {
        int[] intArray;

        intArray = this.indexes;

        return intArray;
    }

    public void Indexes(int[] value)
    {
        this.indexes = value;
    }

    public object[] Values()
    {
        object[] objArray;

        objArray = this.values;

        return objArray;
    }

    public void Values(object[] value)
    {
        this.values = value;
    }

    public bool Strict()
    {
        bool flag;

        flag = this.strict;

        return flag;
    }

    public void Strict(bool value)
    {
        this.strict = value;
    }

    public bool Locked()
    {
        bool flag;

        flag = this.locked;

        return flag;
    }

    public void Locked(bool value)
    {
        this.locked = value;
    }

    /// <summary>
    /// Returns null instead of throwing when no values array is set or the index is at or past its
    /// end; with three values, index 2 returns the element and index 3 returns null.
    /// </summary>
    internal object GetValue(int index)
    {
        if (this.values != null)
        {
            int position;

            position = index;

            if (position < this.values.Length)
            {
                return this.values[index];
            }
        }
        return null;
    }

    /// <summary>
    /// Copies every field, including locked and names, by plain assignment, so the array fields end
    /// up shared: changing an element of Tags() on one instance shows through the other. other must
    /// not be null.
    /// </summary>
    internal void CopyFrom(ParseState2 other)
    {
        this.offset = other.offset;
        this.indexes = other.indexes;
        this.recursive = other.recursive;
        this.verbose = other.verbose;
        this.label = other.label;
        this.values = other.values;
        this.visible = other.visible;
        this.modified = other.modified;
        this.flags = other.flags;
        this.strict = other.strict;
        this.tags = other.tags;
        this.depth = other.depth;
        this.enabled = other.enabled;
        this.locked = other.locked;
        this.compact = other.compact;
        this.names = other.names;
    }
}

/// <summary>
/// Rasterizes the segment once, at construction, into one point list per row from the upper
/// endpoint's Y to the lower one's, both included.
/// </summary>
internal sealed class LineRasterizer
{
    private Point start;

    private Point end;

    private ArrayList buckets = new ArrayList();

    /// <summary>
    /// Orders the endpoints so start has the smaller Y; when both Y values are equal, second
    /// becomes start.
    /// </summary>
    public LineRasterizer(Point first, Point second)
    {
        if (first.Y < second.Y)
        {
            this.start = first;
            this.end = second;
        }
        else
        {
            this.start = second;
            this.end = first;
        }
        this.Rasterize(this.start, this.end);
    }

    public Point Start()
    {
        Point point;

        point = this.start;

        return point;
    }

    public Point End()
    {
        Point point;

        point = this.end;

        return point;
    }

    public int BucketCount()
    {
        int count;

        count = this.buckets.Count;

        return count;
    }

    /// <summary>
    /// Buckets are stored as plain objects; this cast needs each to be an ArrayList, which
    /// Rasterize always adds, though AddBucket accepts any object.
    /// </summary>
    public ArrayList this[int index]
    {
        get
        {
            ArrayList list;

            list = (ArrayList)this.buckets[index];

            return list;
        }
    }

    public void AddBucket(object bucket)
    {
        this.buckets.Add(bucket);
    }

    /// <summary>
    /// Rows within start.Y..end.Y get the stored list itself, so changes to it alter the
    /// rasterization; any other row gets a fresh empty list that is not kept.
    /// </summary>
    public ArrayList PointsOnRow(int row)
    {
        if ((row >= this.start.Y) && (row <= this.end.Y))
        {
            int index;

            index = row - this.start.Y;

            if (index > -1)
            {
                if (index < this.BucketCount())
                {
                    return this[index];
                }
            }
        }
        return new ArrayList();
    }

    /// <summary>
    /// Point is a struct, so first and second are copies and the swaps below leave start and end
    /// alone; start.Y is still needed to map rows to bucket indexes.
    /// </summary>
    private void Rasterize(Point first, Point second)
    {
        this.buckets.Clear();

        // One bucket per row with both ends included: a segment from Y 2 to Y 5 gets four buckets.
        for (int row = 0; row <= (this.end.Y - this.start.Y); ++row)
        {
            this.AddBucket(new ArrayList());
        }

        int width;
        int height;   

        width = Math.Abs(second.X - first.X);
        height = Math.Abs(second.Y - first.Y);

        bool transpose;

        transpose = false;

        // For a steep segment X and Y are swapped so the loop steps along the longer axis and
        // emits one point per step; transpose tells the loop to swap them back.
        if (height > width)
        {
            int swap;

            swap = first.X;
            first.X = first.Y;
            first.Y = swap;
            swap = second.X;
            second.X = second.Y;
            second.Y = swap;
            transpose = true;
        }

        // Stepping goes left to right, so the endpoints trade places when needed; swapping whole
        // points keeps each X with its Y.
        if (first.X > second.X)
        {
            Point point;

            point = first;
            first = second;
            second = point;
        }

        width = second.X - first.X;

        int dy;
        int dx;
        int next_y;
               
        double error;
        double derr;
        int ystep;
        int y;
        Point point2;

        // derr is the share of a row gained per column, and error starts at -0.5 so the step comes
        // at the halfway mark. For (0,0) to (4,2), derr is 0.5 and the points are (0,0), (1,1),
        // (2,1), (3,2), (4,2), landing in rows 0, 1, 1, 2, 2. With identical endpoints width is
        // zero, derr is NaN, the comparison below never succeeds, and the single point is still
        // emitted.
        dy = second.Y - first.Y;
        derr = Math.Abs(dy) / (double)width;
        ystep = (dy >= 0) ? 1 : -1;
        error = -0.5;

        y = first.Y;
        for (dx = 0; dx <= width; dx++)
        {
            point2 = new Point();
            if (transpose)
            {
                point2.X = y;
                point2.Y = first.X + dx;
            }
            else
            {
                point2.X = first.X + dx;
                point2.Y = y;
            }
            // Maps the point's row to its bucket; a row outside the bucket range is dropped.
            next_y = point2.Y - this.start.Y;
            if ((next_y > -1) && (next_y < this.BucketCount()))
            {
                ArrayList list;

                list = this[next_y];

                // Each list keeps its smallest X at index 0: a point left of the current first
                // goes to the front, and any other is appended.
                if (list.Count == 0)
                {
                    list.Add(point2);
                }
                else if (point2.X < ((Point)list[0]).X)
                {
                    list.Insert(0, point2);
                }
                else
                {
                    list.Add(point2);
                }
            }
            // Once the accumulated error reaches zero, move one row (or column, when transposed)
            // in the direction of dy and pay back one unit.
            error += derr;
            if (error >= 0.0)
            {
                y += ystep;
                error--;
            }
        }
    }

    /// <summary>
    /// Sets every stored point to white; each point must fall inside the bitmap, since SetPixel
    /// throws otherwise.
    /// </summary>
    public void Draw(Bitmap bitmap)
    {
        foreach (ArrayList list in this.buckets)
        {
            foreach (Point point in list)
            {
                bitmap.SetPixel(point.X, point.Y, Color.White);
            }
        }
    }
}

/// <summary>
/// Serializes with tag 25 and renders as text through Base64Codec.aeep. Hashing and equality both
/// go through ByteUtil.mha on the stored bytes, so the two stay consistent.
/// </summary>
internal sealed class BinaryValue : NamedItem2
{
    private readonly byte[] data;

    public BinaryValue(byte[] bytes)
    {
        // Keeps the result of ByteUtil.mhb instead of the passed array; CloneBytes hands the bytes
        // out through the same helper.
        this.data = ByteUtil.mhb(bytes);
    }

    /// <summary>
    /// Null and existing BinaryValue instances pass through unchanged; a byte array is parsed by
    /// Asn1Object.ageq and must yield a BinaryValue; any other type raises ArgumentException naming
    /// the type.
    /// </summary>
    public static BinaryValue FromObject(object source)
    {
        BinaryValue value;

        if ((source == null) || (source is BinaryValue))
        {
            value = (BinaryValue)source;

            return value;
        }
        if (source is byte[])
        {
            try
            {
                value = (BinaryValue)Asn1Object.ageq((byte[])source);

                return value;
            }
            catch (Exception exception)
            {
                // Any failure while parsing, including a parsed object that is not a BinaryValue
                // and so fails the cast, is rethrown as ArgumentException with the original
                // exception's text in the message.
                throw new ArgumentException(StringPool.Lookup(-188339195) + exception.ToString(), StringPool.Lookup(-188341861));
            }
        }

        throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(source), StringPool.Lookup(-188342164));
    }

    /// <summary>
    /// When explicitly is set, or when the inner object is already a BinaryValue, the inner object
    /// goes through FromObject; otherwise it must be a BlobValue, and its bjvb() bytes are wrapped
    /// in a new value.
    /// </summary>
    public static BinaryValue FromSource(Source source, bool explicitly)
    {
        Asn1Object inner;

        inner = source.GetInner();

        if (explicitly || ((inner is BinaryValue)))
        {
            return FromObject(inner);
        }

        return new BinaryValue(((BlobValue)inner).bjvb());
    }

    public override string GetValue()
    {
        string text;

        text = Base64Codec.aeep(this.data);

        return text;
    }

    public byte[] CloneBytes()
    {
        byte[] bytes;

        bytes = ByteUtil.mhb(this.data);

        return bytes;
    }

    internal override void WriteTo(TaggedWriter writer)
    {
        writer.WriteTaggedBytes(25, this.data);
    }

    protected override int ComputeHashCode()
    {
        int hash;

        hash = ByteUtil.mha(this.data);

        return hash;
    }

    /// <summary>
    /// Anything that is not a BinaryValue, null included, is unequal.
    /// </summary>
    protected override bool IsEqualTo(Asn1Object other)
    {
        BinaryValue value;

        value = other as BinaryValue;

        if (value == null)
        {
            return false;
        }

        return ByteUtil.mha(this.data, value.data);
    }
}

/// <summary>
/// Carries four boolean flags, a level that starts at 1, and a private bit mask; CopyFrom and
/// Equals both cover all six fields.
/// </summary>
internal sealed class OptionSet : LayoutNode
{
    internal bool flagOne;

    internal int level;

    internal bool flagTwo;

    internal bool flagThree;

    internal bool flagFour;

    private int bits;

    internal OptionSet(Workbook workbook, LayoutNode parent, ConfigSource config) : base(workbook, parent, config)
    {
        this.level = 1;
    }

    /// <summary>
    /// True when any bit of mask is set, not all of them: with bits 5 (binary 101), mask 6 (110)
    /// gives true and mask 2 (010) gives false.
    /// </summary>
    internal bool HasBits(int mask)
    {
        bool flag;

        flag = (this.bits & mask) != 0;

        return flag;
    }

    /// <summary>
    /// Only ORs bits in; within this class only CopyFrom replaces the mask, by overwriting it
    /// whole.
    /// </summary>
    internal void SetBits(int mask)
    {
        this.bits |= mask;
    }

    /// <summary>
    /// node must be an OptionSet or the cast throws; this class's fields are copied before the base
    /// class copies its own.
    /// </summary>
    internal override void CopyFrom(LayoutNode node, CopyContext context)
    {
        OptionSet source;

        source = (OptionSet)node;

        this.bits = source.bits;
        this.flagOne = source.flagOne;
        this.level = source.level;
        this.flagTwo = source.flagTwo;
        this.flagThree = source.flagThree;
        this.flagFour = source.flagFour;
        base.CopyFrom(node, context);
    }

    /// <summary>
    /// True only when the base LayoutNode comparison succeeds and every field here matches.
    /// </summary>
    public override bool Equals(object obj)
    {
        OptionSet other;

        other = obj as OptionSet;

        if (other == null)
        {
            return false;
        }
        if (base.Equals((LayoutNode)obj) && (this.bits == other.bits) && (this.flagOne == other.flagOne) && (this.level == other.level) && (this.flagTwo == other.flagTwo) && (this.flagThree == other.flagThree) && (this.flagFour == other.flagFour))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Builds a record with type code 156 whose body is a flag byte, a 32-bit value at offset 4, then
/// two length-prefixed UTF-16 strings starting at offset 8.
/// </summary>
internal sealed class HeaderBuilder3 : RecordBase3
{
    internal HeaderBuilder3()
    {
        this.typeCode = 156;
    }

    internal void WriteHeader(ReportBuilder builder, int value)
    {
        // The size is 8 fixed bytes plus a 4-byte prefix per string plus two bytes per character;
        // name "ab" and opo() "xyz" give 12 + 4 + 4 + 6 = 26. A null name adds only its prefix,
        // matching the four 0xFF bytes WriteNullableString writes.
        int size = 0xc;
        string name;

        name = builder.agom;
        if (name != null)
        {
            size += name.Length * 2;
        }
        size += 4 + (builder.agof.opo().Length * 2);
        this.bodyBytes = new byte[size];
        // Byte 0 is 0 when oqv() is true, otherwise 1, or 2 when oqw() is also true; bytes 1 to 3
        // stay zero.
        if (!builder.agof.oqv())
        {
            this.bodyBytes[0] = 1;
            if (builder.agof.oqw())
            {
                this.bodyBytes[0] = 2;
            }
        }
        Array.Copy(BitConverter.GetBytes(value), 0, this.bodyBytes, 4, 4);
        int offset = 8;
        // WriteNullableString keeps a null name apart from an empty one (count -1 against 0),
        // while WriteString writes a zero count for both null and empty; the final offset equals
        // size.
        offset = BinaryCodec.WriteNullableString(this.bodyBytes, offset, name);
        offset = BinaryCodec.WriteString(this.bodyBytes, offset, builder.agof.opo());
    }
}
