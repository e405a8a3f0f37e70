/*
 * Holds fixed default values for text ratio, scale, rotation, font, grid, legend and colours as
 * static fields that other code reads directly, without creating an instance.
 */
using System.Diagnostics;
using System.Drawing;

/// <summary>
/// Default option values.
/// </summary>
internal sealed class DefaultOptions : TypeCache<DefaultOptions>, ISignatureHandler4
{
	/// <summary>
	/// These are static readonly rather than const, so callers read each value at run time instead
	/// of compiling it in. DebuggerBrowsable Never hides each field from the debugger's variable
	/// windows.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly double TextRatio = 0.9;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly double FullScale = 100;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly double HalfRatio = 0.5;

	// Default value for rotation angle
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly double RotationAngle = 45;

	// Default value for font name
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly string FontName = "Arial";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly float FontSize = 14;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly bool IsBold = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly bool ShowGrid = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly bool IsUnderline = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly bool ShowLegend = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly Color BackColor = Color.LightGray;

	/// <summary>
	/// All four ARGB components are zero, so alpha 0 makes this colour fully transparent, unlike
	/// the opaque LightGray above.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly Color TransparentColor = Color.FromArgb(0, 0, 0, 0);
}
