/*
 * Reads and builds CAD drawing data. DrawingHelpers maps preset names to offsets and holds a few
 * plain data classes. DwgReaderBase runs section-reading hooks in a fixed order and builds tables,
 * dictionaries and header properties, each taking its object handle from the shared image.
 * SolidBackgroundObject2 and MLeaderObject read fields from the stream in a set order and resolve
 * handle references in a later pass. EllipseEntity2 turns stored geometry and layer style into a
 * CadEllipse and finds or registers a matching line type, and LineEntityFactory hands out new
 * CadLine instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Background;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class DrawingHelpers
{
    /// <summary>
    /// Gets a scale from a bridge wrapped around a 10 by 10 raster and treats it as units per inch,
    /// since an inch is 2.54 cm; with a scale of 96, 1 cm becomes about 37.8. The bridge is
    /// disposed when the method returns.
    /// </summary>
    private static float ConvertCentimetersToPixels(float centimeters)
    {
        float result = default;
        using var bridge = RenderBridge.FromHandle(new RasterImage3(10, 10));
        result = centimeters * bridge.GetScale() / 2.54f;
        return result;
    }

    /// <summary>
    /// Returns an offset as a fixed fraction of size, with some presets giving negative values; for
    /// example, the 0.4 preset with size 10 gives 4. Any name that matches no case gives 0, and so
    /// does one preset on purpose.
    /// </summary>
    internal static float GetPresetOffset(string presetName, float size)
    {
        // The switch first selects a case by the FNV-1a hash of the name. Each case then compares
        // the actual string, so a different name that happens to share a hash still falls through
        // to 0.
        switch (Fnv1aHasher3.ComputeFnv1aHash(presetName))
        {
            case 3825218433U:
                if (presetName == ResourceStrings2.GetString(-923518525))
                {
                    return size * 0.4f;
                }
                break;
            case 549294105U:
                if (presetName == ResourceStrings2.GetString(-923518852))
                {
                    return size * 0.3f * -1;
                }
                break;
            case 1168561805U:
                if (presetName == ResourceStrings2.GetString(-923518890))
                {
                    return size * 0.3f * -1;
                }
                break;
            case 1682805293U:
                if (presetName == ResourceStrings2.GetString(-922768048))
                {
                    return size * 0.05f * -1;
                }
                break;
            case 1800360643U:
                if (presetName == ResourceStrings2.GetString(-923518928))
                {
                    return size * 0.1f * -1;
                }
                break;
            case 1282510514U:
                if (presetName == ResourceStrings2.GetString(-923518944))
                {
                    return size * 0.2f * -1;
                }
                break;
            case 4261692280U:
                if (presetName == ResourceStrings2.GetString(-923518489))
                {
                    return size * 0.2f;
                }
                break;
            case 3867909202U:
                if (presetName == ResourceStrings2.GetString(-923434261))
                {
                    return 0;
                }
                break;
            case 1000892829U:
                if (presetName == ResourceStrings2.GetString(-923518488))
                {
                    return size * 0.3f;
                }
                break;
            case 2774312520U:
                if (presetName == ResourceStrings2.GetString(-922768095))
                {
                    return size * 0.05f;
                }
                break;
            case 1106858399U:
                if (presetName == ResourceStrings2.GetString(-923518965))
                {
                    return size * 0.1f;
                }
                break;
        }

        return 0;
    }

    /// <summary>
    /// Holds four edge coordinates as public fields. No check enforces Left &lt;= Right or Top
    /// &lt;= Bottom.
    /// </summary>
    internal sealed class Bounds
    {
        internal float Left;
        internal float Top;
        internal float Right;
        internal float Bottom;

        public Bounds(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// Holds drawing parameters. The constructor sets only the four numbers, so the flags start
    /// false and DashPattern starts null until a caller assigns them.
    /// </summary>
    internal sealed class DrawStyle
    {
        internal float Weight;
        internal float Scale;
        internal float Offset;
        internal float Length;
        internal bool IsClosed;
        internal bool IsFilled;
        internal bool IsHidden;
        internal float[] DashPattern;

        public DrawStyle(float weight, float scale, float offset, float length)
        {
            Weight = weight;
            Scale = scale;
            Offset = offset;
            Length = length;
        }
    }

    internal sealed class HandleHolder
    {
        internal ToleranceValue Tolerance;
    }
}

/// <summary>
/// Base for section readers. Subclasses override the read hooks and use the helpers below to create
/// objects, and every helper takes a fresh handle from Image.
/// </summary>
internal class DwgReaderBase
{
    protected readonly DwgImage Image;
    protected CadSymbolTableGroupCodes BlockRecordsTable;
    protected CadSymbolTableGroupCodes LayerTable;
    protected CadSymbolTableGroupCodes LineTypeTable;
    protected CadSymbolTableGroupCodes TextStyleTable;
    protected CadSymbolTableGroupCodes ViewTable;
    protected CadSymbolTableGroupCodes UcsTable;
    protected CadSymbolTableGroupCodes ViewportTable;
    protected CadSymbolTableGroupCodes AppIdTable;
    protected CadSymbolTableGroupCodes DimStyleTable;
    protected CadDictionary RootDictionary;

    protected DwgReaderBase(DwgImage image)
    {
        Image = image;
    }

    /// <summary>
    /// Rejects a null image before it checks the version. AC1032 is the only version that yields an
    /// instance, and every other version throws NotImplementedException.
    /// </summary>
    public static DwgReaderBase Create(DwgImage image, CadAcadVersion version)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923295117));
        }

        if (version == CadAcadVersion.AC1032)
        {
            return new DwgHeaderWriter(image);
        }

        throw new NotImplementedException();
    }

    /// <summary>
    /// Runs the hooks in the order header, classes, objects, handles, trailer. The base hooks do
    /// nothing, so a subclass overrides only the sections it handles, and later sections can rely
    /// on state built by earlier ones.
    /// </summary>
    public void ReadSections()
    {
        ReadHeaderSection();
        ReadClassesSection();
        ReadObjectsSection();
        ReadHandlesSection();
        ReadTrailerSection();
    }

    protected virtual void ReadHeaderSection()
    {
    }

    protected virtual void ReadClassesSection()
    {
    }

    protected virtual void ReadObjectsSection()
    {
    }

    protected virtual void ReadHandlesSection()
    {
    }

    protected virtual void ReadTrailerSection()
    {
    }

    /// <summary>
    /// Wraps one attribute/value pair in a dictionary so that it goes through the same path as
    /// AddHeaderProperties.
    /// </summary>
    protected void AddHeaderProperty(CadHeaderAttribute headerAttribute, CadEntityAttribute entityAttribute, object value)
    {
        var properties = new Dictionary<CadEntityAttribute, object>
        {
            {
                entityAttribute, value
            }
        };
        AddHeaderProperties(headerAttribute, properties);
    }

    /// <summary>
    /// Turns each pair into a parameter through CadParameterFactory, in the dictionary's
    /// enumeration order, and stores the whole list under the one header attribute.
    /// </summary>
    protected void AddHeaderProperties(CadHeaderAttribute headerAttribute, Dictionary<CadEntityAttribute, object> properties)
    {
        var parameters = new List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>();
        foreach (var pair in properties)
        {
            ZenviNor.FileFormats.Cad.CadParameters.CadParameter parameter = CadParameterFactory.CreateParameter(pair.Key, pair.Value);
            parameters.Add(parameter);
        }

        Image.Header.HeaderProperties.Add(headerAttribute, parameters);
    }

    /// <summary>
    /// Combines the whole days from the OLE Automation date of the current UTC midnight with the
    /// fraction of the day that has passed. For example, an OADate integer part of 45000 at noon
    /// gives 45000 + 2415019 = 2460019, plus 43,200,000 / 86,400,000 = 0.5, for a result of
    /// 2460019.5.
    /// </summary>
    protected double GetJulianDate()
    {
        var now = DateTime.UtcNow;
        var timeOfDay = now.TimeOfDay;
        var milliseconds = (double)timeOfDay.TotalMilliseconds;
        now = DateTime.UtcNow;
        now = now.AddMilliseconds(-milliseconds);
        var julianDay = (int)now.ToOADate() + 2415019;
        var dayFraction = milliseconds / 86400000;
        return julianDay + dayFraction;
    }

    /// <summary>
    /// Each call takes a new object handle, so calling it twice creates two distinct tables. Init
    /// runs after the handle and owner are set.
    /// </summary>
    protected CadSymbolTableGroupCodes CreateSymbolTable()
    {
        var table = new CadSymbolTableGroupCodes() { ObjectHandle = Image.NextObjectHandle(), SoftOwner = ResourceStrings2.GetString(-923332216)};
        table.Init();
        return table;
    }

    /// <summary>
    /// Creates the root dictionary on first use and returns the same instance on later calls.
    /// </summary>
    protected CadDictionary GetRootDictionary()
    {
        if (RootDictionary == null)
        {
            CreateRootDictionary();
        }

        return RootDictionary;
    }

    protected void CreateRootDictionary()
    {
        RootDictionary = new CadDictionary() { ObjectHandle = Image.NextObjectHandle(), SoftOwner = ResourceStrings2.GetString(-923332216), CloningFlag = 1, EntryNames = new List<string>(), EntrySoftOwners = new List<KeyValuePair<CadEntityAttribute, string>>()};
    }

    /// <summary>
    /// In the object initializer, ObjectHandle is assigned before SoftOwner. On the first call, the
    /// new dictionary therefore takes its handle before the lazily created root takes its own. The
    /// new dictionary is soft-owned by the root, and both collections start empty.
    /// </summary>
    protected T CreateDictionary<T>() where T : CadDictionaryBase, new()
    {
        var dictionary = new T() { ObjectHandle = Image.NextObjectHandle(), SoftOwner = GetRootDictionary().ObjectHandle, Numreactors = 1, CloningFlag = 1, EntryNames = new List<string>(), EntrySoftOwners = new List<KeyValuePair<CadEntityAttribute, string>>()};
        return dictionary;
    }

    /// <summary>
    /// Takes a new handle for each variable. The caller supplies the owner handle as a string.
    /// </summary>
    protected CadDictionaryVar CreateDictionaryVar(string value, string softOwner)
    {
        var dictionaryVar = new CadDictionaryVar() { ObjectHandle = Image.NextObjectHandle(), SoftOwner = softOwner, Numreactors = 1, Value = value};
        return dictionaryVar;
    }
}

/// <summary>
/// Reads a solid background object. ReadBody fills the background and collects the trailing object
/// references, and ReadExtraData later resolves those references against the loaded collection to
/// set the soft owner.
/// </summary>
internal class SolidBackgroundObject2 : DwgObjectReader
{
    private readonly CadSolidBackground background;
    private List<HandleEntry> entities;

    public SolidBackgroundObject2(CadSolidBackground background, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(background, objectType, data)
    {
        this.background = background;
        SetEntities(new List<HandleEntry>());
    }

    /// <summary>
    /// The reads must stay in this order because each one advances the stream position. They are
    /// the handle, extended data, reactor count, color index and color value, followed by the
    /// reference tail.
    /// </summary>
    public override void ReadBody()
    {
        long handle = GetHandle2();
        background.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(background.XdataContainer);
        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        background.Numreactors = ReadInt();
        GetHelpReader().__nafba8b74e603200b51aadd67();
        GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        background.SetColorIndex(ReadInt());
        background.ColorValue = ReadInt();
        ReadTail();
    }

    /// <summary>
    /// Skips entries while IsSoftOwnerSet is true. Otherwise it resolves each reference relative to
    /// this object and, when the collection holds a reader with that handle, copies that handle in
    /// as the soft owner. A handle with no match leaves the owner unchanged.
    /// </summary>
    public override void ReadExtraData(EntityCollection collection)
    {
        foreach (var entry in GetEntities())
        {
            long handle = ComputeRelativeHandle(entry);
            if (background.IsSoftOwnerSet)
            {
                continue;
            }

            DwgObjectReader owner = collection.FindByHandle(handle);
            if (owner != null)
            {
                background.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(background);
    }

    protected List<HandleEntry> GetEntities()
    {
        return entities;
    }

    protected void SetEntities(List<HandleEntry> value)
    {
        entities = value;
    }

    /// <summary>
    /// Reads object references until 24 bytes remain before the stream size, which leaves that
    /// trailer unread. If the position is already at or past that point, no references are added.
    /// </summary>
    protected override void ReadTail()
    {
        var trailerSize = 24;
        while (GetPosition() < GetStream().czfd() - trailerSize)
        {
            GetEntities().Add(ReadObjectRef());
        }
    }
}

/// <summary>
/// Multileader object reader. It fills the base class's hooks with field reads in a fixed order.
/// </summary>
internal sealed class MLeaderObject : MLeaderContextReader
{
    public override void ReadBody()
    {
        // The buffer is cleared before the base body reads, so nothing left from an earlier read
        // carries into this object.
        ClearBuffer(); base.ReadBody();
    }

    /// <summary>
    /// The reads run in the stream's order: a short, a color index, an int, a double and an int.
    /// Reordering them would shift every later field.
    /// </summary>
    protected override void OnLeaderRead(EntityState2 state)
    {
        state.SetKind(ReadShort());
        state.SetLevel(ReadColorIndex());
        state.SetIndex(ReadInt());
        state.SetScale(ReadDoubleField());
        state.SetMode(ReadInt());
    }

    protected override void OnContextRead(CadEntityData2 data)
    {
        data.SetFlags(ReadShort());
    }

    /// <summary>
    /// Reads two shorts into catg, the text style index first and then the block style index.
    /// </summary>
    protected override void OnReadCompleted()
    {
        catg.SetTextStyleIndex(ReadShort());
        catg.SetBlockStyleIndex(ReadShort());
    }

    /// <summary>
    /// Resolves two object references relative to this object, the text first and then the name,
    /// and stores both as formatted handle strings.
    /// </summary>
    protected override void OnLeaderFinalize(EntityState2 state)
    {
        long textHandle = ComputeRelativeHandle(ReadObjectRef());
        state.SetText(textHandle.ToString(ResourceStrings2.GetString(-923316904)));
        long nameHandle = ComputeRelativeHandle(ReadObjectRef());
        state.SetName(nameHandle.ToString(ResourceStrings2.GetString(-923316904)));
    }

    /// <summary>
    /// Moves to the owner handle before the base tail reads references.
    /// </summary>
    protected override void ReadTail()
    {
        SeekToOwnerHandle(); base.ReadTail();
    }

    internal override string ReadText()
    {
        return ReadString();
    }
}

/// <summary>
/// Holds ellipse geometry and a line type label. Its GetEntities method turns these into one
/// colored CadEllipse.
/// </summary>
internal sealed class EllipseEntity2 : CadRecordBase, IPlacement, ICadDocument
{
    private Vector3D2 origin;
    private Vector3D2 target;
    private double ratio;
    private double height;
    private double depth;
    private string label;
    private Vector3D2 anchor;

    public Vector3D2 GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Vector3D2 value)
    {
        origin = value;
    }

    public Vector3D2 GetTarget()
    {
        return target;
    }

    public void SetTarget(Vector3D2 value)
    {
        target = value;
    }

    public double GetRatio()
    {
        return ratio;
    }

    public void SetRatio(double value)
    {
        ratio = value;
    }

    public double GetHeight()
    {
        return height;
    }

    public void SetHeight(double value)
    {
        height = value;
    }

    public double GetDepth()
    {
        return depth;
    }

    public void SetDepth(double value)
    {
        depth = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public Vector3D2 GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(Vector3D2 value)
    {
        anchor = value;
    }

    /// <summary>
    /// Takes the color from cqhj().cyis() when its alpha is nonzero, and otherwise from
    /// cqhl().btzi(). If neither yields a visible color, the result is an empty list. Height and
    /// Depth become the start and end angles, Anchor becomes the extrusion direction, and line
    /// weight comes only from cqhj.
    /// </summary>
    public override List<CadEntityBase> GetEntities(EntityContext context)
    {
        ArgbColor3 color = null;
        if (GetLayerStyle().cqhj() != null && GetLayerStyle().cqhj().cyis().Alpha() != 0)
        {
            color = GetLayerStyle().cqhj().cyis();
        }
        else if (GetLayerStyle().cqhl() != null && GetLayerStyle().cqhl().btzi().Alpha() != 0)
        {
            color = GetLayerStyle().cqhl().btzi();
        }

        if (color != null)
        {
            var ellipse = new CadEllipse(new Cad3DPoint(GetOrigin().GetX(), GetOrigin().GetY(), GetOrigin().GetZ()), new Cad3DPoint(GetTarget().GetX(), GetTarget().GetY(), GetTarget().GetZ()), GetRatio()) { ColorId = ToRgbColor(color).ecbq()};
            ellipse.StartAngle = GetHeight();
            ellipse.EndAngle = GetDepth();
            ellipse.ExtrusionDirection = new Cad3DPoint(GetAnchor().GetX(), GetAnchor().GetY(), GetAnchor().GetZ());
            if (GetLayerStyle().cqhj() != null)
            {
                ellipse.LineWeight = (short)GetLayerStyle().cqhj().cyiq();
            }

            ApplyHandleOffset(ellipse, 0);
            ApplyLayer(ellipse, GetLayerStyle());
            return new List<CadEntityBase>() { ellipse };
        }

        return new List<CadEntityBase>();
    }

    public override int GetEntityCount()
    {
        return 1;
    }

    /// <summary>
    /// Sets the label to a fixed name when the dash pattern is missing, empty or starts with 0.
    /// Otherwise it reuses the first line type whose elements match the pattern with odd positions
    /// negated, within float.Epsilon, and registers a new line type only when none matches.
    /// </summary>
    public override void SetLineTypes(CadLineTypesDictionary lineTypes)
    {
        var dashPattern = GetLayerStyle().cqhj()?.cyiu();
        if (dashPattern == null || dashPattern.Length == 0 || dashPattern.Length != 0 && dashPattern[0] == 0)
        {
            SetLabel(ResourceStrings2.GetString(-923316879));
            return;
        }

        var found = false;
        foreach (DictionaryEntry entry in lineTypes)
        {
            var lineType = (CadLineTypeTableObject)entry.Value;
            if (lineType == null || lineType.DashDotLength.Count != dashPattern.Length)
            {
                continue;
            }

            found = true;
            for (var index = 0; index < dashPattern.Length; index++)
            {
                if (Math.Abs(dashPattern[index] - (float)(lineType.DashDotLength[index] * (index % 2 == 0 ? 1 : -1))) > float.Epsilon)
                {
                    found = false;
                    break;
                }
            }

            if (found)
            {
                SetLabel(lineType.Name);
                break;
            }
        }

        if (!found)
        {
            // The new line type's name is the dictionary's entry count before the add, so a
            // dictionary with 3 entries yields the name "3".
            var name = lineTypes.Count.ToString();
            var newLineType = new CadLineTypeTableObject() { Name = name, NumberOfLinetypeElements = (short)dashPattern.Length, AlignmentCode = 65 };
            double patternLength = 0;
            int elementIndex;
            for (elementIndex = 0; elementIndex < dashPattern.Length; elementIndex++)
            {
                // Even positions keep their sign and odd positions are negated, e.g. pattern {0.5,
                // 0.25} is stored as {0.5, -0.25} with a pattern length of 0.75.
                var length = dashPattern[elementIndex] * (elementIndex % 2 == 0 ? 1 : -1);
                patternLength += Math.Abs(length);
                newLineType.DashDotLength.Add(length);
            }

            newLineType.PatternLength = patternLength;
            lineTypes.Add(name, newLineType);
            SetLabel(name);
        }
    }
}

/// <summary>
/// Every call returns a new CadLine with its default values.
/// </summary>
internal sealed class LineEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadLine();
    }
}
