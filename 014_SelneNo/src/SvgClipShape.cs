/*
 * An SVG element that owns a clip rule and a GraphicsPath. Each constructor sets up identity,
 * creates an empty path and runs Initialize, which fills the attribute-name categories and two
 * default properties. JSON serialisation is opt-in and stores only the clip rule and the path. The
 * path travels as SerializablePathData, and when it is restored the path replaces the one built by
 * the constructor.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

/// <summary>
/// Defines the <see cref="SvgClipShape" />
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgClipShape : SvgElement2
{
    /// <summary>
    /// Defines the clipRule.
    /// </summary>
    [JsonProperty]
    private FillRule clipRule;

    /// <summary>
    /// Defines the _graphicsPath.
    /// </summary>
    private GraphicsPath _graphicsPath;

    /// <summary>
    /// Initializes a new instance of the <see cref="SvgClipShape"/> class.
    /// </summary>
    [JsonConstructor]
    public SvgClipShape()
    {
        // Used by JSON deserialisation. Initialize does not touch the path, so running it before
        // the path is created is harmless.
        Initialize();
        _graphicsPath = new GraphicsPath();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SvgClipShape"/> class.
    /// </summary>
    /// <param name="name">The name<see cref="string"/>.</param>
    /// <param name="properties">The properties<see cref="Dictionary{string, string}"/>.</param>
    /// <param name="parentNode">The parentNode<see cref="SvgElement2"/>.</param>
    public SvgClipShape(string name, Dictionary<string, string> properties, SvgElement2 parentNode)
    {
        SetSvgName(name);
        SetParent(parentNode);
        Properties = properties;
        _graphicsPath = new GraphicsPath();
        Initialize();
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="SvgClipShape" /> class.
    /// </summary>
    /// <param name="name">The name<see cref="string" />.</param>
    /// <param name="qualifiedName">The qualifiedName<see cref="string" />.</param>
    /// <param name="properties">The properties<see cref="Dictionary{string, string}" />.</param>
    /// <param name="parentNode">The parentNode<see cref="SvgElement2" />.</param>
    public SvgClipShape(string name, string qualifiedName, Dictionary<string, string> properties, SvgElement2 parentNode)
    {
        // Only this overload records a qualified name; the other constructors leave it unset.
        SvgQualifiedName = qualifiedName;
        SetSvgName(name);
        SetParent(parentNode);
        Properties = properties;
        _graphicsPath = new GraphicsPath();
        Initialize();
    }

    /// <summary>
    /// The Initialize.
    /// </summary>
    private void Initialize()
    {
        // Every category list is assigned a new list built from decoded names, so each instance
        // gets its own lists.
        Animation = new List<string> { StringDecoder.DecodeString(313134819), StringDecoder.DecodeString(313134837), StringDecoder.DecodeString(313134720), StringDecoder.DecodeString(313134764), StringDecoder.DecodeString(313134775) };
        Descriptive = new List<string> { StringDecoder.DecodeString(313134669), StringDecoder.DecodeString(312507926), StringDecoder.DecodeString(313134656) };
        ConditionalProcessingAttributes = new List<string> { StringDecoder.DecodeString(313134676), StringDecoder.DecodeString(312817227), StringDecoder.DecodeString(313134719) };
        CoreAttributes = new List<string> { StringDecoder.DecodeString(312677335), StringDecoder.DecodeString(313134600), StringDecoder.DecodeString(313134619), StringDecoder.DecodeString(313134634) };
        GraphicalAttributes = new List<string> {
            StringDecoder.DecodeString(313134650), StringDecoder.DecodeString(313135562), StringDecoder.DecodeString(313135579), StringDecoder.DecodeString(313135592), StringDecoder.DecodeString(313135610),
            StringDecoder.DecodeString(313135496), StringDecoder.DecodeString(313135512), StringDecoder.DecodeString(313135526), StringDecoder.DecodeString(313135540), StringDecoder.DecodeString(313135429)
        };
        PresentationAttributes = new List<string> {
            StringDecoder.DecodeString(312674653), StringDecoder.DecodeString(312674622), StringDecoder.DecodeString(312701559), StringDecoder.DecodeString(312812689), StringDecoder.DecodeString(313135446),
            StringDecoder.DecodeString(312701450), StringDecoder.DecodeString(313132571), StringDecoder.DecodeString(313135462), StringDecoder.DecodeString(313135364), StringDecoder.DecodeString(313132577),
            StringDecoder.DecodeString(312702441), StringDecoder.DecodeString(312702458), StringDecoder.DecodeString(312702346), StringDecoder.DecodeString(312674884), StringDecoder.DecodeString(313135376),
            StringDecoder.DecodeString(312696391), StringDecoder.DecodeString(312812175), StringDecoder.DecodeString(312812201), StringDecoder.DecodeString(312948155), StringDecoder.DecodeString(312815045),
            StringDecoder.DecodeString(312815059), StringDecoder.DecodeString(312702286), StringDecoder.DecodeString(312699953), StringDecoder.DecodeString(312702300), StringDecoder.DecodeString(312702311),
            StringDecoder.DecodeString(312702322), StringDecoder.DecodeString(312702211), StringDecoder.DecodeString(312702254), StringDecoder.DecodeString(312814036), StringDecoder.DecodeString(313133520),
            StringDecoder.DecodeString(313135416), StringDecoder.DecodeString(313133553), StringDecoder.DecodeString(312702257), StringDecoder.DecodeString(312814731), StringDecoder.DecodeString(312813690),
            StringDecoder.DecodeString(312814507), StringDecoder.DecodeString(312814520), StringDecoder.DecodeString(312812280), StringDecoder.DecodeString(312676179), StringDecoder.DecodeString(312702896),
            StringDecoder.DecodeString(313135298), StringDecoder.DecodeString(313135343), StringDecoder.DecodeString(312812915), StringDecoder.DecodeString(312812800), StringDecoder.DecodeString(312947434),
            StringDecoder.DecodeString(312812217), StringDecoder.DecodeString(312812096), StringDecoder.DecodeString(312812136), StringDecoder.DecodeString(312812062), StringDecoder.DecodeString(313133443),
            StringDecoder.DecodeString(312812149), StringDecoder.DecodeString(312812186), StringDecoder.DecodeString(312813065), StringDecoder.DecodeString(312703387), StringDecoder.DecodeString(313135353),
            StringDecoder.DecodeString(312703338), StringDecoder.DecodeString(312703234), StringDecoder.DecodeString(312703206), StringDecoder.DecodeString(312676531)
        };

        // Initialize runs once per constructor, so these two entries are added once per
        // construction, and both keys map to the same decoded value.
        DefaultProperties.Add(StringDecoder.DecodeString(312641105), StringDecoder.DecodeString(312690894));
        DefaultProperties.Add(StringDecoder.DecodeString(312641129), StringDecoder.DecodeString(312690894));
    }

    /// <summary>
    /// Gets the clipRule.
    /// </summary>
    /// <returns>The <see cref="FillRule"/>.</returns>
    public override FillRule GetClipRule()
    {
        // Nothing shown here assigns clipRule except JSON deserialisation. Otherwise it stays
        // default(FillRule), which is Alternate.
        return clipRule;
    }

    /// <summary>
    /// Gets the graphicsPath.
    /// </summary>
    /// <returns>The <see cref="GraphicsPath"/>.</returns>
    public override GraphicsPath GetGeometryPath()
    {
        // This returns the owned path itself, not a copy. Changes made by callers alter this
        // element's geometry, and a later SerializablePath assignment disposes the object they
        // hold.
        return _graphicsPath;
    }

    [JsonProperty]
    private SerializablePathData SerializablePath
    {
        // A new snapshot of the current path is built on every read.
        get => new SerializablePathData(_graphicsPath);
        set
        {
            // The new path is built before the old one is disposed, so a failing conversion leaves
            // the element's existing path in place. During deserialisation this discards the empty
            // path created by the constructor.
            GraphicsPath oldPath = _graphicsPath;
            _graphicsPath = value.ToGraphicsPath();
            oldPath?.Dispose();
        }
    }
}
