/*
 * Point type flags. Mask 7 isolates the kind bits, and Bezier equals Bezier3.
 */
using System;

[Flags]
internal enum PathPointType
{
	Start = 0,
	Line = 1,
	Bezier = 3,
	Mask = 7,
	DashMode = 16,
	Marker = 32,
	CloseSubpath = 128,
	Bezier3 = 3,
	Invalid = -1
}
