/*
 * Collects assorted internal helpers for reading and writing CAD drawing data and related
 * rendering state. Several writers emit a CAD object's values in a fixed order through a shared
 * file or bit writer: a view table record, a block grip, a line and multiline style elements.
 * Factories hand out new CAD objects, and small holder classes keep values that callers set and
 * read back. PathResolver falls back to a resolution of 96 when the one given is near zero, and
 * resolves file paths either by trying platform-suffixed candidates or by matching names in the
 * directory without regard to case. ViewportNode carries drawing state that a child node copies
 * from its parent, and each constructor call takes the next id from a static counter.
 */
using System;
internal sealed class ViewTableWriter2 : CadOwnedObjectWriter
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923315409);
    }
    /// <summary>
    /// Casts a to the view table type, so any other owned object type makes the cast throw
    /// InvalidCastException. The owned-object header (name, a fixed type string and flag) is
    /// written first, then every view value is handed to b in this order. Two-code calls carry a 2D
    /// point (X and Y codes) and three-code calls a 3D point or vector, e.g. ViewDirection uses
    /// 11/21/31.
    /// </summary>
    protected override void WriteObject(ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase a, CadFileWriter b)
    {
        ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject c = (ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject)(object)a;
        WriteOwnedHeader(a, c.Name, ResourceStrings2.GetString(-923315404), c.Flag, b);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, c.ViewHeight, false);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, c.CenterPoint);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, c.ViewWidth, false);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, c.ViewDirection);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, c.TargetPoint);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, c.LensLength, false);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, c.FrontClipping, false);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, c.BackClipping, false);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, c.TwistAngle, false);
        // The sun, UCS, elevation and handle values go through the optional variant, while view
        // mode, render mode, UCS association and camera plottability go through WriteAttribute.
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad361, c.SunHardOwnership);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, c.ViewMode);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad281, c.RenderMode);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, c.AssociatedUcs);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad110, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad120, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad130, c.UcsOrigin);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad111, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad121, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad131, c.UcsXaxis);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad112, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad122, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad132, c.UcsYaxis);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad079, c.UcsType);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad146, c.Elevation);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad345, c.UcsHandle);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad346, c.UcsBaseHandle);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad073, c.CameraPlottable);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad332, c.BackgroundHandle);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad334, c.LiveSectionHandle);
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad348, c.VisualStyleHandle);
    }
}
/// <summary>
/// Plain holder of two ints that are stored and returned unchanged; both start at 0.
/// </summary>
internal sealed class DimensionPair3
{
    private int primaryValue;
    private int secondaryValue;
    public int GetPrimaryValue()
    {
        return primaryValue;
    }
    public void SetPrimaryValue(int value)
    {
        primaryValue = value;
    }
    public int GetSecondaryValue()
    {
        return secondaryValue;
    }
    public void SetSecondaryValue(int value)
    {
        secondaryValue = value;
    }
}
internal static class PathResolver
{
    /// <summary>
    /// Platform flags are computed once, when the type is first initialized, and are not updated
    /// afterwards.
    /// </summary>
    public static readonly bool IsPrimaryPlatform = PlatformDetector.GetPlatformKind() == PlatformKind2.Windows;
    public static readonly bool IsSecondaryPlatform = PlatformDetector.GetPlatformKind() == PlatformKind2.Unix;
    /// <summary>
    /// Static initializers run in textual order, so IsPrimaryPlatform is already set here; if this
    /// line were moved above it, the flag would read the default false and this would be true on
    /// every platform.
    /// </summary>
    public static readonly bool IsNotPrimaryPlatform = !IsPrimaryPlatform;
    /// <summary>
    /// Type.GetType with a single name returns null instead of throwing when the type cannot be
    /// found, so this is simply false when the named type is absent.
    /// </summary>
    public static readonly bool HasSystemType = System.Type.GetType(ResourceStrings2.GetString(-923336159)) != null;
    /// <summary>
    /// Any reported DPI below 0.01, including 0 and negative values, is replaced by 96; for example
    /// 0 gives 96 and 300 stays 300. The float is widened to double for the comparison.
    /// </summary>
    public static float GetHorizontalResolution(Canvas2 imageOptions)
    {
        float dpiX = imageOptions.GetDpiX();
        if (dpiX < 0.01)
        {
            dpiX = 96f;
        }
        return dpiX;
    }
    public static float GetVerticalResolution(Canvas2 imageOptions)
    {
        float dpiY = imageOptions.GetDpiY();
        if (dpiY < 0.01)
        {
            dpiY = 96f;
        }
        return dpiY;
    }
    /// <summary>
    /// Builds the ordered list of paths to try, most specific first, ending with sourcePath itself.
    /// On other platforms the suffix stays empty, so the loop adds nothing and the only candidate
    /// is sourcePath. On the secondary platform each pass inserts the suffix before the original
    /// extension and then drops the suffix's last dotted segment. For example, "dir/f.ttf" with a
    /// suffix ".x" yields "dir/f.x.ttf". GetFileNameWithoutExtension(".x") is empty, which ends the
    /// loop, so "dir/f.ttf" is added last.
    /// </summary>
    private static string[] GetCandidatePaths(string sourcePath)
    {
        string suffix = string.Empty;
        if (IsSecondaryPlatform)
        {
            suffix += ResourceStrings2.GetString(-923522978);
        }
        System.Collections.Generic.List<string> candidates = new System.Collections.Generic.List<string>();
        string extension = System.IO.Path.GetExtension(sourcePath);
        for (; suffix.Length > 0; suffix = System.IO.Path.GetFileNameWithoutExtension(suffix))
        {
            candidates.Add(System.IO.Path.ChangeExtension(sourcePath, suffix + extension));
        }
        candidates.Add(sourcePath);
        return candidates.ToArray();
    }
    /// <summary>
    /// Backslashes are turned into forward slashes on the secondary platform before any check, so
    /// the returned value is this normalized path even when no candidate exists. Candidates are
    /// checked in the order GetCandidatePaths builds them, and the first one found on disk is
    /// returned.
    /// </summary>
    public static string ResolveExistingPath(string path)
    {
        if (IsSecondaryPlatform)
        {
            path = path.Replace('\\', '/');
        }
        foreach (string candidate in GetCandidatePaths(path))
        {
            if (System.IO.File.Exists(candidate))
            {
                return candidate;
            }
        }
        return path;
    }
    /// <summary>
    /// Returns a differently cased existing file when one is found; otherwise it returns sourcePath
    /// as given.
    /// </summary>
    public static string ResolveCaseInsensitivePath(string sourcePath)
    {
        string validPath;
        if (TryResolveCaseInsensitivePath(sourcePath, out validPath))
        {
            return validPath;
        }
        return sourcePath;
    }
    /// <summary>
    /// The directory is searched only when sourcePath is non-empty and does not already exist as
    /// spelled. Directory.GetFiles returns full paths built on the same directory string, so the
    /// whole path is compared with OrdinalIgnoreCase, and only the file name part can differ in
    /// case. A null or missing directory makes Directory.Exists false, and then validPath falls
    /// back to sourcePath. If several files differ only in case, the first one in enumeration order
    /// wins.
    /// </summary>
    private static bool TryResolveCaseInsensitivePath(string sourcePath, out string validPath)
    {
        if (!string.IsNullOrEmpty(sourcePath) && !System.IO.File.Exists(sourcePath))
        {
            string directory = System.IO.Path.GetDirectoryName(sourcePath);
            if (System.IO.Directory.Exists(directory))
            {
                foreach (string file in System.IO.Directory.GetFiles(directory))
                {
                    if (string.Equals(file, sourcePath, System.StringComparison.OrdinalIgnoreCase))
                    {
                        validPath = file;
                        return true;
                    }
                }
            }
        }
        validPath = sourcePath;
        return false;
    }
}
internal abstract class BlockGripWriter : CadWriterBase
{
    /// <summary>
    /// The base data is written first, then a subclass marker under code 100, then the grip values.
    /// The raw code/value pairs are copied from the second xdata entry (index 1), so Xdatas must
    /// hold at least two entries or the indexing fails.
    /// </summary>
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject obj, CadFileWriter dxfStreamWriter)
    {
        base.WriteSubclassData(obj, dxfStreamWriter);
        ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockGrip aux = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockGrip)(object)obj;
        dxfStreamWriter.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313664));
        dxfStreamWriter.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, aux.gjyc);
        dxfStreamWriter.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, aux.gjyd);
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in aux.XdataContainer.Xdatas[1].DataList)
        {
            dxfStreamWriter.WriteCodeValue(codeValue);
        }
        dxfStreamWriter.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, aux.gjye);
        dxfStreamWriter.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, aux.gjyf);
    }
}
/// <summary>
/// Holds drawing state for one node, linked to a parent and a sibling; the copying constructors
/// build a child from a parent.
/// </summary>
internal sealed class ViewportNode
{
    /// <summary>
    /// Shared by all instances; ids start at 1 for the first node created and go up by one per
    /// constructor call.
    /// </summary>
    private static int instanceCount;
    private HintMode lengthUnit;
    private readonly int id;
    private ViewportNode parent;
    private ViewportNode sibling;
    private StoreHandle matrix;
    private AlignmentKind alignment;
    private Brush7 mode;
    private float scale;
    private IntPoint shadeMode;
    private Image2 renderQuality;
    private AffineMatrix3 extents;
    private AffineMatrix3 limits;
    private Offset2D center;
    private Offset2D dimensions;
    private int priority;
    private ColorMatrix3 layer;
    private Clip visibility = Clip.Bilinear;
    private UnitKind displayMode = UnitKind.Display;
    public ViewportNode()
    {
        int newId = instanceCount + 1;
        instanceCount = newId;
        id = newId;
        SetMatrix(new StoreHandle());
        SetAlignment(AlignmentKind.SourceOver);
        SetMode(Brush7.Default);
        SetVisibility(Clip.Bilinear);
        SetScale(1f);
        SetDisplayMode(UnitKind.Display);
        SetLengthUnit(HintMode.Default);
        SetShadeMode(IntPoint.cemb);
        SetRenderQuality(Image2.None);
        SetExtents(new AffineMatrix3());
        SetLimits(new AffineMatrix3());
        SetCenter(default(Offset2D));
        SetDimensions(new Offset2D(1f, 1f));
        SetPriority(4);
        SetLayer(ColorMatrix3.SystemDefault);
    }
    /// <summary>
    /// Copies the parent's state into a new node, records the parent and leaves the sibling null.
    /// The matrix is taken through Clone, and the extents and limits through the AffineMatrix3 copy
    /// constructor. When clearSecondFontFlag is set, the display mode falls back to Display and the
    /// extents start empty. The limits then start from the parent's extents, and cdmy is applied
    /// with the parent's limits. Center is reset to zero and dimensions to (1, 1) in both cases.
    /// </summary>
    public ViewportNode(ViewportNode textStyle, bool clearSecondFontFlag)
    {
        int newId = instanceCount + 1;
        instanceCount = newId;
        id = newId;
        SetParent(textStyle);
        SetMatrix(textStyle.GetMatrix().Clone());
        SetAlignment(textStyle.GetAlignment());
        SetMode(textStyle.GetMode());
        SetVisibility(textStyle.GetVisibility());
        SetScale(textStyle.GetScale());
        UnitKind unit = clearSecondFontFlag ? UnitKind.Display : textStyle.GetDisplayMode();
        SetDisplayMode(unit);
        SetLengthUnit(textStyle.GetLengthUnit());
        SetShadeMode(textStyle.GetShadeMode());
        SetRenderQuality(textStyle.GetRenderQuality());
        if (clearSecondFontFlag)
        {
            SetExtents(new AffineMatrix3());
            SetLimits(new AffineMatrix3(textStyle.GetExtents()));
            GetLimits().cdmy(textStyle.GetLimits());
        }
        else
        {
            SetExtents(new AffineMatrix3(textStyle.GetExtents()));
            SetLimits(new AffineMatrix3(textStyle.GetLimits()));
        }
        SetCenter(default(Offset2D));
        SetDimensions(new Offset2D(1f, 1f));
        SetPriority(textStyle.GetPriority());
        SetLayer(textStyle.GetLayer());
    }
    /// <summary>
    /// Same copy as the two-argument child constructor, except that inclinationX and inclinationY
    /// become the center and scale1 and scale2 become the dimensions, instead of zero and (1, 1).
    /// </summary>
    public ViewportNode(ViewportNode textStyle, float inclinationX, float inclinationY, float scale1, float scale2, bool clearSecondFontFlag)
    {
        int newId = instanceCount + 1;
        instanceCount = newId;
        id = newId;
        SetParent(textStyle);
        SetMatrix(textStyle.GetMatrix().Clone());
        SetAlignment(textStyle.GetAlignment());
        SetMode(textStyle.GetMode());
        SetVisibility(textStyle.GetVisibility());
        SetScale(textStyle.GetScale());
        UnitKind unit = clearSecondFontFlag ? UnitKind.Display : textStyle.GetDisplayMode();
        SetDisplayMode(unit);
        SetLengthUnit(textStyle.GetLengthUnit());
        SetShadeMode(textStyle.GetShadeMode());
        SetRenderQuality(textStyle.GetRenderQuality());
        if (clearSecondFontFlag)
        {
            SetExtents(new AffineMatrix3());
            SetLimits(new AffineMatrix3(textStyle.GetExtents()));
            GetLimits().cdmy(textStyle.GetLimits());
        }
        else
        {
            SetExtents(new AffineMatrix3(textStyle.GetExtents()));
            SetLimits(new AffineMatrix3(textStyle.GetLimits()));
        }
        SetCenter(new Offset2D(inclinationX, inclinationY));
        SetDimensions(new Offset2D(scale1, scale2));
        SetPriority(textStyle.GetPriority());
        SetLayer(textStyle.GetLayer());
    }
    public int GetId()
    {
        return id;
    }
    public ViewportNode GetParent()
    {
        return parent;
    }
    public void SetParent(ViewportNode value)
    {
        parent = value;
    }
    public ViewportNode GetSibling()
    {
        return sibling;
    }
    public void SetSibling(ViewportNode value)
    {
        sibling = value;
    }
    public StoreHandle GetMatrix()
    {
        return matrix;
    }
    public void SetMatrix(StoreHandle value)
    {
        matrix = value;
    }
    public AlignmentKind GetAlignment()
    {
        return alignment;
    }
    public void SetAlignment(AlignmentKind value)
    {
        alignment = value;
    }
    public Brush7 GetMode()
    {
        return mode;
    }
    public void SetMode(Brush7 value)
    {
        mode = value;
    }
    public Clip GetVisibility()
    {
        return visibility;
    }
    /// <summary>
    /// Default and Low are stored as Bilinear and High as HighQualityBicubic; any other value is
    /// kept. Because the field starts as Bilinear and is set only here, GetVisibility never returns
    /// Default, Low or High.
    /// </summary>
    public void SetVisibility(Clip value)
    {
        if (value == Clip.Default || value == Clip.Low)
        {
            visibility = Clip.Bilinear;
            return;
        }
        if (value == Clip.High)
        {
            visibility = Clip.HighQualityBicubic;
            return;
        }
        visibility = value;
    }
    public float GetScale()
    {
        return scale;
    }
    public void SetScale(float value)
    {
        scale = value;
    }
    public UnitKind GetDisplayMode()
    {
        return displayMode;
    }
    /// <summary>
    /// Raw values outside 0 to 6 throw InvalidEnumArgumentException, whose message is formatted
    /// with the number (e.g. 7). World is rejected with ArgumentException even though it is in
    /// range. Both checks run before the assignment, so a rejected value leaves the field
    /// unchanged.
    /// </summary>
    public void SetDisplayMode(UnitKind value)
    {
        if ((int)value < 0 || (int)value > 6)
        {
            throw new System.ComponentModel.InvalidEnumArgumentException(string.Format(ResourceStrings2.GetString(-923576381), (int)value));
        }
        if (value == UnitKind.World)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923576428));
        }
        displayMode = value;
    }
    public HintMode GetLengthUnit()
    {
        return lengthUnit;
    }
    /// <summary>
    /// Only raw values 0 to 4 inclusive are accepted; for example -1 or 5 throws ArgumentException
    /// and the field keeps its previous value.
    /// </summary>
    public void SetLengthUnit(HintMode value)
    {
        if ((int)value >= 0 && (int)value <= 4)
        {
            lengthUnit = value;
            return;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923578190));
    }
    public IntPoint GetShadeMode()
    {
        return shadeMode;
    }
    public void SetShadeMode(IntPoint value)
    {
        shadeMode = value;
    }
    public Image2 GetRenderQuality()
    {
        return renderQuality;
    }
    public void SetRenderQuality(Image2 value)
    {
        renderQuality = value;
    }
    public AffineMatrix3 GetExtents()
    {
        return extents;
    }
    public void SetExtents(AffineMatrix3 value)
    {
        extents = value;
    }
    public AffineMatrix3 GetLimits()
    {
        return limits;
    }
    public void SetLimits(AffineMatrix3 value)
    {
        limits = value;
    }
    public Offset2D GetCenter()
    {
        return center;
    }
    public void SetCenter(Offset2D value)
    {
        center = value;
    }
    public Offset2D GetDimensions()
    {
        return dimensions;
    }
    public void SetDimensions(Offset2D value)
    {
        dimensions = value;
    }
    public int GetPriority()
    {
        return priority;
    }
    public void SetPriority(int value)
    {
        priority = value;
    }
    public ColorMatrix3 GetLayer()
    {
        return layer;
    }
    public void SetLayer(ColorMatrix3 value)
    {
        layer = value;
    }
}
/// <summary>
/// A value identified only by its name: equality and ordering both compare the name with ordinal
/// rules.
/// </summary>
internal abstract class NamedReference : TypedValue
{
    private readonly string name;
    internal abstract void Accept(DocumentReader3 reader);
    protected NamedReference()
    {
        name = string.Empty;
    }
    protected NamedReference(string name)
    {
        this.name = name;
    }
    internal TextValueKey CreateReference()
    {
        return new TextValueKey(GetName());
    }
    /// <summary>
    /// Null gives false, the same instance gives true, and a value that is not a NamedReference
    /// gives false. Otherwise the names are compared with ==, so equal names also give equal hash
    /// codes through GetHashCode.
    /// </summary>
    public override bool Equals(TypedValue obj)
    {
        if ((object)obj == null)
        {
            return false;
        }
        if ((object)this == (object)obj)
        {
            return true;
        }
        NamedReference other = obj as NamedReference;
        if (other == null)
        {
            return false;
        }
        return GetName() == other.GetName();
    }
    /// <summary>
    /// Anything that is not a NamedReference, null included, throws instead of being ordered. For
    /// example, "B" sorts before "a" because the comparison is ordinal.
    /// </summary>
    public override int CompareTo(TypedValue obj)
    {
        if (!(obj is NamedReference))
        {
            throw new System.Exception(ResourceStrings2.GetString(-923442345));
        }
        return string.Compare(GetName(), ((NamedReference)obj).GetName(), System.StringComparison.Ordinal);
    }
    public override int GetHashCode()
    {
        return name.GetHashCode();
    }
    internal string GetName()
    {
        return name;
    }
    internal override string __nd9db8805a2dcea854efec32a()
    {
        return GetName();
    }
    /// <summary>
    /// Returns the same instance, so a copy and the original are one shared object.
    /// </summary>
    internal override TypedValue Copy()
    {
        return this;
    }
    protected override string FormatText()
    {
        return GetName();
    }
}
/// <summary>
/// Each call returns a new, separate parameter object.
/// </summary>
internal sealed class BlockPointParameterFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockPointParameter();
    }
}
/// <summary>
/// Each call returns a new, separate cell style map.
/// </summary>
internal sealed class CellStyleMapFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadCellStyleMap();
    }
}
/// <summary>
/// The constructor installs an empty list, so GetEntries returns a list until SetEntries replaces
/// it; the sequence number starts at 0.
/// </summary>
internal sealed class ItemGroup3
{
    private int sequenceNumber;
    private System.Collections.Generic.List<EntityPointPair> entries;
    public ItemGroup3()
    {
        SetEntries(new System.Collections.Generic.List<EntityPointPair>());
    }
    internal int GetSequenceNumber()
    {
        return sequenceNumber;
    }
    internal void SetSequenceNumber(int value)
    {
        sequenceNumber = value;
    }
    internal System.Collections.Generic.List<EntityPointPair> GetEntries()
    {
        return entries;
    }
    internal void SetEntries(System.Collections.Generic.List<EntityPointPair> value)
    {
        entries = value;
    }
}
internal sealed class LineEntity : LineEntity2, IFlushable2
{
    /// <summary>
    /// The base constructor runs first, then the first point, second point, thickness and extrusion
    /// of the line from GetLine are written in that order.
    /// </summary>
    public LineEntity(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadLine cadLine, DimensionData data) : base(writer, cadLine, data)
    {
        WritePoint3D(GetLine().FirstPoint);
        WritePoint3D(GetLine().SecondPoint);
        WriteThickness(GetLine().Thickness);
        WriteExtrusion(GetLine().ExtrusionDirection);
    }
}
internal sealed class MLineStyleWriter : StatefulComponent
{
    /// <summary>
    /// The element count is written as one byte, so the cast keeps only the low 8 bits (256
    /// elements would be written as 0). Each element then contributes its offset followed by its
    /// color.
    /// </summary>
    protected override void WriteElements()
    {
        WriteByte((byte)StyleObject.MLineStyleElements.Count);
        foreach (ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement element in StyleObject.MLineStyleElements)
        {
            WriteDouble(element.ElementOffset);
            WriteColor(element.ElementColor);
        }
    }
    private sealed class LengthMatcher
    {
        public LineTypeTableWriter2 Target;
        /// <summary>
        /// Matches only entries with code 5 whose handle equals Target's start position; Target
        /// must be assigned before this is called.
        /// </summary>
        internal bool Matches(HandleEntry x)
        {
            if (x.GetCode() != 5)
            {
                return false;
            }
            return x.GetHandle() == Target.GetStartPosition();
        }
    }
    private sealed class LinetypeMatcher
    {
        public ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement Element;
        /// <summary>
        /// Compares the line type table name with the element's linetype name without regard to
        /// case; Element must be assigned first.
        /// </summary>
        internal bool MatchesLinetype(LineTypeTableWriter2 lineType)
        {
            return lineType.GetLineTypeTable().Name.Equals(Element.ElementLinetype, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
internal sealed class ObjectLifecycle : VisualStyleObject2
{
    /// <summary>
    /// The buffer is cleared before the base reader fills it, so no data is left over from an
    /// earlier read.
    /// </summary>
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }
    /// <summary>
    /// Base processing runs between StartNewBuffer and CommitBuffer, so what it writes is collected
    /// in a fresh buffer and committed only after it finishes.
    /// </summary>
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
    /// <summary>
    /// Positions the reader at the owner handle before the base class reads the tail.
    /// </summary>
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
    protected override void WriteFields(BitWriter5 writer)
    {
        base.WriteFields(writer);
    }
}
internal sealed class ElementCollection2 : NumericArrayBase
{
    private readonly System.Collections.Generic.List<ValueNode2> items;
    /// <summary>
    /// A negative capacity makes the List constructor throw ArgumentOutOfRangeException; the
    /// default of 0 starts with an empty backing list.
    /// </summary>
    public ElementCollection2(int capacity = 0)
    {
        items = new System.Collections.Generic.List<ValueNode2>(capacity);
    }
    public override IFlaggedWriter this[int index]
    {
        // An index outside 0 to Length() - 1 throws ArgumentOutOfRangeException from the list.
        get
        {
            return items[index];
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int Length()
    {
        return items.Count;
    }
    public void Add(ValueNode2 value)
    {
        items.Add(value);
    }
}
[StringValue]
internal sealed partial class PixelBuffer2
{
    private readonly int[] imageData;
    private readonly ZenviNor.Size imageSize;
    private Quadrilateral handler;
    private bool enabled = true;
    /// <summary>
    /// The array must be non-null and hold exactly Width × Height values; for example a 4 × 3 size
    /// needs 12 ints, and anything else throws FormatException. The array reference itself is
    /// stored, so later changes made by the caller show through.
    /// </summary>
    public PixelBuffer2(int[] imageData, ZenviNor.Size imageSize)
    {
        if (imageData == null || imageSize.Width * imageSize.Height != imageData.Length)
        {
            throw new FormatException(ResourceStrings2.GetString(-923772537));
        }
        this.imageData = imageData;
        this.imageSize = imageSize;
    }
    /// <summary>
    /// Chains to the validating constructor first, so the palette is assigned only after the size
    /// check passes; without this overload the handler stays null.
    /// </summary>
    public PixelBuffer2(int[] imageData, ZenviNor.Size imageSize, Quadrilateral palette) : this(imageData, imageSize)
    {
        handler = palette;
    }
    public Quadrilateral GetHandler()
    {
        return handler;
    }
    public void SetHandler(Quadrilateral value)
    {
        if (value.IsValid())
        {
            throw new FormatException(ResourceStrings2.GetString(-923772608));
        }
        handler = value;
    }
    public bool IsEnabled()
    {
        return enabled;
    }
    public void SetEnabled(bool value)
    {
        enabled = value;
    }
    /// <summary>
    /// Checks the incoming data with the same length rule as the constructor, then passes the new
    /// data and size together with this buffer's own data and size to bbhb.
    /// </summary>
    internal void CopyPixels(int[] newImageData, ZenviNor.Size newImageSize)
    {
        if (newImageData == null || newImageSize.Width * newImageSize.Height != newImageData.Length)
        {
            throw new FormatException(ResourceStrings2.GetString(-923772667));
        }
        bbhb(newImageData, newImageSize, imageData, imageSize);
    }
}
internal sealed class EntityCodec2 : HeaderCodec
{
    /// <summary>
    /// Reads the index, parent index, depth, bounds and label in that order, with the depth passed
    /// as the length argument for the label. It then seeks past whatever is left of the record,
    /// whose size is GetSecondValue measured from startPosition. For example, a size of 40 with 28
    /// bytes consumed skips 12. The caller's entity is replaced with the new style through ref.
    /// </summary>
    public override bool Read(ref CadEntityFlags entity, System.IO.BinaryReader binaryReader, DecoderTables3 tables)
    {
        AnnotationStyle style = new AnnotationStyle(entity);
        long startPosition = binaryReader.BaseStream.Position;
        style.SetIndex(binaryReader.ReadInt32());
        style.SetParentIndex(binaryReader.ReadInt32());
        style.SetDepth(binaryReader.ReadInt32());
        style.SetBounds(RectangleFSerializer.ReadRectangleF(binaryReader));
        style.SetLabel(BinaryHelpers.ReadUnicodeString(style.GetDepth(), binaryReader));
        int remaining = style.GetSecondValue() - (int)(binaryReader.BaseStream.Position - startPosition);
        binaryReader.BaseStream.Seek(remaining, System.IO.SeekOrigin.Current);
        entity = style;
        return true;
    }
    /// <summary>
    /// Writes the fields in the same order that Read expects, then pads the stream to a 4-byte
    /// boundary after the label.
    /// </summary>
    public override void Write(CadEntityFlags entity, System.IO.BinaryWriter binaryWriter, ResourceHolder7 resources)
    {
        AnnotationStyle style = entity as AnnotationStyle;
        binaryWriter.Write(style.GetIndex());
        binaryWriter.Write(style.GetParentIndex());
        binaryWriter.Write(style.GetDepth());
        RectangleFSerializer.WriteRectangleF(style.GetBounds(), binaryWriter);
        BinaryHelpers.WriteUnicodeString(style.GetLabel(), binaryWriter);
        BinaryHelpers.AlignWriter(binaryWriter, 4);
    }
}
/// <summary>
/// Plain holder for one int, starting at 0.
/// </summary>
internal sealed class SequenceHolder : IdHolderBase
{
    private int sequence;
    public int GetSequence()
    {
        return sequence;
    }
    public void SetSequence(int value)
    {
        sequence = value;
    }
}
internal sealed class EntityApplier : ProcessorBase2
{
    /// <summary>
    /// Accepts only ClassRecordFlags elements; for any other type it throws ArgumentException, with
    /// a message naming this processor's type and the element's type. The record's count is passed
    /// to dkru on the value that bfcg returns for the state's brush.
    /// </summary>
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        ClassRecordFlags record = element as ClassRecordFlags;
        if (record == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }
        state.GetBrush().bfcg().dkru(record.GetCount());
    }
}
