/*
 * Holds a set of separate helpers for a CAD and image-data program. IntRect is an integer
 * rectangle with intersection, containment and resizing tests. DrawingContext holds theme, scale,
 * layout and a list of bounds states. A generic record collection turns a list of short pointers
 * into typed chunks. A lifting transform codes rows of an integer buffer against triangle-based
 * predictions. The remaining classes write or read CAD objects (layer, table content, view,
 * polyline and insert records) field by field in a fixed order, and collect fixed-length strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Edges are half-open: Contains(int,int) counts Left and Top as inside and Right and Bottom as
/// outside. Any rectangle with Left &gt;= Right or Top &gt;= Bottom counts as empty.
/// </summary>
internal struct IntRect
{
    /// <summary>
    /// Gets and sets X coordinate
    /// </summary>
    public int Left;
    /// <summary>
    /// Gets and sets Y coordinate
    /// </summary>
    public int Top;
    /// <summary>
    /// Right and Bottom are the far edges, so GetWidth and GetHeight are plain differences; a
    /// rectangle spanning 0 to 10 has width 10 and holds x from 0 to 9.
    /// </summary>
    public int Right;
    public int Bottom;
    /// <summary>
    /// Gets the width
    /// </summary>
    public int GetWidth() { return this.Right - this.Left; }
    /// <summary>
    /// Gets the height
    /// </summary>
    public int GetHeight() { return this.Bottom - this.Top; }
    /// <summary>
    /// Zero-size and inverted rectangles are both empty; for example Left = 5, Right = 5 gives
    /// true.
    /// </summary>
    public bool IsEmpty()
    {
        return this.Left >= this.Right || this.Top >= Bottom;
    }
    /// <summary>
    /// Both rectangles must be non-empty and overlap strictly, so rectangles that only share an
    /// edge (first.Right == second.Left) return false.
    /// </summary>
    static public bool Intersects(IntRect first, IntRect second)
    {
        if (!(first.IsEmpty() || second.IsEmpty()) && (first.Left < second.Right) && (second.Left < first.Right))
        {
            if ((first.Top < second.Bottom) && (second.Top < first.Bottom))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Runs the same strict overlap test as Intersects but skips the emptiness check. A zero-size
    /// rectangle at (5,5,5,5) against (0,0,10,10) passes 5 &lt; 10 and 0 &lt; 5 on both axes and
    /// returns true here, while Intersects returns false.
    /// </summary>
    static public bool Overlaps(IntRect first, IntRect second)
    {
        if ((first.Left < second.Right) && (second.Left < first.Right))
        {
            if ((first.Top < second.Bottom) && (second.Top < first.Bottom))
            {
                return true;
            }
        }
        return false;
    }
    public void SetBounds(int left, int top, int right, int bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }
    /// <summary>
    /// Moves every edge inward, so width drops by twice deltaWidth: 0..10 deflated by 2 becomes
    /// 2..8. Negative deltas grow the rectangle, which is how Inflate works.
    /// </summary>
    public void Deflate(int deltaWidth, int deltaHeight)
    {
        this.Left += deltaWidth;
        this.Top += deltaHeight;
        this.Right -= deltaWidth;
        this.Bottom -= deltaHeight;
    }
    public void Inflate(int deltaWidth, int deltaHeight)
    {
        this.Deflate(-deltaWidth, -deltaHeight);
    }
    /// <summary>
    /// Shifts all four edges by the same amount, so width and height stay the same.
    /// </summary>
    public void Offset(int offsetWidth, int offsetHeight)
    {
        this.Left += offsetWidth;
        this.Top += offsetHeight;
        this.Right += offsetWidth;
        this.Bottom += offsetHeight;
    }
    public bool Contains(int x, int y)
    {
        // The unsigned casts fold two comparisons into one. A point left of Left gives a negative
        // difference that turns into a huge uint and fails the test. With Left = 0 and Right = 10,
        // x = 9 passes, x = 10 fails (10 < 10), and x = -1 fails (0xFFFFFFFF).
        return ((uint)(x - this.Left) < (uint)(this.Right - this.Left)) && ((uint)(y - this.Top) < (uint)(this.Bottom - this.Top));
    }
    /// <summary>
    /// Both rectangles must be non-empty, and edges compare inclusively, so a rectangle contains an
    /// equal copy of itself.
    /// </summary>
    public bool Contains(ref IntRect other)
    {
        if (!this.IsEmpty() && !other.IsEmpty() && (this.Left <= other.Left) && (Top <= other.Top) && (Right >= other.Right))
        {
            return (Bottom >= other.Bottom);
        }
        return false;
    }
    /// <summary>
    /// Uses the same inclusive edge test as Contains(ref IntRect) but has no emptiness check, so
    /// empty rectangles are accepted here.
    /// </summary>
    public bool Encloses(int left, int top, int right, int bottom)
    {
        return ((Left <= left) && (Top <= top) && (Right >= right) && (Bottom >= bottom));
    }
    public bool Encloses(IntRect other)
    {
        return this.Encloses(other.Left, other.Top, other.Right, other.Bottom);
    }
    public bool Intersect(IntRect other)
    {
        return this.Intersect(other.Left, other.Top, other.Right, other.Bottom);
    }
    /// <summary>
    /// Sets this rectangle to the intersection of two rectangles
    /// </summary>
    public bool Intersect(IntRect first, IntRect second)
    {
        if (!first.IsEmpty() && !second.IsEmpty()
            && (first.Left < second.Right) && (second.Left < first.Right)
            && (first.Top < second.Bottom) && (second.Top < first.Bottom))
        {
            this.Left = Math.Max(first.Left, second.Left);
            this.Top = Math.Max(first.Top, second.Top);
            this.Right = Math.Min(first.Right, second.Right);
            this.Bottom = Math.Min(first.Bottom, second.Bottom);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Clips this rectangle in place to the given bounds. For example, (0,0,10,10) clipped by
    /// (5,5,20,20) becomes (5,5,10,10). Empty bounds or no overlap leave it unchanged and return
    /// false.
    /// </summary>
    public bool Intersect(int left, int top, int right, int bottom)
    {
        if (left < right && top < bottom)
        {
            if (this.IsEmpty() == false && this.Left < right && left < this.Right && Top < bottom && top < this.Bottom)
            {
                if (this.Left < left) this.Left = left;
                if (this.Top < top) this.Top = top;
                if (this.Right > right) this.Right = right;
                if (Bottom > bottom) Bottom = bottom;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Normalizes rectangle
    /// </summary>
    public void Normalize()
    {
        // Each axis is checked on its own, so an axis that is already ordered is left untouched.
        if (this.Left > this.Right)
        {
            MathUtil2.bzmw<int>(ref this.Left, ref this.Right);
        }
        if (Top > this.Bottom)
        {
            MathUtil2.bzmw<int>(ref this.Top, ref this.Bottom);
        }
    }
    /// <summary>
    /// Checks for object equality
    /// </summary>
    public override bool Equals(object obj)
    {
        // Null or any boxed value that is not an IntRect returns false. Otherwise all four edges
        // must match.
        if (!(obj is IntRect))
            return false;
        var other = (IntRect)obj;
        if (other.Left == this.Left && other.Top == this.Top && other.Right == this.Right)
            return other.Bottom == this.Bottom;
        return false;
    }
}

/// <summary>
/// The items list is created in the constructor, so GetItems never returns null.
/// </summary>
internal sealed class DrawingContext
{
    // Methods
    public DrawingContext()
    {
        this.Initialize();
    }

    private void Initialize()
    {
        this.items = new List<BoundsState>();
    }


    // Properties
    public Dimensions2 GetTheme() { return this.theme; }
    public void SetTheme(Dimensions2 value) { this.theme = value; }

    public float GetScale() { return this.scale; }
    public void SetScale(float value) { this.scale = value; }

    public Color5 GetLayout() { return this.layout; }
    public void SetLayout(Color5 value) { this.layout = value; }

    public IList<BoundsState> GetItems() { return this.items; }
    /// <summary>
    /// Copies the elements into the existing list instead of keeping the caller's list. Later
    /// changes to value therefore do not show here, while GetItems hands out the live internal
    /// list.
    /// </summary>
    public void SetItems(IList<BoundsState> value)
    {
        this.items.Clear();
        foreach (var item in value)
        {
            this.items.Add(item);
        }
    }

    // Fields
    private Dimensions2 theme;
    private float scale;
    private Color5 layout;
    private List<BoundsState> items;
}

/// <summary>
/// A record whose body is a list of short pointers. Each pointer becomes one TElement placed
/// relative to the record's egco offset.
/// </summary>
internal sealed class EntryCollection5<TElement> : DwfRecordBase where TElement : RangeElementBase, new()
{
    // Methods
    internal EntryCollection5(long offset, long length) : base(offset, length)
    {
    }

    /// <summary>
    /// The reader is moved to egco first because ReadShortList reads from the current position.
    /// Entries are appended without clearing, so each call adds one element per pointer, in pointer
    /// order.
    /// </summary>
    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        reader.SetPosition(egco);
        var chunkPointers = DwfRecordBase.ReadShortList(reader);

        for (int i = 0; i < chunkPointers.Count; i++)
        {
            var chunk = new TElement();
            chunk.AssignRange(base.egco, chunkPointers[i], reader);
            entries.Add(chunk);
        }
    }


    // Properties
    public int GetCount() { return this.entries.Count; }
    /// <summary>
    /// IndexerName only changes the indexer's metadata name to Chunk; C# callers still use the []
    /// syntax.
    /// </summary>
    [IndexerName("Chunk")]

    public TElement this[int index]
    {
        get { return this.entries[index]; }
    }

    // Methods
    public TElement[] ToArray() { return this.entries.ToArray(); }


    // Fields
    private List<TElement> entries = new List<TElement>();
}

/// <summary>
/// Treats the buffer as rows of width values. Each row is coded against a prediction taken from a
/// triangle face, or against the row before it when no usable face exists.
/// </summary>
internal sealed class LiftingTransform : IndexedFaceBase
{
    // Methods
    [SpecialName]
    public override TransformKind GetSamplingMode()
    {
        return TransformKind.Lifting;
    }

    /// <summary>
    /// Rows are visited from the last down to 1, and every prediction reads rows with lower
    /// indices. Row 0 is handled after the loop.
    /// </summary>
    public override bool TryResample(IntView source, IntView target, int channel, int width, int[] buffer)
    {
        ArrayOps.__nd59ef595bd37655a3dc19e79(source, width);
        int i;
        IntView prediction = IntView.Allocate(width);
        int j, offset;

        ValueSource2 faceMap = renderContext.eyhi();
        int[] indices = renderContext.eyhg;

        for (i = renderContext.eyhh.bwwa() - 1; i >= 1; i--)
        {
            int key = renderContext.eyhh[i];

            offset = i * width;

            if (!TryPredict(i, key, faceMap, indices, source, width, prediction))
            {
                var previousOffset = (i - 1) * width;
                ArrayOps.__nd19ef0d5748c064d95af9c4b(source, offset, source, previousOffset, target, offset, 0);
            }
            else
            {
                ArrayOps.__nd19ef0d5748c064d95af9c4b(source, offset, prediction, 0, target, offset, 0);
            }
        }

        // The prediction is cleared so that row 0 is combined against zeros rather than against
        // the last row's prediction.
        for (j = 0; j < width; j++)
        {
            prediction[j] = 0;
        }

        ArrayOps.__nd19ef0d5748c064d95af9c4b(source, prediction, target, 0);
        return true;
    }
    /// <summary>
    /// Runs in the opposite direction, upward from row 1. Here TryPredict reads target, whose lower
    /// rows the loop has already filled, so rows must be rebuilt in increasing order.
    /// </summary>
    public override bool TryResampleBounded(IntView source, IntView target, int channel, int width, int[] buffer)
    {
        ArrayOps.__nf9cfd931853057c51ab31a6f(width);
        int i, offset;

        IntView prediction;
        ValueSource2 faceMap = renderContext.eyhi();
        int[] indices = renderContext.eyhg;

        prediction = IntView.Allocate(width);

        // Row 0 is written to target before the loop, since every later row may draw on it.
        ArrayOps.__n6609a72f6d222dff62d681d0(prediction, source, target);

        for (i = 1; i < renderContext.eyhh.bwwa(); i++)
        {
            int key = renderContext.eyhh[i];

            offset = i * width;

            if (!TryPredict(i, key, faceMap, indices, target, width, prediction))
            {
                var previousOffset = (i - 1) * width;

                ArrayOps.__n6609a72f6d222dff62d681d0(target, previousOffset, source, offset, target, offset);
            }
            else
            {
                ArrayOps.__n6609a72f6d222dff62d681d0(prediction, 0, source, offset, target, offset);
            }
        }
        return true;
    }
    /// <summary>
    /// Builds a parallelogram prediction, second + third - first, for each column. It is used only
    /// when all three face rows lie strictly before row. With column values 10, 12 and 15 in rows
    /// first, second and third, the prediction is 12 + 15 - 10 = 17.
    /// </summary>
    public static bool TryPredict(int row, int key, ValueSource2 faceMap, int[] indices, IntView values, int width, IntView prediction)
    {
        int i;

        int face = faceMap.ComputeNext(key);

        // A face index of -1 means no face is mapped for this key, so the caller falls back to the
        // previous row.
        if (face == -1)
        {
            return false;
        }

        int first = 0;
        int second = 0;
        int third = 0;

        IndexedFaceBase.GetTriangleIndices(face, faceMap, indices, ref first, ref second, ref third);

        if (first < row)
        {
            if (second < row && third < row)
            {
                int firstOffset = first * width;
                int secondOffset = second * width;
                int thirdOffset = third * width;
                for (i = 0; i < width; i++)
                {
                    prediction[i] = values[secondOffset + i] + values[thirdOffset + i] - values[firstOffset + i];
                }

                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Ordering looks only at secondary. Keys with different primary values but equal secondary values
/// compare as equal, and a null other throws NullReferenceException.
/// </summary>
internal sealed class SortKey : IComparable<SortKey>
{
    private uint primary;
    private uint secondary;

    public uint GetPrimary() { return this.primary; }
    public void SetPrimary(uint value) { this.primary = value; }

    public uint GetSecondary() { return this.secondary; }
    public void SetSecondary(uint value) { this.secondary = value; }

    public int CompareTo(SortKey other)
    {
        return this.GetSecondary().CompareTo(other.GetSecondary());
    }
}

/// <summary>
/// Writes one entity as indented text lines: interface name, min (Start), max (End), origin
/// (Control) and rotation_angle (Weight), followed by a closing brace line.
/// </summary>
internal sealed class EntityReportWriter : IDescribable
{
    // Methods
    public EntityReportWriter(NamedSlotRecord value)
    {
        this.SetEntity(value);
    }


    // Properties
    public NamedSlotRecord GetEntity() { return this.entity; }

    // Methods
    private void SetEntity(NamedSlotRecord value)
    {
        this.entity = value;
    }


    // Properties
    [SpecialName]
    public string GetDescription() { return this.GetEntity().cclu; }

    public void WriteTo(StreamWriter writer)
    {
        // Invariant culture keeps numbers such as 1.5 written with a dot on every system locale.
        var interfaceString_1 = string.Format(CultureInfo.InvariantCulture, "\tinterface(\"{0}\")", this.GetDescription());
        var interfaceString_2 = string.Format(CultureInfo.InvariantCulture, "\tmin = {0}, {1}, {2}", this.GetEntity().Start.cakg, this.GetEntity().Start.cakh, this.GetEntity().Start.caki);
        var interfaceString_3 = string.Format(CultureInfo.InvariantCulture, "\tmax = {0}, {1}, {2}", this.GetEntity().End.cakg, this.GetEntity().End.cakh, this.GetEntity().End.caki);
        var interfaceString_4 = string.Format(CultureInfo.InvariantCulture, "\torigin = {0}, {1}, {2}", this.GetEntity().Control.cakg, this.GetEntity().Control.cakh, this.GetEntity().Control.caki);
        var interfaceString_5 = string.Format(CultureInfo.InvariantCulture, "\trotation_angle = {0}", this.GetEntity().Weight);

        writer.WriteLine(interfaceString_1);
        writer.WriteLine(interfaceString_2);
        writer.WriteLine(interfaceString_3);
        writer.WriteLine(interfaceString_4);
        writer.WriteLine(interfaceString_5);
        writer.WriteLine("\t}");
    }


    // Fields
    private NamedSlotRecord entity;
}

/// <summary>
/// usedNames lives as long as the writer instance, so names shortened for AC1009 stay distinct
/// across every layer this instance writes.
/// </summary>
internal sealed class LayerTableWriter : CadOwnedObjectWriter
{
    // Fields
    private readonly List<string> usedNames = new List<string>();

    // Methods
    public LayerTableWriter()
    {
    }


    // Properties
    [SpecialName]
    protected override string GetTypeName()
    {
        return "AcDbLayerTableRecord";
    }


    // Methods
    protected override void WriteObject(CadOwnedObjectBase obj, CadFileWriter writer)
    {
        // obj must be a CadLayerTable, or the cast throws InvalidCastException.
        var cadLayerTable = (CadLayerTable)obj;
        var value = GetLegacyName(cadLayerTable.Name, writer);
        WriteOwnedHeader(cadLayerTable, value, "LAYER", cadLayerTable.Flags, writer);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadLayerTable.ColorId);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad420, cadLayerTable.Attribute420);

        writer.WriteAttribute(CadEntityAttribute.Cad006, cadLayerTable.LineTypeName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad290, cadLayerTable.PlotFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad370, cadLayerTable.frwe);
        // PlotStyleHandle is written only when non-null. The other optional values go through
        // WriteOptionalAttribute.
        if (cadLayerTable.PlotStyleHandle != null)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad390, cadLayerTable.PlotStyleHandle);
        }

        writer.WriteOptionalAttribute(CadEntityAttribute.Cad347, cadLayerTable.MaterialHanlde);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad348, cadLayerTable.Attribute348);
    }

    // Methods
    private string GetLegacyName(string name, CadFileWriter writer)
    {
        if (writer.acadVersion != CadAcadVersion.AC1009)
        {
            return name;
        }
        var text = name.Replace("*", string.Empty);
        if (text.Length > 31)
        {
            text = text.Substring(0, 31);
            var episode = 1;
            while (usedNames.Contains(text))
            {
                text = name.Substring(0, 30) + episode.ToString();
                episode++;
            }
            usedNames.Add(text);
        }
        return text;
    }
}

/// <summary>
/// After the base subclass data, writes four parameter lists in fixed order: linked data, linked
/// table data, formatted table data, then table content. Empty lists write nothing.
/// </summary>
internal sealed class TableContentWriter : CadObjectWriter2
{
    // Methods
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        base.WriteSubclassData(obj, writer);
        var cadTableContent = (CadTableContent)obj;

        foreach (var linkedData in cadTableContent.LinkedDataParameters)
        {
            writer.WriteCodeValue(linkedData);
        }

        foreach (var tableData in cadTableContent.LinkedTableDataParameters)
        {
            writer.WriteCodeValue(tableData);
        }

        foreach (var formatedData in cadTableContent.FormatedTableDataParameters)
        {
            writer.WriteCodeValue(formatedData);
        }

        foreach (var tableContentParam in cadTableContent.TableContentParameters)
        {
            writer.WriteCodeValue(tableContentParam);
        }
    }
}

/// <summary>
/// Overrides only the subclass name string, which is "AcDbMText"; all writing is inherited.
/// </summary>
internal sealed class TableContentNames : CadObjectWriter2
{
    // Properties
    [SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return "AcDbMText";
    }
}

/// <summary>
/// Writes a VIEW record. Close emits the common header and then calls HasExtraData, which in this
/// class writes the view geometry and returns true, so OnInitialize always runs here.
/// </summary>
internal class ViewTableWriter3 : OwnedObjectRecord
{
    protected readonly CadViewTableObject viewTable;

    public ViewTableWriter3(BitWriter5 handler, CadViewTableObject viewTableObject, DimensionData container)
        : base(handler, viewTableObject, AcDbObjectType.VIEW, container)
    {
        viewTable = viewTableObject;
    }


    // Methods
    public override void Close()
    {
        // The header order is xdata, a zero value, reactor count, hasFlag, name, locked flag, view
        // mode 0 and enabled flag. Readers depend on this sequence.
        WriteXData(Owner().XdataContainer);
        GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);

        WriteReactorCount(Owner().Numreactors);

        // hasFlag is set in CollectReferences, so that method must run before Close for the flag
        // to reflect a hard owner.
        GetObjectReader().__n235b4e91d08112807962a08f(hasFlag);
        WriteString(GetEntityName());
        WriteFlag(GetLockedFlag());
        WriteViewMode(0);
        WriteEnabled(GetEnabledFlag());
        
        if (HasExtraData())
        {
            OnInitialize();
        }
    }


    // Methods
    public override bool HasExtraData()
    {
        WriteDouble(viewTable.ViewHeight);
        WriteDouble(viewTable.ViewWidth);
        WritePoint2DCoords(viewTable.CenterPoint);
        WritePoint3D(viewTable.TargetPoint);
        WritePoint3D(viewTable.ViewDirection);
        WriteDouble(viewTable.TwistAngle);
        WriteDouble(viewTable.LensLength);
        WriteDouble(viewTable.FrontClipping);
        WriteDouble(viewTable.BackClipping);
        // Bits 1, 2 and 4 of ViewMode each become one flag; the bit-4 flag is written inverted,
        // true when the bit is clear.
        var viewMode = viewTable.ViewMode;
        WriteFlag((viewMode & 0) != 0);
        WriteFlag((viewMode & 1) != 0);
        WriteFlag((viewMode & 2) != 0);
        WriteFlag((viewMode & 4) == 0);
        // WriteExtraA to WriteExtraD are empty hooks placed between fields, so a subclass can
        // insert data at these exact positions.
        WriteExtraA();
        WriteExtraB();
        WriteFlag(viewTable.Flag != 0);
        WriteExtraC();
        WriteExtraD();
        return true;
    }


    // Methods
    public override void CollectReferences(ItemCollection12 references)
    {
        GetReactors().Add(CreateHexHandleRecord(4, viewTable.SoftOwner));
        foreach (string reactor in viewTable.Reactors)
        {
            GetReactors().Add(CreateHexHandleRecord(4, reactor));
        }
        if (!string.IsNullOrEmpty(viewTable.HardOwner))
        {
            hasFlag = false;
            GetReactors().Add(CreateHexHandleRecord(3, viewTable.HardOwner));
        }
        GetReactors().Add(CreateHexHandleRecord(5, null));
        WriteExtraF();
        WriteExtraE();
        WriteExtraG();
    }
    protected override string GetEntityName()
    {
        return viewTable.Name;
    }

    /// <summary>
    /// This class always reports the locked flag as true and the enabled flag as false.
    /// </summary>
    protected override bool GetLockedFlag()
    {
        return true;
    }

    protected override bool GetEnabledFlag()
    {
        return false;
    }

    protected virtual void WriteViewMode(short value)
    {
        WriteSmallInt(value);
    }
    protected virtual void WriteEnabled(bool value)
    {
        WriteFlag(value);
    }
    protected virtual void WriteExtraA()
    {
    }

    protected virtual void WriteExtraB()
    {
    }

    protected virtual void WriteExtraC()
    {
    }

    protected virtual void WriteExtraD()
    {
    }
    protected virtual void WriteExtraE()
    {
    }

    protected virtual void WriteExtraF()
    {
    }

    protected virtual void WriteExtraG()
    {
    }
}

internal sealed class AssocVariableFactory : IBaseObjectProvider
{
    // Methods
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbAssocVariable();
    }
}

/// <summary>
/// HasExtendedData reads seven polyline fields and HasExtraData writes the same seven in the same
/// order, so any change to one must be mirrored in the other.
/// </summary>
internal class PolylineHandler : CadEntityHandler2
{
    protected CadPolyline polyline;

    public PolylineHandler(CadPolyline polyline, AcDbObjectType type, DimensionData container)
        : base(polyline, type, container)
    {
        this.polyline = polyline;
    }

    /// <summary>
    /// Keeps the typed polyline field in step when the base handler is given a new entity; a
    /// non-polyline entity throws InvalidCastException.
    /// </summary>
    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        polyline = (CadPolyline)entity;
    }

    public override void ReadExtraData(EntityCollection collection)
    {
        base.ReadExtraData(collection);
        // Each object returned by dxgn for these references and this handle is cast to
        // DwgObjectReader by the foreach and reads its data into this polyline.
        var embeddedObjectPointers = collection.GetView().dxgn(References, GetHandle2(), true);

        foreach (DwgObjectReader pointer in embeddedObjectPointers)
        {
            pointer.ReadPolylineBase(polyline);
        }
    }
    public override bool HasExtendedData()
    {
        polyline.Flag = (CadPolylineFlag)ReadShort();
        polyline.SurfaceType = ReadShort();
        polyline.StartWidth = ReadDoubleField();
        polyline.EndWidth = ReadDoubleField();
        polyline.Thickness = ReadBitThickness();
        polyline.Elevation = ReadDoubleField();
        ReadBitExtrusion(polyline.ExtrusionDirection);
        return true;
    }
    protected override bool HasExtraData(BitWriter5 writer)
    {
        reader.WriteSmallInt((short)polyline.Flag);
        reader.WriteSmallInt(polyline.SurfaceType);
        reader.WriteDouble(polyline.StartWidth);
        reader.WriteDouble(polyline.EndWidth);
        reader.WriteThickness(polyline.Thickness);
        reader.WriteDouble(polyline.Elevation);
        reader.WriteExtrusion(polyline.ExtrusionDirection);
        return true;
    }

    /// <summary>
    /// Text goes through the label encoding in both directions.
    /// </summary>
    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }
}

/// <summary>
/// Adds steps around the base work: the buffer is cleared before reading the body, and a new buffer
/// is started before processing and committed after. The reader seeks to the owner handle before
/// the tail, and the handle base is reset before the fields are written.
/// </summary>
internal sealed class DerivedWriter : PolyFaceMeshHandler
{
    // Methods
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }
    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }
    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string value)
    {
        WriteString(value);
    }
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }
}

/// <summary>
/// Read-only counterpart of DerivedWriter: it clears the buffer before the body, seeks to the owner
/// handle before the tail, and reads text as a plain string.
/// </summary>
internal sealed class SimpleWriter : DimAssocObjectReader
{
    // Methods
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }
    internal override string ReadText()
    {
        return ReadString();
    }
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
}

/// <summary>
/// Adds a counts step after the base step in each override, and uses the label encoding for text.
/// </summary>
internal sealed class EntitySubclassHandler : CadBlockInsertHandler
{
    // Methods
    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        WriteCounts();
        return true;
    }
    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        ReadCounts();
        return true;
    }
    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }
}

/// <summary>
/// Reads the handle as a single long into ehre.
/// </summary>
internal sealed class HandleReader : CadPolygonMesh2
{
    // Methods
    protected override void ReadHandle(BitStreamReader streamReader)
    {
        ehre = streamReader.ReadLong();
    }
}

/// <summary>
/// Collects characters one at a time until the count reaches zero, then hands the source a
/// NoOpCharSink. IsAtEnd is always false, so only the count ends the read.
/// </summary>
internal sealed class FixedLengthStringReader : StreamHandlerBase2
{
    // Fields
    private int remaining;
    private string text = string.Empty;

    // Methods
    internal FixedLengthStringReader(CodecBase context, int readLength) : base(context)
    {
        remaining = readLength;
    }

    [SpecialName]
    internal override bool IsAtEnd() { return false; }

    internal override void Accept(char value)
    {
        // Because the check follows the decrement, at least one character is always kept. With
        // readLength 3, the third character brings remaining to 0 and triggers the switch, and a
        // readLength of 0 switches after the first character.
        text += value.ToString();
        remaining--;

        if (remaining > 0)
        {
            return;
        }

        GetSource().__nc22053ac78d974e7742060d0(new NoOpCharSink(GetSource()));
    }
}
