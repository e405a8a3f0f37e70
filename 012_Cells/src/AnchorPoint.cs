/*
 * Value type bundling a position with a scale and rotation; the constructor sets the fields, which
 * are hidden from the debugger.
 */
using System.Drawing;
using System.Diagnostics;

internal struct AnchorPoint
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PointF Position;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Scale;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Rotation;

	internal AnchorPoint(PointF position, float scale, float rotation)
	{
		Position = position;
		Scale = scale;
		Rotation = rotation;
	}
}
