/*
 * Holds several readers and helpers for drawing-file formats. A composite WHIP object reads an
 * extended-binary record and then checks a closing byte. Which optional fields that record
 * contains is chosen by a presence table, indexed by field slot and by object id. A curve drawable
 * turns three profile points and a center into a polyline by recursively splitting arcs until each
 * chord lies close to the circle. The remaining pieces are small: a four-integer header reader, a
 * filter that accepts every entity, a word-backed bit set, DGN point scale-and-offset and matrix
 * transforms, and a resolver that accepts a value only when a numeric validator does.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Each decoded field has an internal getter and a private setter, so values change only through
/// DeserializeFields. A field whose presence flag is off keeps whatever it held before, which is
/// its default on a fresh instance.
/// </summary>
internal sealed class DwfWhipCompositeObject : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
    /// <summary>
    /// Presence table. The first index is the field slot 0 to 35 in read order, and the second is
    /// the object id minus 335. A true entry means that field's bytes appear in the stream for that
    /// object id.
    /// </summary>
    private bool[][] fieldPresence;

    private int objectId;

    private uint widthCode;

    private uint heightCode;

    private DwfWhipBlock attribute;

    private PackedObject primaryTransform;

    private PackedObject secondaryTransform;

    private ColorObject view;

    private bool isVisible;

    private bool isLocked;

    private DwfWhipFlaggedObject layer;

    private DwfWhipBlock firstAttribute;

    private DwfWhipBlock secondAttribute;

    private uint patternId;

    private PackedObject startTransform;

    private DwfWhipBlock endAttribute;

    private PackedObject endTransform;

    private bool hasBorder;

    private PackedObject borderTransform;

    private DwfWhipBlock borderAttribute;

    private PackedObject fillTransform;

    private DwfWhipBlock fillAttribute;

    private PackedObject markerTransform;

    private uint markerId;

    private bool isClosed;

    private bool isFilled;

    private bool isDashed;

    private double scale;

    private DwfWhipStateObject pattern;

    private ushort pointCount;

    private FlagsObject marker;

    private double[] xCoordinates;

    private ushort vertexCount;

    private double[] yCoordinates;

    private ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] points;

    private WhipDigestObject geometry;

    private uint[] indices;

    private double[] weights;

    internal int GetObjectId()
    {
        return this.objectId;
    }

    private void SetObjectId(int value)
    {
        this.objectId = value;
    }

    internal uint GetWidthCode()
    {
        return this.widthCode;
    }

    private void SetWidthCode(uint value)
    {
        this.widthCode = value;
    }

    internal uint GetHeightCode()
    {
        return this.heightCode;
    }

    private void SetHeightCode(uint value)
    {
        this.heightCode = value;
    }

    internal DwfWhipBlock GetAttribute()
    {
        return this.attribute;
    }

    private void SetAttribute(DwfWhipBlock value)
    {
        this.attribute = value;
    }

    internal PackedObject GetPrimaryTransform()
    {
        return this.primaryTransform;
    }

    private void SetPrimaryTransform(PackedObject value)
    {
        this.primaryTransform = value;
    }

    internal PackedObject GetSecondaryTransform()
    {
        return this.secondaryTransform;
    }

    private void SetSecondaryTransform(PackedObject value)
    {
        this.secondaryTransform = value;
    }

    internal ColorObject GetView()
    {
        return this.view;
    }

    private void SetView(ColorObject value)
    {
        this.view = value;
    }

    internal bool GetIsVisible()
    {
        return this.isVisible;
    }

    private void SetIsVisible(bool value)
    {
        this.isVisible = value;
    }

    internal bool GetIsLocked()
    {
        return this.isLocked;
    }

    private void SetIsLocked(bool value)
    {
        this.isLocked = value;
    }

    internal DwfWhipFlaggedObject GetLayer()
    {
        return this.layer;
    }

    private void SetLayer(DwfWhipFlaggedObject value)
    {
        this.layer = value;
    }

    internal DwfWhipBlock GetFirstAttribute()
    {
        return this.firstAttribute;
    }

    private void SetFirstAttribute(DwfWhipBlock value)
    {
        this.firstAttribute = value;
    }

    internal DwfWhipBlock GetSecondAttribute()
    {
        return this.secondAttribute;
    }

    private void SetSecondAttribute(DwfWhipBlock value)
    {
        this.secondAttribute = value;
    }

    internal uint GetPatternId()
    {
        return this.patternId;
    }

    private void SetPatternId(uint value)
    {
        this.patternId = value;
    }

    internal PackedObject GetStartTransform()
    {
        return this.startTransform;
    }

    private void SetStartTransform(PackedObject value)
    {
        this.startTransform = value;
    }

    internal DwfWhipBlock GetEndAttribute()
    {
        return this.endAttribute;
    }

    private void SetEndAttribute(DwfWhipBlock value)
    {
        this.endAttribute = value;
    }

    internal PackedObject GetEndTransform()
    {
        return this.endTransform;
    }

    private void SetEndTransform(PackedObject value)
    {
        this.endTransform = value;
    }

    internal bool GetHasBorder()
    {
        return this.hasBorder;
    }

    private void SetHasBorder(bool value)
    {
        this.hasBorder = value;
    }

    internal PackedObject GetBorderTransform()
    {
        return this.borderTransform;
    }

    private void SetBorderTransform(PackedObject value)
    {
        this.borderTransform = value;
    }

    internal DwfWhipBlock GetBorderAttribute()
    {
        return this.borderAttribute;
    }

    private void SetBorderAttribute(DwfWhipBlock value)
    {
        this.borderAttribute = value;
    }

    internal PackedObject GetFillTransform()
    {
        return this.fillTransform;
    }

    private void SetFillTransform(PackedObject value)
    {
        this.fillTransform = value;
    }

    internal DwfWhipBlock GetFillAttribute()
    {
        return this.fillAttribute;
    }

    private void SetFillAttribute(DwfWhipBlock value)
    {
        this.fillAttribute = value;
    }

    internal PackedObject GetMarkerTransform()
    {
        return this.markerTransform;
    }

    private void SetMarkerTransform(PackedObject value)
    {
        this.markerTransform = value;
    }

    internal uint GetMarkerId()
    {
        return this.markerId;
    }

    private void SetMarkerId(uint value)
    {
        this.markerId = value;
    }

    internal bool GetIsClosed()
    {
        return this.isClosed;
    }

    private void SetIsClosed(bool value)
    {
        this.isClosed = value;
    }

    internal bool GetIsFilled()
    {
        return this.isFilled;
    }

    private void SetIsFilled(bool value)
    {
        this.isFilled = value;
    }

    internal bool GetIsDashed()
    {
        return this.isDashed;
    }

    private void SetIsDashed(bool value)
    {
        this.isDashed = value;
    }

    internal double GetScale()
    {
        return this.scale;
    }

    private void SetScale(double value)
    {
        this.scale = value;
    }

    internal DwfWhipStateObject GetPattern()
    {
        return this.pattern;
    }

    private void SetPattern(DwfWhipStateObject value)
    {
        this.pattern = value;
    }

    internal ushort GetPointCount()
    {
        return this.pointCount;
    }

    private void SetPointCount(ushort value)
    {
        this.pointCount = value;
    }

    internal FlagsObject GetMarker()
    {
        return this.marker;
    }

    private void SetMarker(FlagsObject value)
    {
        this.marker = value;
    }

    internal double[] GetXCoordinates()
    {
        return this.xCoordinates;
    }

    private void SetXCoordinates(double[] value)
    {
        this.xCoordinates = value;
    }

    internal ushort GetVertexCount()
    {
        return this.vertexCount;
    }

    private void SetVertexCount(ushort value)
    {
        this.vertexCount = value;
    }

    internal double[] GetYCoordinates()
    {
        return this.yCoordinates;
    }

    private void SetYCoordinates(double[] value)
    {
        this.yCoordinates = value;
    }

    internal ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] GetPoints()
    {
        return this.points;
    }

    private void SetPoints(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] value)
    {
        this.points = value;
    }

    internal WhipDigestObject GetGeometry()
    {
        return this.geometry;
    }

    private void SetGeometry(WhipDigestObject value)
    {
        this.geometry = value;
    }

    internal uint[] GetIndices()
    {
        return this.indices;
    }

    private void SetIndices(uint[] value)
    {
        this.indices = value;
    }

    internal double[] GetWeights()
    {
        return this.weights;
    }

    private void SetWeights(double[] value)
    {
        this.weights = value;
    }

    /// <summary>
    /// The array loops in DeserializeFields take their lengths from these fixed counts, not from
    /// the pointCount or vertexCount read from the stream. So a present X or Y slot reads two
    /// doubles, points read two pairs, indices read three values and weights read sixteen.
    /// </summary>
    internal int GetXCoordinateCount()
    {
        return 2;
    }

    internal int GetYCoordinateCount()
    {
        return 2;
    }

    internal int GetPointCount2()
    {
        return 2;
    }

    internal int GetIndexCount()
    {
        return 3;
    }

    internal int GetWeightCount()
    {
        return 16;
    }

    /// <summary>
    /// Passes readHeight false, so slot 0 (the height code) is not read on this path even when its
    /// presence flag is set, and the next present field starts at the current byte.
    /// </summary>
    internal override void Deserialize(WhipReader reader, IWhipDataReader data)
    {
        this.DeserializeFields(reader, data, false);
    }

    internal void DeserializeFields(WhipReader reader, IWhipDataReader data, bool readHeight)
    {
        // Base reading runs first and must leave the reader on an extended-binary token; any other
        // kind throws before any field of this object is consumed.
        base.Deserialize(reader, data);
        if (reader.GetTokenKind() != ObjectKind.ExtendedBinary)
        {
            throw new Exception(ResourceStrings2.GetString(-923368315));
        }

        // Column into every presence row; for example object id 340 selects column 5. An id below
        // 335 gives a negative column, and the array access throws.
        int index = this.GetObjectId() - 335;
        // One token reader is reused for every nested object. Each nested field consumes a token
        // with it before the nested object reads its own body.
        WhipReader tokenReader = new WhipReader();
        // Fields must be read in slot order because the stream carries no tags for them; skipping
        // or reordering a slot would shift every later read.
        if (readHeight && this.fieldPresence[0][index])
        {
            // Multi-byte numbers go through BitConverter, which interprets the bytes in the
            // machine's own byte order.
            this.SetHeightCode(BitConverter.ToUInt32(data.ReadBytes(4), 0));
        }

        if (this.fieldPresence[1][index])
        {
            this.SetWidthCode(BitConverter.ToUInt32(data.ReadBytes(4), 0));
        }

        // Nested objects read themselves with a type-specific method, all given the outer reader
        // and the same data stream, so each advances the shared stream position before the next
        // slot is checked.
        if (this.fieldPresence[2][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetAttribute(new DwfWhipBlock());
            this.GetAttribute().Read(reader, data);
        }

        if (this.fieldPresence[3][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetPrimaryTransform(new PackedObject());
            this.GetPrimaryTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[4][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetSecondaryTransform(new PackedObject());
            this.GetSecondaryTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[5][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetView(new ColorObject());
            this.GetView().Deserialize(reader, data);
        }

        if (this.fieldPresence[6][index])
        {
            // Flags take a single byte; only the value 49 gives true, and any other byte gives
            // false.
            this.SetIsVisible(data.ReadBytes(1)[0] == 49);
        }

        if (this.fieldPresence[7][index])
        {
            this.SetIsLocked(data.ReadBytes(1)[0] == 49);
        }

        if (this.fieldPresence[8][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetLayer(new DwfWhipFlaggedObject());
            this.GetLayer().ReadFrom(reader, data);
        }

        if (this.fieldPresence[9][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetFirstAttribute(new DwfWhipBlock());
            this.GetFirstAttribute().Read(reader, data);
        }

        if (this.fieldPresence[10][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetSecondAttribute(new DwfWhipBlock());
            this.GetSecondAttribute().Read(reader, data);
        }

        if (this.fieldPresence[11][index])
        {
            this.SetPatternId(BitConverter.ToUInt32(data.ReadBytes(4), 0));
        }

        if (this.fieldPresence[12][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetStartTransform(new PackedObject());
            this.GetStartTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[13][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetEndAttribute(new DwfWhipBlock());
            this.GetEndAttribute().Read(reader, data);
        }

        if (this.fieldPresence[14][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetEndTransform(new PackedObject());
            this.GetEndTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[15][index])
        {
            this.SetHasBorder(data.ReadBytes(1)[0] == 49);
        }

        if (this.fieldPresence[16][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetBorderTransform(new PackedObject());
            this.GetBorderTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[17][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetBorderAttribute(new DwfWhipBlock());
            this.GetBorderAttribute().Read(reader, data);
        }

        if (this.fieldPresence[18][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetFillTransform(new PackedObject());
            this.GetFillTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[19][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetFillAttribute(new DwfWhipBlock());
            this.GetFillAttribute().Read(reader, data);
        }

        if (this.fieldPresence[20][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetMarkerTransform(new PackedObject());
            this.GetMarkerTransform().ReadFields(reader, data);
        }

        if (this.fieldPresence[21][index])
        {
            this.SetMarkerId(BitConverter.ToUInt32(data.ReadBytes(4), 0));
        }

        if (this.fieldPresence[22][index])
        {
            this.SetIsClosed(data.ReadBytes(1)[0] == 49);
        }

        if (this.fieldPresence[23][index])
        {
            this.SetIsFilled(data.ReadBytes(1)[0] == 49);
        }

        if (this.fieldPresence[24][index])
        {
            this.SetIsDashed(data.ReadBytes(1)[0] == 49);
        }

        if (this.fieldPresence[25][index])
        {
            this.SetScale(BitConverter.ToDouble(data.ReadBytes(8), 0));
        }

        if (this.fieldPresence[26][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetPattern(new DwfWhipStateObject());
            this.GetPattern().ReadBody(reader, data);
        }

        if (this.fieldPresence[27][index])
        {
            // Counts read here are only stored; the later array loops do not use them.
            this.SetPointCount(BitConverter.ToUInt16(data.ReadBytes(2), 0));
        }

        if (this.fieldPresence[28][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetMarker(new FlagsObject());
            this.GetMarker().ReadProperties(reader, data);
        }

        if (this.fieldPresence[29][index])
        {
            // Writes into the array the object already holds, which must exist with at least two
            // elements, because this path does not allocate it.
            for (int j = 0; j < this.GetXCoordinateCount(); j++)
            {
                this.GetXCoordinates()[j] = BitConverter.ToDouble(data.ReadBytes(8), 0);
            }
        }

        if (this.fieldPresence[30][index])
        {
            this.SetVertexCount(BitConverter.ToUInt16(data.ReadBytes(2), 0));
        }

        if (this.fieldPresence[31][index])
        {
            for (int j = 0; j < this.GetYCoordinateCount(); j++)
            {
                this.GetYCoordinates()[j] = BitConverter.ToDouble(data.ReadBytes(8), 0);
            }
        }

        if (this.fieldPresence[32][index])
        {
            for (int k = 0; k < this.GetPointCount2(); k++)
            {
                // Each point is two 32-bit signed integers, x then y, widened to double.
                int x = BitConverter.ToInt32(data.ReadBytes(4), 0);
                int y = BitConverter.ToInt32(data.ReadBytes(4), 0);
                this.GetPoints()[k] = new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint((double)x, (double)y);
            }
        }

        if (this.fieldPresence[33][index])
        {
            tokenReader.ReadFrom(data, false);
            this.SetGeometry(new WhipDigestObject());
            this.GetGeometry().ReadPayload(reader, data);
        }

        if (this.fieldPresence[34][index])
        {
            for (int k = 0; k < this.GetIndexCount(); k++)
            {
                this.GetIndices()[k] = BitConverter.ToUInt32(data.ReadBytes(4), 0);
            }
        }

        if (this.fieldPresence[35][index])
        {
            for (int l = 0; l < this.GetWeightCount(); l++)
            {
                this.GetWeights()[l] = BitConverter.ToDouble(data.ReadBytes(8), 0);
            }
        }

        // The record must end with byte 125; otherwise an exception is thrown and IsMaterialized
        // is not set here.
        if (data.ReadBytes(1)[0] != 125)
        {
            throw new Exception(ResourceStrings2.GetString(-923368330));
        }

        // Marks the object as read only after every present field and the terminator byte have
        // been consumed.
        base.IsMaterialized = true;
    }
}

internal partial class TessellatedCurveDrawable : BoundedDrawable2
{
    /// <summary>
    /// Builds the polyline for a profile arc. The coefficients give the start, the bias the middle
    /// point, the scale the end and the matrix the center, using only the first three entries of
    /// each. An extended profile yields just the straight segment from start to end. Otherwise the
    /// list runs start, tessellated arc, middle point, tessellated arc, end.
    /// </summary>
    public override List<ZenviNor.Primitives.Point3D> GetPoints()
    {
        // The container must be a PixelProfile; the direct cast throws InvalidCastException
        // otherwise.
        PixelProfile profile = (PixelProfile)this.GetContainer();
        ZenviNor.Primitives.Point3D p = new ZenviNor.Primitives.Point3D((double)profile.GetCoefficients()[0], (double)profile.GetCoefficients()[1],
        (double)profile.GetCoefficients()[2], 1.0);
        ZenviNor.Primitives.Point3D p2 = new ZenviNor.Primitives.Point3D((double)profile.GetBias()[0], (double)profile.GetBias()[1],
        (double)profile.GetBias()[2], 1.0);
        ZenviNor.Primitives.Point3D p3 = new ZenviNor.Primitives.Point3D((double)profile.GetScale()[0], (double)profile.GetScale()[1],
        (double)profile.GetScale()[2], 1.0);
        ZenviNor.Primitives.Point3D p4 = new ZenviNor.Primitives.Point3D((double)profile.GetMatrix()[0], (double)profile.GetMatrix()[1],
        (double)profile.GetMatrix()[2], 1.0);
        if (profile.GetExtended())
        {
            return new List<ZenviNor.Primitives.Point3D>
            {
                p, p3
            };
        }

        List<ZenviNor.Primitives.Point3D> list = new List<ZenviNor.Primitives.Point3D>
        {
            p
        };
        list.AddRange(this.SubdivideCurve(p, p2, p4));
        list.Add(p2);
        list.AddRange(this.SubdivideCurve(p2, p3, p4));
        list.Add(p3);
        return list;
    }

    protected override DrawableKind GetFlags()
    {
        return DrawableKind.Arc;
    }

    /// <summary>
    /// Returns the interior points of an arc around center, excluding both ends. Example: start
    /// (1,0,0), end (0,1,0) and center at the origin give radius 1. The chord midpoint (0.5,0.5,0)
    /// lies 0.707 from the center, 0.293 short of the radius. It is pushed out to (0.707,0.707,0)
    /// and both halves are split again.
    /// </summary>
    internal List<ZenviNor.Primitives.Point3D> SubdivideCurve(ZenviNor.Primitives.Point3D start,
    ZenviNor.Primitives.Point3D end, ZenviNor.Primitives.Point3D center)
    {
        // The radius is the mean of the two endpoint distances, so endpoints at slightly different
        // distances still define one circle.
        double num = (ZenviNor.Primitives.Point3D.Distance(start, center) +
        ZenviNor.Primitives.Point3D.Distance(end, center)) / 2.0;
        List<ZenviNor.Primitives.Point3D> list = new List<ZenviNor.Primitives.Point3D>();
        ZenviNor.Primitives.Point3D item = new ZenviNor.Primitives.Point3D((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0,
        (start.Z + end.Z) / 2.0, 1.0);
        double num2 = Math.Sqrt(Math.Pow(center.X - item.X, 2.0) + Math.Pow(center.Y -
        item.Y, 2.0) + Math.Pow(center.Z - item.Z, 2.0));
        // Stops when the chord midpoint is within 1% of the radius, which happens once the arc
        // spans under about 16 degrees. It also stops when the midpoint sits on the center, as
        // with opposite endpoints, since there is no direction to push. The chord midpoint itself
        // is returned, slightly inside the arc.
        if (num - num2 < num / 100.0 || num2 == 0.0)
        {
            list.Add(item);
            return list;
        }

        // Scales the center-to-midpoint vector up to the radius, giving the point halfway along
        // the arc. It is added between the two recursive halves so the output stays ordered from
        // start to end.
        double num3 = center.X + (item.X - center.X) * num / num2;
        double y = center.Y + (item.Y - center.Y) * num / num2;
        double z = center.Z + (item.Z - center.Z) * num / num2;
        list.AddRange(this.SubdivideCurve(start, new ZenviNor.Primitives.Point3D(num3, y, z, 1.0), center));
        list.Add(new ZenviNor.Primitives.Point3D(num3, y, z, 1.0));
        list.AddRange(this.SubdivideCurve(new ZenviNor.Primitives.Point3D(num3, y, z, 1.0), end, center));
        return list;
    }

    internal override ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CreateClone()
    {
        // The copy is built on the same container and then passed to FillClone along with this
        // instance.
        TessellatedCurveDrawable clone = new TessellatedCurveDrawable(this.GetContainer() as PixelProfile);
        this.FillClone(clone);
        return clone;
    }
}

internal sealed class FourUintHeader
{
    public uint First;

    public uint Second;

    public uint Third;

    public uint Fourth;

    /// <summary>
    /// Reads four unsigned 32-bit values in order, little-endian as BinaryReader reads them, and
    /// returns the same instance so reading and use fit in one expression. Fewer than 16 remaining
    /// bytes make BinaryReader throw.
    /// </summary>
    public FourUintHeader ReadFrom(BinaryReader reader)
    {
        this.First = reader.ReadUInt32();
        this.Second = reader.ReadUInt32();
        this.Third = reader.ReadUInt32();
        this.Fourth = reader.ReadUInt32();
        return this;
    }
}

/// <summary>
/// Entity filter that lets everything through. Both callbacks return true without inspecting the
/// state or element, and new elements default to a NullMarkerSource.
/// </summary>
internal sealed class AcceptAllFilter : CodecBase4
{
    internal override StyledElement CreateDefaultElement()
    {
        return new NullMarkerSource();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        return true;
    }
}

/// <summary>
/// Bits are stored in 32-bit words: bit n lives in word n / 32 at position n % 32, so bit 37 is bit
/// 5 of word 1. Operations report failure by returning false rather than throwing.
/// </summary>
internal sealed class BitSet
{
    private uint[] words;

    private int capacity;

    /// <summary>
    /// Allocates size / 32 + 1 words. For size 64 that is three words, and size 0 still gets one
    /// word.
    /// </summary>
    internal BitSet(int size = 0)
    {
        Array.Resize<uint>(ref this.words, size / 32 + 1);
        this.capacity = size;
    }

    internal bool SetBit(int index)
    {
        try
        {
            // Only indexes above the capacity are rejected, so an index equal to the capacity is
            // accepted; the extra word allocated by the constructor holds it.
            if (index > this.capacity)
            {
                return false;
            }

            this.words[index / 32] |= 1u << index % 32;
        }
        catch (Exception)
        {
            // Any exception from the word access is turned into a false return.
            return false;
        }

        return true;
    }

    internal bool ClearBit(int index)
    {
        try
        {
            if (index > this.capacity)
            {
                return false;
            }

            // Clears by ANDing with the inverted mask, leaving the other 31 bits of that word
            // unchanged.
            this.words[index / 32] &= ~(1u << index % 32);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal bool GetBit(int index)
    {
        try
        {
            if (index > this.capacity)
            {
                return false;
            }

            int bit = index % 32;
            // Shifts the word right so the target bit lands at position 0, then tests it.
            return ((this.words[index / 32] >> bit) & 1u) == 1u;
        }
        catch (Exception)
        {
            return false;
        }
    }

    internal bool SetAll()
    {
        try
        {
            // A set with capacity zero or less reports false and changes nothing.
            if (this.capacity <= 0)
            {
                return false;
            }

            // Fills whole words, so bits past the capacity in the last word are set as well.
            for (int j = 0; j < this.words.Length; j++)
            {
                this.words[j] = uint.MaxValue;
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal bool Resize(int size)
    {
        try
        {
            // Clears before resizing, so every bit is zero afterwards; resizing discards the old
            // contents rather than keeping them.
            Array.Clear(this.words, 0, this.words.Length);
            Array.Resize<uint>(ref this.words, size / 32 + 1);
            this.capacity = size;
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}

internal static class DgnPointTransforms
{
    /// <summary>
    /// Scales the point by factor, then adds the offset; with absoluteOffset each offset component
    /// is first made non-negative. Example: point (1,2,3), factor 2 and offset (-1,0,5) give
    /// (1,4,11), or (3,4,11) with absoluteOffset. Only a copy of the offset is modified, so the
    /// caller's offset is left as it was.
    /// </summary>
    public static ZenviNor.FileFormats.Dgn.DgnPoint Transform(ZenviNor.FileFormats.Dgn.DgnPoint point, double factor, ZenviNor.FileFormats.Dgn.DgnPoint offset, bool absoluteOffset)
    {
        ZenviNor.FileFormats.Dgn.DgnPoint dgnPoint = new ZenviNor.FileFormats.Dgn.DgnPoint(offset.X, offset.Y, offset.Z);
        if (absoluteOffset)
        {
            dgnPoint.X = Math.Abs(dgnPoint.X);
            dgnPoint.Y = Math.Abs(dgnPoint.Y);
            dgnPoint.Z = Math.Abs(dgnPoint.Z);
        }

        return new ZenviNor.FileFormats.Dgn.DgnPoint(point.X * factor + dgnPoint.X, point.Y * factor + dgnPoint.Y, point.Z * factor + dgnPoint.Z);
    }

    public static ZenviNor.FileFormats.Dgn.DgnPoint Transform(ZenviNor.FileFormats.Dgn.DgnPoint point, Matrix4 matrix)
    {
        // Lifts the point to a Point3D with fourth component 1.0, applies the matrix and copies X,
        // Y and Z back. A null matrix is replaced by a new default Matrix4.
        ZenviNor.Primitives.Point3D point3D = new ZenviNor.Primitives.Point3D(point.X, point.Y, point.Z, 1.0);
        point3D.Transform(matrix ?? new Matrix4());
        return new ZenviNor.FileFormats.Dgn.DgnPoint(point3D.X, point3D.Y, point3D.Z);
    }
}

internal sealed class ObjectTypeResolver : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395070);
    }

    /// <summary>
    /// Accepts value only when a fresh NumericStringValidator's IsValidName accepts it, and returns
    /// that validator. Otherwise validator stays null and the result is false.
    /// </summary>
    internal override bool TryResolve(string value, out NameValidator validator)
    {
        validator = null;
        NumericStringValidator numericValidator = new NumericStringValidator();
        if (numericValidator.IsValidName(value))
        {
            validator = numericValidator;
            return true;
        }

        return false;
    }
}
