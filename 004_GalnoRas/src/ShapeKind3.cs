internal sealed partial class ShapeKind3 : AttributeBase
{
	/// <summary>
	/// Each static readonly field holds one shared instance, created once when the type
	/// initializes, with a name string equal to the field's own name.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 AutoShape = new ShapeKind3("AutoShape");

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 Connector = new ShapeKind3("Connector");

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 GroupShape = new ShapeKind3("GroupShape");

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 PictureFrame = new ShapeKind3("PictureFrame");

	/// <summary>
	/// SmartArt, SmartArtContainer, SmartArtNode and SmartArtShape are four separate instances with
	/// four distinct names, so code choosing among them must name the exact kind.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 SmartArt = new ShapeKind3("SmartArt");

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 SmartArtContainer = new ShapeKind3("SmartArtContainer");

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 SmartArtNode = new ShapeKind3("SmartArtNode");

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 SmartArtShape = new ShapeKind3("SmartArtShape");

	/// <summary>
	/// Table is the last kind listed; a new kind follows the same pattern of one static readonly
	/// field and one name string.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ShapeKind3 Table = new ShapeKind3("Table");
}
