/*
 * Turns loaded drawing pages into output formats, and reads or writes single DWG entity records.
 * DxfImageBuilder and IfcExporter use the same pipeline: a ShapeExporter collects EntryBundle
 * arrays from a page, a HatchMeshBuilder turns them into CAD entities, and a converter or factory
 * builds the output image from those entities. The entity handlers read or write fields in a fixed
 * order and call virtual hooks where subclasses add fields. ContourGraph joins index contours that
 * share an element. VectorRasterizer streams page canvases through a GeometryLoader2, pairing each
 * open visit with a close visit.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.ImageOptions;

/// <summary>
/// Builds a DXF-side image from the first of the given documents. The scale is computed once, in
/// the constructor, and is passed to every HatchMeshBuilder it creates.
/// </summary>
internal sealed class DxfImageBuilder : VisualNode
{
    private readonly ToleranceValue[] documents;
    /// <summary>
    /// The initializer value 1 is replaced in the constructor by ComputeScale, which also returns 1
    /// when nothing changes it.
    /// </summary>
    private readonly float scale = 1;

    public DxfImageBuilder(ToleranceValue[] documents)
    {
        this.documents = documents;
        // This runs after documents is assigned, because ComputeScale reads it.
        this.scale = this.ComputeScale();
    }

    /// <summary>
    /// Only documents[0] is used. Face entities are built only when buildFaces is true and
    /// wrapEntities is false. For example, buildFaces true with wrapEntities true falls through to
    /// the fill branches and then wraps the result.
    /// </summary>
    public EldeTix ConvertToEldeTix(DxfOptions options, bool buildFaces, bool wrapEntities, bool flag)
    {
        ShapeExporter exporter = new ShapeExporter(options.TextAsLines, options.ConvertTextBeziers, options.BezierPointCount, true, options.ShouldExportLayers());
        exporter.SetFlag(flag);
        EntryBundle[] entries;

        // Every later step works on the entries collected here, with text and bezier handling and
        // layer export taken from options.
        entries = exporter.ProcessAndCollect(this.documents[0]);
        HatchMeshBuilder builder = new HatchMeshBuilder(this.scale, options.ConvertMeshToLines);
        ICadDocument[] cadEntityBaseArray;
        if (buildFaces && !wrapEntities)
        {
            cadEntityBaseArray = builder.BuildFaceEntities(entries, options.OriginPosition);
        }
        else if (options.MergeLinesInsideContour)
        {
            // Hatch boundaries are joined before fills are built, so that lines inside a contour
            // arrive as merged boundaries.
            EntryBundle[] entityArrayWithJoinedLines = builder.JoinHatchBoundaries(entries);
            cadEntityBaseArray = builder.BuildFillEntities(entityArrayWithJoinedLines, options.OriginPosition);
        }
        else
        {
            cadEntityBaseArray = builder.BuildFillEntities(entries, options.OriginPosition);
        }
        if (wrapEntities)
        {
            // Wrapping is applied after whichever build branch ran, so it also covers merged-line
            // output.
            cadEntityBaseArray = EldeTixHelpers.cbea(cadEntityBaseArray);
        }

        DxfImageConverter converter = new DxfImageConverter();
        return converter.ConvertToImage(cadEntityBaseArray, this.documents[0], options);
    }

    /// <summary>
    /// Starts at 1.0 and multiplies it only when documents[0] has a first child that is a
    /// VisitableNode2 with a non-null GetCurrent(). Null or empty documents, a document with no
    /// children, or any other child type all give 1.0.
    /// </summary>
    private float ComputeScale()
    {
        float scaleFactor = 1.0f;
        if (this.documents == null || this.documents.Length == 0)
        {
            return scaleFactor;
        }

        ToleranceValue document = this.documents[0];
        if (document.ChildCount() == 0)
        {
            return scaleFactor;
        }

        VisitableNode2 ps;

        if (document[0] is VisitableNode2 pse)
        {
            ps = pse;
        }
        else
        {
            return scaleFactor;
        }

        if (ps.GetCurrent() != null)
        {
            // GetCurrent() is called twice. The null check and the multiplication assume both
            // calls return the same object.
            scaleFactor *= (float)ps.GetCurrent().ayou();
        }

        return scaleFactor;
    }
}

/// <summary>
/// Writes a TEXT entity record through the base handler. The extra-data step only runs the two
/// hooks, in order, so subclasses decide which fields go between them.
/// </summary>
internal class CadTextConverter2 : EntityHandlerBase
{
    protected readonly CadText cadText;

    public CadTextConverter2(BitWriter5 writer, CadText text, DimensionData data)
        : base(writer, text, AcDbObjectType.TEXT, data)
    {
        this.cadText = text;
    }

    /// <summary>
    /// OnBeforeRead must run before OnAfterRead. A subclass that writes fields in both hooks
    /// depends on that order for its record layout. It always reports true.
    /// </summary>
    protected override bool HasExtraData()
    {
        this.OnBeforeRead();
        this.OnAfterRead();
        return true;
    }

    protected virtual void OnBeforeRead()
    {
    }

    protected virtual void OnAfterRead()
    {
    }

    /// <summary>
    /// Strings go through WriteStringField instead of the base string writer.
    /// </summary>
    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }
}

/// <summary>
/// Adds steps around the base lifecycle. Before the base preparation it initializes the data list,
/// and after it syncs context state. The update step runs before the base load completes.
/// </summary>
internal sealed class EntityWriterAdapter : zgu
{
    /// <summary>
    /// InitializeDataList comes first so that base.Prepare sees the list. SyncContextState comes
    /// last so that it sees the prepared state.
    /// </summary>
    public override void Prepare()
    {
        this.InitializeDataList();
        base.Prepare();
        this.SyncContextState();
    }

    public override void AssignText(string value)
    {
        this.AddStringValue(value);
    }

    protected override void CompleteLoad()
    {
        this.OnUpdate();
        base.CompleteLoad();
    }
}

/// <summary>
/// Writes an INSERT record, or another record type passed by a subclass, from a CadInsertObject. It
/// calls hooks at fixed points so subclasses can add fields without changing the base order.
/// </summary>
internal class InsertEntityConverter : EntityHandlerBase
{
    protected readonly CadInsertObject insertObject;

    public InsertEntityConverter(BitWriter5 writer, CadInsertObject insert, DimensionData data, AcDbObjectType objectType = AcDbObjectType.INSERT)
        : base(writer, insert, objectType, data)
    {
        this.insertObject = insert;
    }

    public CadInsertObject GetInsertObject()
    {
        return this.insertObject;
    }

    /// <summary>
    /// Field order is fixed: insertion point, two hooks, rotation, extrusion, a flag bit, then the
    /// tail hook. Rotation is stored in degrees and written in radians, so 90 becomes about 1.5708.
    /// The bit is true for any non-zero Flags value, so 0 writes false and 4 writes true.
    /// </summary>
    protected override bool HasExtraData()
    {
        this.WritePoint3D(this.insertObject.InsertionPoint);
        this.OnBeforeRead();
        this.OnAfterRead();
        this.WriteDouble(AngleConverter.DegreesToRadians(this.insertObject.RotationAngle));
        this.WritePoint3D(this.insertObject.ExtrusionDirection);
        this.WriteFlag(this.insertObject.Flags != 0);
        this.OnReadTail();
        return true;
    }

    /// <summary>
    /// Writes column count, row count, column spacing and row spacing, in that order. It is
    /// protected so that a subclass hook can place the array block inside the record.
    /// </summary>
    protected void ReadArraySettings()
    {
        this.WriteSmallInt(this.insertObject.ColumnCount);
        this.WriteSmallInt(this.insertObject.RowCount);
        this.WriteDouble(this.insertObject.ColumnSpacing);
        this.WriteDouble(this.insertObject.RowSpacing);
    }

    protected virtual void OnReadExtra(ItemCollection12 items)
    {
    }

    protected virtual void OnBeforeRead()
    {
    }

    protected virtual void OnAfterRead()
    {
    }

    protected virtual void OnReadTail()
    {
    }

    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }
}

/// <summary>
/// Returns a new block representation data object on each call, so callers never share an instance.
/// </summary>
internal sealed class BlockRepresentationFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbBlockRepresentationData();
    }
}

/// <summary>
/// Base for entity handlers that hold a one-byte flags value and a DwgObjectReaderFactory.
/// Subclasses supply the leading and trailing reader records. ReadBody and Process only handle the
/// entity header.
/// </summary>
internal abstract class EntityBaseHandler : CadEntityHandler2
{
    private byte flags;
    private DwgObjectReaderFactory readerFactory;

    protected EntityBaseHandler(CadEntityBase entity, AcDbObjectType objectType, DimensionData data, DwgObjectReaderFactory readerFactory)
        : base(entity, objectType, data)
    {
        this.readerFactory = readerFactory;
    }

    public abstract DwgObjectReader CreateLeadingRecord();

    public abstract DwgObjectReader CreateTrailingRecord();

    protected byte GetFlags()
    {
        return this.flags;
    }

    protected void SetFlags(byte value)
    {
        this.flags = value;
    }

    protected DwgObjectReaderFactory GetDataHolder()
    {
        return this.readerFactory;
    }

    public override void ReadBody()
    {
        this.ReadEntityHeader();
    }

    public override void Process(BitWriter5 writer)
    {
        this.WriteEntityHeader(writer);
    }

    /// <summary>
    /// Sets color, xdata container, object handle, space mode, line type index and references on
    /// target from this handler's entity. These are plain assignments, so reference-type values end
    /// up held by both entities.
    /// </summary>
    protected void CopyPropertiesFrom(CadEntityHandler2 target)
    {
        target.GetEntity().ColorId = this.GetEntity().ColorId;
        target.GetEntity().XdataContainer = this.GetEntity().XdataContainer;
        target.GetEntity().ObjectHandle = this.GetEntity().ObjectHandle;
        target.GetEntity().SpaceMode = this.GetEntity().SpaceMode;
        target.SetLineTypeIndex(this.GetLineTypeIndex());
        target.SetReferences(this.References);
    }
}

/// <summary>
/// Reads and writes a circle: center, radius, thickness and extrusion. Both directions use the same
/// field order, and the record layout depends on that match.
/// </summary>
internal class CircleEntityConverter : CadEntityHandler2
{
    private CadCircle circle;

    public CircleEntityConverter(CadCircle circle, AcDbObjectType objectType, DimensionData data)
        : base(circle, objectType, data)
    {
        this.circle = circle;
    }

    protected CadCircle GetCircle()
    {
        return this.circle;
    }

    /// <summary>
    /// Reading fills circle in place. The center and extrusion are read into the existing point
    /// objects, and radius and thickness are assigned. It always returns true.
    /// </summary>
    public override bool HasExtendedData()
    {
        this.Read3DPointInto(this.circle.CenterPoint);
        this.circle.Radius = this.ReadDoubleField();
        this.circle.Thickness = this.ReadBitThickness();
        this.ReadBitExtrusion(this.circle.ExtrusionDirection);
        return true;
    }

    /// <summary>
    /// Must keep the same order as HasExtendedData, or a record written here would be read back
    /// into the wrong fields.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 writer)
    {
        this.reader.WritePoint3D(this.circle.CenterPoint);
        this.reader.WriteDouble(this.circle.Radius);
        this.reader.WriteThickness(this.circle.Thickness);
        this.reader.WriteExtrusion(this.circle.ExtrusionDirection);
        return true;
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string value)
    {
        this.WriteLabel(value);
    }

    /// <summary>
    /// The cast throws InvalidCastException if the assigned entity is not a CadCircle. This keeps
    /// the circle field in step with the base entity.
    /// </summary>
    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        this.circle = (CadCircle)entity;
    }
}

/// <summary>
/// Adds buffer handling around the base read and process steps, and moves handle state before the
/// tail is read or the fields are written.
/// </summary>
internal sealed class StringEntityHandler : StateHandler4
{
    public override void ReadBody()
    {
        // The buffer is cleared before the base body read, so leftover content does not mix into
        // this record.
        this.ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        // A fresh buffer is started before the base writes and committed only after base.Process
        // returns. If the base throws, the commit is skipped.
        this.StartNewBuffer();
        base.Process(writer);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string value)
    {
        this.WriteString(value);
    }

    protected override void ReadTail()
    {
        // The reader seeks to the owner handle before the base tail read consumes the handles.
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        this.ResetHandleBase();
        base.WriteFields(writer);
    }
}

/// <summary>
/// Plot template for the PostScript command. The three keys return PS values and the format name is
/// fixed. Parsing only changes the visibility of matching settings and never produces a plot
/// object.
/// </summary>
internal sealed class PlotPropertyItem : EntityTemplate
{
    public PlotPropertyItem(double scale, bool flag)
        :base(scale, flag)
    {
    }

    internal override string GetFormatName()
    {
        return "PostScript";
    }

    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.PS;
    }

    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.PS;
    }

    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.PS;
    }

    /// <summary>
    /// A null properties throws. Anything that is not PltPlotSettings, or whose eqah() is not -1,
    /// leaves plotObject null and unchanged. Otherwise the scale is truncated to an int, with NaN
    /// treated as 0. The settings are visible only when that int is 0, so 0.7 gives visible, 1.2
    /// gives hidden and -0.5 gives visible.
    /// </summary>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new System.ArgumentNullException("properties");
        }

        plotObject = null;
        if (!(properties is PltPlotSettings settings))
        {
            return;
        }
        if (settings.eqah() != -1)
        {
            return;
        }

        int scale = 0;
        if (!double.IsNaN(this.GetScale()))
        {
            scale = (int)this.GetScale();
        }
        settings.SetIsVisible(scale == 0);
    }

    /// <summary>
    /// Used to clone the template with new arguments. The result keeps the same type and keys.
    /// </summary>
    protected override EntityTemplate CreateInstance(double scale, bool flag)
    {
        return new PlotPropertyItem(scale, flag);
    }
}

internal sealed class DefaultSizeProvider2 : RegisteredEntity
{
    internal override double GetDefaultSize()
    {
        return 55.0;
    }

    internal override string GetLabel()
    {
        return "PostScript";
    }
}

/// <summary>
/// Handles the Fsupload message. Parsing only validates its argument and always sets plotObject to
/// null.
/// </summary>
internal sealed class FsUploadOperation : EnumNameProvider
{
    internal override MessageType GetEnumValue()
    {
        return MessageType.Fsupload;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties is null)
        {
            throw new ArgumentNullException("properties");
        }

        plotObject = null;
    }
}

internal sealed partial class TypedCodeGroup : Transformer
{
    /// <summary>
    /// Returns a new array on each call, so callers may change it without affecting other callers.
    /// </summary>
    internal override int[] GetCodes()
    {
        return new int[2] { 70, 30 };
    }

    internal override int GetLevel()
    {
        return 3;
    }

    /// <summary>
    /// Only succeeds when source is a TypedCodeGroup. It copies the source's weight and count into
    /// a new instance.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result)
    {
        result = null;
        if (!(source is TypedCodeGroup group))
        {
            return false;
        }

        result = new TypedCodeGroup(group.GetWeight(), group.GetCount());
        return true;
    }

    /// <summary>
    /// Only succeeds for level 3, which is the value GetLevel returns. Any other level leaves
    /// result null and returns false.
    /// </summary>
    protected override bool TryCreate(int level, double weight, int count, out Transformer result)
    {
        result = null;
        if (level != GetLevel())
        {
            return false;
        }

        result = new TypedCodeGroup(weight, count);
        return true;
    }
}

internal sealed class U3dExporter : RasterizerBase<U3dOptions>
{
    /// <summary>
    /// U3D output is always measured in meters, whatever options are passed.
    /// </summary>
    public override UnitType GetUnitType(ImageOptionsBase options)
    {
        return UnitType.Meter;
    }

    /// <summary>
    /// The page is written into stream by visiting it with a U3dImageWriter. The method returns
    /// false in every case.
    /// </summary>
    protected override bool TryRasterizePage(Image image, ImageOptionsBase options, Stream stream, ToleranceValue page)
    {
        U3dImageWriter writer = new U3dImageWriter(stream, options, image);
        writer.Accept(page);
        return false;
    }
}

/// <summary>
/// IFC export reports unitless output. When the image is already an IfcImage it is written as is;
/// otherwise an IFC image is first built from the page.
/// </summary>
internal sealed class IfcExporter : RasterizerBase<IfcOptions>
{
    public override UnitType GetUnitType(ImageOptionsBase options)
    {
        return UnitType.Unitless;
    }

    /// <summary>
    /// Building from the page uses a fixed scale of 1, no mesh-to-line conversion and a null
    /// origin. The cast to IfcOptions throws InvalidCastException for any other options type.
    /// </summary>
    protected override bool TryRasterizePage(Image ifcImg, ImageOptionsBase options, Stream stream, ToleranceValue page)
    {
        IfcImage ifcImage;
        if (!(ifcImg is IfcImage ifcImage1))
        {
            ShapeExporter exporter = new ShapeExporter(false);
            EntryBundle[] entries = exporter.ProcessAndCollect(page);
            HatchMeshBuilder builder = new HatchMeshBuilder(1.0f, false);
            ICadDocument[] cadEntityBaseArray = builder.BuildFillEntities(entries, null);
            ImageFactory factory = new ImageFactory();

            IfcVersion version = ((IfcOptions)options).Version;
            ifcImage = factory.CreateImage(version, cadEntityBaseArray);
        }
        else
        {
            ifcImage = ifcImage1;
        }

        return this.WriteIfc(stream, ifcImage);
    }

    private bool WriteIfc(Stream stream, Image image)
    {
        IfcExportWriter writer = null;
        writer = new IfcExportWriter(stream, image);
        writer.WriteImage();
        return false;
    }
}

/// <summary>
/// Merges integer contours that share an element id, using union-find over group ids. groups holds
/// the live contours, elementGroups lists every group that contains each element, and parents sends
/// replaced group ids to their merged result. AddGroup must be called for every contour before
/// MergeGroups.
/// </summary>
internal sealed class ContourGraph
{
    private Dictionary<int, IndexedSet> groups;
    private Dictionary<int, Dictionary<int, IndexedSet>> elementGroups;
    private Dictionary<int, int> parents;

    internal ContourGraph()
    {
        this.groups = new Dictionary<int, IndexedSet>();
        this.elementGroups = new Dictionary<int, Dictionary<int, IndexedSet>>();
        this.parents = new Dictionary<int, int>();
        // Everything in this graph is keyed by IndexedSet.GetId, so the sets created after this
        // call are the ones whose ids appear in all three maps.
        IndexedSet.ResetCounter();
    }

    internal Dictionary<int, IndexedSet>.ValueCollection GetEntries()
    {
        return this.groups.Values;
    }

    /// <summary>
    /// A null array is ignored, and a group whose id is already present is not added twice. Each
    /// new group starts as its own root, and each of its elements is linked to it.
    /// </summary>
    internal void AddGroup(int[] indices)
    {
        if (indices == null)
        {
            return;
        }

        IndexedSet group = new IndexedSet(indices);
        if (!this.groups.ContainsKey(group.GetId()))
        {
            this.groups.Add(group.GetId(), group);
        }
        this.parents[group.GetId()] = group.GetId();
        foreach (int globalElementId in indices)
        {
            if (!this.elementGroups.ContainsKey(globalElementId))
            {
                this.elementGroups.Add(globalElementId, new Dictionary<int, IndexedSet>());
            }

            if (!this.elementGroups[globalElementId].ContainsKey(group.GetId()))
            {
                this.elementGroups[globalElementId].Add(group.GetId(), group);
            }
        }
    }

    /// <summary>
    /// For each element, all groups containing it are spliced into one. A new merged group is
    /// recorded, and that element's candidate list is cleared. When the result is already in
    /// groups, the list is left as is.
    /// </summary>
    internal void MergeGroups()
    {
        foreach (KeyValuePair<int, Dictionary<int, IndexedSet>> globalElementEntry in this.elementGroups)
        {
            IndexedSet merged = this.MergeElementGroups(globalElementEntry.Key, globalElementEntry.Value);
            if (merged == null)
            {
                continue;
            }

            if (!this.groups.ContainsKey(merged.GetId()))
            {
                this.groups.Add(merged.GetId(), merged);
                globalElementEntry.Value.Clear();
            }
        }
    }

    /// <summary>
    /// Follows parents until it reaches an id that is its own parent, and returns that root. It
    /// returns -1 if the chain reaches an id with no entry, including the case where the start id
    /// has none. If the walk took more than one step, every visited id is pointed straight at the
    /// root to shorten later lookups.
    /// </summary>
    private int FindRoot(int id)
    {
        int current = id;
        Dictionary<int, int> path = new Dictionary<int, int>();
        while (true)
        {
            if (!this.parents.TryGetValue(current, out var value))
            {
                break;
            }

            if (value == current)
            {
                if (path.Count > 1)
                {
                    foreach (KeyValuePair<int, int> item in path)
                    {
                        if (item.Value != value)
                        {
                            this.parents[item.Key] = value;
                        }
                    }
                }

                return value;
            }

            path.Add(current, value);
            current = value;
        }

        return -1;
    }

    /// <summary>
    /// Each candidate is replaced by the live group of its root, or kept as is when the root is not
    /// in groups. The first one becomes the running result. Later ones with a different id are
    /// spliced into it; on success both old ids are removed and re-parented to the merged set. A
    /// failed splice keeps the running result unchanged.
    /// </summary>
    private IndexedSet MergeElementGroups(int elementId, Dictionary<int, IndexedSet> candidates)
    {
        IndexedSet value = null;
        foreach (KeyValuePair<int, IndexedSet> item in candidates)
        {
            int num = this.FindRoot(item.Value.GetId());
            if (!this.groups.TryGetValue(num, out var value2))
            {
                value2 = item.Value;
            }

            if (value == null)
            {
                value = value2;
            }
            else
            {
                if (value.GetId() == value2.GetId())
                {
                    continue;
                }

                int[] array = this.SpliceContours(value.GetIndices(), value2.GetIndices(), elementId);
                if (array != null)
                {
                    IndexedSet merged = new IndexedSet(array);
                    this.groups.Remove(value.GetId());
                    this.groups.Remove(value2.GetId());
                    this.parents[value.GetId()] = merged.GetId();
                    this.parents[value2.GetId()] = merged.GetId();
                    this.parents[merged.GetId()] = merged.GetId();
                    value = merged;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Joins two contours at elementId. Both arrays must contain it, or the result is null.
    /// Example: first [1,2,3], second [4,3,5], element 3 gives num 2 and num2 1, and the result is
    /// [1,2,3,5,4,3]. That is first up to the shared element, second from after it and back around
    /// to it, then the rest of first. The shared element therefore appears twice.
    /// </summary>
    private int[] SpliceContours(int[] first, int[] second, int elementId)
    {
        if (first == null || second == null)
        {
            return null;
        }

        int num = Array.FindIndex(first, (int i) => i == elementId);
        int num2 = Array.FindIndex(second, (int i) => i == elementId);
        if (num == -1 || num2 == -1)
        {
            return null;
        }

        int[] array = new int[first.Length + second.Length];
        Array.Copy(first, 0, array, 0, num + 1);
        Array.Copy(second, num2 + 1, array, num + 1, second.Length - (num2 + 1));
        Array.Copy(second, 0, array, num + second.Length - num2, num2 + 1);
        Array.Copy(first, num + 1, array, num + second.Length + 1, first.Length - (num + 1));
        return array;
    }
}

/// <summary>
/// Renders pages as SVG-style vector output. Canvases that pass the visibility test are attached to
/// the root and drawn. The page and its first child are opened on the loader before any content is
/// drawn and closed afterwards.
/// </summary>
internal sealed class VectorRasterizer : ImageRendererBase
{
    protected override FillMode CreateRasterizationContext()
    {
        return FillMode.Svg;
    }

    /// <summary>
    /// The page is prepared lazily, on the first enabled canvas, so a page with no enabled canvases
    /// emits nothing and returns false. A canvas for which the bounded draw call returns true is
    /// skipped. Returns true once any canvas has been drawn.
    /// </summary>
    protected override bool RenderPage(GeometryLoader2 loader, ToleranceValue page, Vector3D2 min, Vector3D2 max, IRasterizer rasterizer, int pageIndex, ImageOptionsBase options, VisitableNode2 root, Transform2 transform)
    {
        ShapeGroup shapeGroup = new ShapeGroup();
        bool rendered = false;
        bool initialized = false;
        VisitableNode2 pageNode = null;
        Transform2 pageTransform = null;
        bool wrapItems = false;
        RasterCheck.SetEnabled(wrapItems);
        foreach (NodeBase5 item in rasterizer.EnumerateCanvases(pageIndex))
        {
            if (item == null || !item.IsEnabled())
            {
                continue;
            }

            if (!initialized)
            {
                initialized = true;
                pageNode = this.PreparePage(loader, page, rasterizer, options, root, transform, ref min, ref max, out pageTransform, out wrapItems);
            }

            // This bounded call with draw true decides whether the canvas is left out. A true
            // result skips it before it is re-parented.
            if (item.__n6ce65e971ffa2bec8b20bacf(min, max, pageTransform, 0.0, null, draw: true, RenderMode5.None, double.MaxValue, options.ShouldExportLayers()))
            {
                continue;
            }

            item.SetParent(root);
            NodeBase5 wrapped;
            if (wrapItems)
            {
                // Items that are not a ContainerElement get a new VisitableNode2 container, so
                // every wrapped item is drawn as a container.
                if (!(item is ContainerElement))
                {
                    VisitableNode2 container = new VisitableNode2();
                    container.AddChild(item);
                    wrapped = container;
                }
                else
                {
                    wrapped = item;
                }

                // Drawing uses unbounded min and max with the same 1300000.0 limit that
                // PreparePage compares against. Wrapped items use Extended mode and plain items
                // use Normal mode.
                Vector3D2 lowerBound = new Vector3D2(double.MinValue, double.MinValue);
                Vector3D2 upperBound = new Vector3D2(double.MaxValue, double.MaxValue);
                wrapped.__n6ce65e971ffa2bec8b20bacf(lowerBound, upperBound, pageTransform, 0.0, null, draw: false, RenderMode5.Extended, 1300000.0, options.ShouldExportLayers());
                // When isNonU3dImage is set, items are collected and converted together after the
                // loop. Otherwise each item is visited at once.
                if (isNonU3dImage)
                {
                    shapeGroup.AddChild(wrapped);
                }
                else
                {
                    loader.VisitWithFlags(wrapped, ParentNode.Element);
                }
            }
            else
            {
                Vector3D2 lowerBound = new Vector3D2(double.MinValue, double.MinValue);
                Vector3D2 upperBound = new Vector3D2(double.MaxValue, double.MaxValue);
                item.__n6ce65e971ffa2bec8b20bacf(lowerBound, upperBound, pageTransform, 0.0, null, draw: false, RenderMode5.Normal, 1300000.0, options.ShouldExportLayers());
                if (isNonU3dImage)
                {
                    shapeGroup.AddChild(item);
                }
                else
                {
                    loader.VisitWithFlags(item, ParentNode.Element);
                }
            }

            rendered = true;
        }

        // The closing visits happen only if PreparePage ran. They close pageNode before page,
        // mirroring the order in which they were opened.
        if (initialized)
        {
            if (isNonU3dImage && shapeGroup != null)
            {
                NodeBase5 converted = ConvertPage(shapeGroup, page.GetScale(), page.GetOffset(), false);
                loader.VisitWithFlags(converted, ParentNode.Element);
            }

            if (!string.IsNullOrEmpty(options.UserWatermarkText))
            {
                NodeBase5 watermark = rasterizer.CreateText(page, pageNode, ZenviNor.Color.Black, options.UserWatermarkColor, options.UserWatermarkText);
                if (watermark != null)
                {
                    loader.VisitWithFlags(watermark, ParentNode.Element);
                }
            }

            loader.VisitWithFlags(pageNode, ParentNode.Close);
            NodeBase5 canvas = rasterizer.CreateCanvas(options);
            if (canvas != null)
            {
                loader.VisitWithFlags(canvas, ParentNode.Element);
            }

            loader.VisitWithFlags(page, ParentNode.Close);
        }

        return rendered;
    }

    /// <summary>
    /// Takes the page's first child as the page node and clears the page's children. It opens the
    /// page, emits an optional background, attaches root and computes the page transform. If either
    /// of transform's ayoy() or ayoz() exceeds 1300000.0 in absolute value, items are wrapped and
    /// no current transform is set; otherwise transform is applied. The node is opened last.
    /// </summary>
    private VisitableNode2 PreparePage(GeometryLoader2 loader, ToleranceValue page, IRasterizer rasterizer, ImageOptionsBase options, VisitableNode2 root, Transform2 transform, ref Vector3D2 min, ref Vector3D2 max, out Transform2 pageTransform, out bool wrapItems)
    {
        // The first child is read before ClearChildren, which would otherwise remove it. The cast
        // throws if that child is not a VisitableNode2.
        VisitableNode2 pageNode = (VisitableNode2)(object)page[0];
        page.ClearChildren();
        loader.VisitWithFlags(page, ParentNode.Open);
        NodeBase5 background = SolidRectangleFactory.CreateColoredRectangle(options.VectorRasterizationOptions.BackgroundColor, this.CreateRasterizationContext(), page.GetScale(), page.GetOffset(), options.VectorRasterizationOptions.EmbedBackground);
        if (background != null)
        {
            loader.VisitWithFlags(background, ParentNode.Element);
        }

        pageNode.AddChild(root);
        pageTransform = root.ComputeAccumulatedTransform(ref min, ref max);
        if (Math.Abs(transform.ayoy()) > 1300000.0 || Math.Abs(transform.ayoz()) > 1300000.0)
        {
            wrapItems = true;
            pageNode.SetCurrent(null);
        }
        else
        {
            wrapItems = false;
            pageNode.SetCurrent(transform);
        }

        rasterizer.DrawBackground(pageNode, options);
        loader.VisitWithFlags(pageNode, ParentNode.Open);
        return pageNode;
    }

    /// <summary>
    /// When isNonU3dImage is set, the whole page is converted before it is visited; otherwise the
    /// page node is visited directly.
    /// </summary>
    protected override void RenderLayout(GeometryLoader2 loader, ToleranceValue page, ImageOptionsBase options, ref BitmapTexture texture)
    {
        NodeBase5 item = page;
        if (isNonU3dImage)
        {
            item = ConvertPage(page, page.GetScale(), page.GetOffset(), true);
        }

        loader.Visit(item);
    }

    /// <summary>
    /// Any non-empty bounds throw, so only empty source bounds are accepted.
    /// </summary>
    protected override void ValidateSourceBounds(Rectangle bounds, VectorRasterizationOptions rasterizationOptions)
    {
        if (!bounds.IsEmpty)
        {
            throw new ArgumentOutOfRangeException("source", "Source bounds different from Image size bounds are not supported for svg");
        }
    }
}
