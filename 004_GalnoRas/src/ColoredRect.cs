using System.Diagnostics;

/// <summary>
/// Pairs a System.Drawing color with an DraneZo rectangle; as a struct, it is copied on
/// assignment.
/// </summary>
internal struct ColoredRect
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal System.Drawing.Color Color;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal DraneZo.Rectangle Bounds;
}
