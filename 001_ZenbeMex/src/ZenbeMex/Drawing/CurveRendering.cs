/*
 * Builds a shape's FinalVertices path from its Vertices and a one-shot calculation type, and packs
 * path segments to and from 16-bit integers. CalculateFinalVertices reads and then removes the
 * calculation type. It returns early if there are no vertices or final vertices already exist.
 * Otherwise it uses the Arc default path or a short MoveTo/LineTo/CurveTo list.
 */
using System;

using ZenbeMex.Drawing;

namespace ZenbeMex.Drawing
{
	///<summary>
	/// This type exposes internals for VML rendering.
	///</summary>
	///<remarks>This type is not a part of public API and may change or be removed at any time.</remarks>
	internal static class CurveRendering
	{
		internal static void CalculateFinalVertices(ZenbeMex.Drawing.Core.IShape d)
		{
			Segment segType = Segment.LinesClosed;
			object calculationType = d.GetDirectAttr(0x144 /*FinalCurveCalculationType*/);
			if (calculationType != null)
			{
				segType = (Segment)calculationType;
				// The type is removed before the early returns below, so the next call falls back
				// to LinesClosed unless the type is set again.
				d.RemoveDirectAttr(0x144 /*FinalCurveCalculationType*/);
			}

			VCoord[] vertices = (VCoord[])d.GetDirectAttr(0x145 /*Vertices*/);
			if (vertices == null || vertices.Length == 0)
				return;

			PathSeg[] finalVertices = (PathSeg[])d.GetDirectAttr(0x146 /*FinalVertices*/);
			if (finalVertices != null && finalVertices.Length != 0)
				return;

			// Arcs ignore the calculation type and copy the final vertices from the Arc default
			// property map.
			if ((ShapeType)d.GetDirectAttr(0x103B /*ShapeType*/) == ZenbeMex.Drawing.ShapeType.Arc)
			{
				finalVertices = GetListForArcCurve();
			}
			else
			{

				switch (segType)
				{
					case Segment.Lines:
						finalVertices = GetListForLinesCurve(vertices);
						break;
					case Segment.LinesClosed:
						finalVertices = new PathSeg[4];
						finalVertices[0] = new PathSeg(MoveToLineToSegment.MoveTo, 0);
						// This counts every vertex after the MoveTo point, so 5 vertices give
						// LineTo 4, then Close and End.
						finalVertices[1] = new PathSeg(MoveToLineToSegment.LineTo, vertices.Length - 1);
						finalVertices[2] = new PathSeg(MoveToLineToSegment.Close, 1);
						finalVertices[3] = new PathSeg(MoveToLineToSegment.End, 0);
						break;
					case Segment.Curves:
						finalVertices = new PathSeg[3];
						finalVertices[0] = new PathSeg(MoveToLineToSegment.MoveTo, 0);
						// Each cubic segment takes three points after the first: 7 vertices give
						// (7-1)/3 = 2 curves, and integer division drops leftover points.
						int value = (vertices.Length - 1) / 3;
						finalVertices[1] = new PathSeg(MoveToLineToSegment.CurveTo, value);
						finalVertices[2] = new PathSeg(MoveToLineToSegment.End, 0);
						break;
					case Segment.CurvesClosed:
						finalVertices = new PathSeg[4];
						finalVertices[0] = new PathSeg(MoveToLineToSegment.MoveTo, 0);
						int value1 = (vertices.Length - 1) / 3;
						finalVertices[1] = new PathSeg(MoveToLineToSegment.CurveTo, value1);
						finalVertices[2] = new PathSeg(MoveToLineToSegment.Close, 1);
						finalVertices[3] = new PathSeg(MoveToLineToSegment.End, 0);
						break;
					default:
						finalVertices = GetListForLinesCurve(vertices);
						break;
				}
			}

			d.SetAttribute(0x146 /*FinalVertices*/, finalVertices);
		}

		private static PathSeg[] GetListForArcCurve()
		{
			return (PathSeg[])DefaultShapePropertyMap.Get(ZenbeMex.Drawing.ShapeType.Arc).GetAttribute(0x146 /*FinalVertices*/);
		}

		private static PathSeg[] GetListForLinesCurve(VCoord[] vertices)
		{
			PathSeg[] data = new PathSeg[3];
			data[0] = new PathSeg(MoveToLineToSegment.MoveTo, 0);
			data[1] = new PathSeg(MoveToLineToSegment.LineTo, vertices.Length - 1);
			data[2] = new PathSeg(MoveToLineToSegment.End, 0);
			return data;
		}

		internal static PathSeg BuildPathSegFromUshort(int num)
		{
			// The top three bits give the type; values 5 or 6 mean the type fills the high byte
			// with an 8-bit count. For example, 0xA001 gives type 0xA0 with count 1, while 0x2003
			// gives type 1 with count 3.
			int iHigh = (num & 0xE000) >> 13;
			if (iHigh == 5 || iHigh == 6)
			{
				iHigh = (num & 0xFF00) >> 8;
				return new PathSeg((MoveToLineToSegment)(iHigh), (num & 0xFF));
			}
			else
				return new PathSeg((MoveToLineToSegment)(iHigh), num & 0x1FFF);
		}

		internal static int BuildUshortFromPathSeg(PathSeg seg)
		{
			int num;
			// Types 0xA0 and above go into the high byte, and smaller types go above a 13-bit
			// count. The data is OR-ed in unmasked, so a larger value overlaps the type bits.
			if ((int)(seg).Type >= 0xa0)
			{
				num = seg.GetData();
				num = num | ((int)(seg).Type << (8));
			}
			else
			{
				num = seg.GetData();
				num = num | ((int)(seg).Type << (0xD));
			}
			return num;
		}
	}
}
