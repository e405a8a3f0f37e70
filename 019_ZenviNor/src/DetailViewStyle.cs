/*
 * Holds the settings of one detail view style object and fills most of them from a sequence of
 * code values. Five properties carry attributes pairing them with a Cad code, a MustHave or
 * Optional marker and the AcDbModelDocViewStyle string. Every other value has only a Get/Set
 * method pair over a private field. ReadEntityData walks the reader in a fixed order and stores
 * each value through its setter. WriteData hands the object to a visitor for output. The read
 * order, not the order the fields are declared in, decides which value lands in which field.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Derives from CadBaseObject and overrides its object-type and write hooks. Fields keep their C#
/// defaults (zero, false, null) until ReadEntityData or a setter assigns them.
/// </summary>
internal sealed class DetailViewStyle : CadBaseObject
{
    public DetailViewStyle()
    {
        // Sets the type name at construction, so it is in place before any data is read.
        SetTypeName(CadObjectTypeName.ACDBDETAILVIEWSTYLE);
    }

    /// <summary>
    /// Only Version, StyleName, IsEnabled, Notes and DataVersion carry these attributes, and
    /// ReadEntityData assigns none of the five; the Get/Set pairs below have no attributes.
    /// </summary>
    [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbModelDocViewStyle")]
    public short Version
    {
        get { return version; }
        set { version = value; }
    }

    [CadString(CadEntityAttribute.Cad003, CadParameterType.MustHave, "AcDbModelDocViewStyle")]
    public string StyleName
    {
        get { return styleName; }
        set { styleName = value; }
    }

    [CadBool(CadEntityAttribute.Cad290, CadParameterType.MustHave, "AcDbModelDocViewStyle")]
    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    /// <summary>
    /// Notes and DataVersion are marked Optional, while the three properties above are MustHave.
    /// </summary>
    [CadString(CadEntityAttribute.Cad300, CadParameterType.Optional, "AcDbModelDocViewStyle")]
    public string Notes
    {
        get { return notes; }
        set { notes = value; }
    }

    /// <summary>
    /// Nullable, so this stays null until assigned, unlike the other numeric fields, which start at
    /// zero.
    /// </summary>
    [CadInt(CadEntityAttribute.Cad090, CadParameterType.Optional, "AcDbModelDocViewStyle")]
    public int? DataVersion
    {
        get { return dataVersion; }
        set { dataVersion = value; }
    }

    /// <summary>
    /// The Get/Set pairs from here on store and return values unchanged, with no range checks; any
    /// narrowing of values happens in ReadEntityData.
    /// </summary>
    public short GetViewType()
    {
        return viewType;
    }

    public void SetViewType(short _viewType)
    {
        viewType = _viewType;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int _flags)
    {
        flags = _flags;
    }

    public short GetKind()
    {
        return kind;
    }

    public void SetKind(short _kind)
    {
        kind = _kind;
    }

    public double GetWidth()
    {
        return width;
    }

    public void SetWidth(double _width)
    {
        width = _width;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string _label)
    {
        label = _label;
    }

    public double GetHeight()
    {
        return height;
    }

    public void SetHeight(double _height)
    {
        height = _height;
    }

    public byte GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(byte _alignment)
    {
        alignment = _alignment;
    }

    public short GetShadeMode()
    {
        return shadeMode;
    }

    public void SetShadeMode(short _shadeMode)
    {
        shadeMode = _shadeMode;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double _scale)
    {
        scale = _scale;
    }

    public short GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(short _precision)
    {
        precision = _precision;
    }

    public short GetStyle()
    {
        return style;
    }

    public void SetStyle(short _style)
    {
        style = _style;
    }

    public short GetColor()
    {
        return color;
    }

    public void SetColor(short _color)
    {
        color = _color;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double _offset)
    {
        offset = _offset;
    }

    public int GetLayer()
    {
        return layer;
    }

    public void SetLayer(int _layer)
    {
        layer = _layer;
    }

    public double GetAngle()
    {
        return angle;
    }

    public void SetAngle(double _angle)
    {
        angle = _angle;
    }

    public int GetWeight()
    {
        return weight;
    }

    public void SetWeight(int _weight)
    {
        weight = _weight;
    }

    public string GetComment()
    {
        return comment;
    }

    public void SetComment(string _comment)
    {
        comment = _comment;
    }

    public short GetLinetype()
    {
        return linetype;
    }

    public void SetLinetype(short _linetype)
    {
        linetype = _linetype;
    }

    public short GetPriority()
    {
        return priority;
    }

    public void SetPriority(short _priority)
    {
        priority = _priority;
    }

    public short GetVisibility()
    {
        return visibility;
    }

    public void SetVisibility(short _visibility)
    {
        visibility = _visibility;
    }

    public short GetGroup()
    {
        return group;
    }

    public void SetGroup(short _group)
    {
        group = _group;
    }

    public byte GetFlag()
    {
        return flag;
    }

    public void SetFlag(byte _flag)
    {
        flag = _flag;
    }

    public string GetPrefix()
    {
        return prefix;
    }

    public void SetPrefix(string _prefix)
    {
        prefix = _prefix;
    }

    public string GetSuffix()
    {
        return suffix;
    }

    public void SetSuffix(string _suffix)
    {
        suffix = _suffix;
    }

    public string GetTemplate()
    {
        return template;
    }

    public void SetTemplate(string _template)
    {
        template = _template;
    }

    public string GetPath()
    {
        return path;
    }

    public void SetPath(string _path)
    {
        path = _path;
    }

    public string GetSource()
    {
        return source;
    }

    public void SetSource(string _source)
    {
        source = _source;
    }

    public string GetTarget()
    {
        return target;
    }

    public void SetTarget(string _target)
    {
        target = _target;
    }

    private short version;
    private string styleName;
    private bool isEnabled;
    private string notes;
    private int? dataVersion;
    private short viewType;
    private int flags;
    private short kind;
    private double width;
    private string label;
    private double height;
    private byte alignment;
    private short shadeMode;
    private double scale;
    private short precision;
    private short style;
    private short color;
    private double offset;
    private int layer;
    private double angle;
    private int weight;
    private string comment;
    private short linetype;
    private short priority;
    private short visibility;
    private short group;
    private byte flag;
    private string prefix;
    private string suffix;
    private string template;
    private string path;
    private string source;
    private string target;

    /// <summary>
    /// Returns the fixed DETAILVIEWSTYLE object type, whatever the object's current state.
    /// </summary>
    internal override AcDbObjectType GetObjectType()
    {
        return AcDbObjectType.DETAILVIEWSTYLE;
    }

    internal override void WriteData(ICadEntityVisitor visitor)
    {
        // Passes this object with its own static type, so overload resolution chooses the Visit
        // overload that fits DetailViewStyle; the visitor does the writing.
        visitor.Visit(this);
    }

    /// <summary>
    /// Makes 32 reader calls and sets 28 fields: one from the code passed in and 27 from reader
    /// results. Where two calls run back to back, the first result is overwritten unused, which
    /// skips that entry; this happens five times. The count of entries consumed is fixed and does
    /// not depend on their contents.
    /// </summary>
    internal CadCodeValue ReadEntityData(CadCodeValue code, ICadFileFormatInfo reader)
    {
        // Uses the caller's current code instead of reading a new one, so the caller must pass the
        // code that holds the value meant for viewType.
        SetViewType(code.GetShortValue());

        // The first result is discarded; the second supplies flags as an int.
        code = reader.GetVersion();
        code = reader.GetVersion();
        SetFlags(code.GetIntValue());

        code = reader.GetVersion();
        code = reader.GetVersion();
        SetPrefix(code.Value);

        code = reader.GetVersion();
        SetKind(code.GetShortValue());

        code = reader.GetVersion();
        SetWidth(code.GetDoubleValue());

        code = reader.GetVersion();
        SetSuffix(code.Value);

        code = reader.GetVersion();
        SetShadeMode(code.GetShortValue());

        code = reader.GetVersion();
        SetScale(code.GetDoubleValue());

        code = reader.GetVersion();
        SetLabel(code.Value);

        code = reader.GetVersion();
        SetHeight(code.GetDoubleValue());

        // The short is narrowed to byte; in an unchecked context a value of 300 becomes 44,
        // keeping only the low eight bits.
        code = reader.GetVersion();
        SetAlignment((byte)code.GetShortValue());

        // Another skipped entry before template; removing either call would shift every later
        // value into the wrong field.
        code = reader.GetVersion();
        code = reader.GetVersion();
        SetTemplate(code.Value);

        // The int is narrowed to short; in an unchecked context 70000 becomes 4464 (70000 minus
        // 65536).
        code = reader.GetVersion();
        SetPrecision((short)code.GetIntValue());

        code = reader.GetVersion();
        SetStyle(code.GetShortValue());

        code = reader.GetVersion();
        code = reader.GetVersion();
        SetPath(code.Value);

        code = reader.GetVersion();
        SetColor(code.GetShortValue());

        code = reader.GetVersion();
        SetOffset(code.GetDoubleValue());

        code = reader.GetVersion();
        SetLayer(code.GetIntValue());

        code = reader.GetVersion();
        SetAngle(code.GetDoubleValue());

        code = reader.GetVersion();
        SetWeight(code.GetIntValue());

        code = reader.GetVersion();
        SetComment(code.Value);

        // The last of the five skipped entries, ahead of source.
        code = reader.GetVersion();
        code = reader.GetVersion();
        SetSource(code.Value);

        code = reader.GetVersion();
        // Linetype and, further down, visibility get the same int-to-short narrowing as precision.
        SetLinetype((short)code.GetIntValue());

        code = reader.GetVersion();
        SetPriority(code.GetShortValue());

        code = reader.GetVersion();
        SetTarget(code.Value);

        code = reader.GetVersion();
        SetVisibility((short)code.GetIntValue());

        code = reader.GetVersion();
        SetGroup(code.GetShortValue());

        // The final reader call; flag gets the same byte narrowing as alignment.
        code = reader.GetVersion();
        SetFlag((byte)code.GetShortValue());

        // Returns null instead of the last code read, so this method hands no pending code back to
        // its caller.
        return null;
    }
}
