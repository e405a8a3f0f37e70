/*
 * Segment flags; MoveTo, 6, sets the LineTo and BezierTo bits.
 */
using System;

[Flags]
[crc("And")]
internal enum PathSegmentFlags
{
	CloseFigure = 1,
	LineTo = 2,
	BezierTo = 4,
	MoveTo = 6
}
