using System.Diagnostics;

internal sealed partial class ShapeKind4 : HtmlDataAttribute
{
    /// <summary>
    /// AutoShape object type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 AutoShape = new ShapeKind4("AutoShape");

    /// <summary>
    /// Connector object type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 Connector = new ShapeKind4("Connector");

    /// <summary>
    /// GroupShape object type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 GroupShape = new ShapeKind4("GroupShape");

    /// <summary>
    /// Picture object type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 PictureFrame = new ShapeKind4("PictureFrame");

    /// <summary>
    /// SmartArt object type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 SmartArt = new ShapeKind4("SmartArt");

    /// <summary>
    /// SmartArt container type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 SmartArtContainer = new ShapeKind4("SmartArtContainer");

    /// <summary>
    /// SmartArt node type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 SmartArtNode = new ShapeKind4("SmartArtNode");

    /// <summary>
    /// SmartArt shape type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 SmartArtShape = new ShapeKind4("SmartArtShape");

    /// <summary>
    /// Table object type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ShapeKind4 Table = new ShapeKind4("Table");
}
